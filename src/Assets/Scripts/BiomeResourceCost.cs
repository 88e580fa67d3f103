/*
 * Serializable pair of an item asset and an integer amount.
 */
using System;

[Serializable]
public class BiomeResourceCost
{
    public ItemAsset resource;
    public int amount;
}
