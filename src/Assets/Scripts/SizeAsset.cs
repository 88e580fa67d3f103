/*
 * Serializable pair of integer sizes, one for adults and one for babies, both starting at 0.
 */
using System;

[Serializable]
public class SizeAsset : Asset
{
    public int adultSize, babySize;
    public SizeAsset(string id) : base(id) { }
}
