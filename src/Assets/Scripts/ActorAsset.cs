/*
 * Describes one kind of actor: its name and sprite, default behaviours, ids for its size, species
 * and name template, and its stats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ActorAsset : Asset
{
    public string displayName;
    public Sprite sprite;
    public List<AIBehavior> defaultBehaviors = new();
    public string sizeid;
    public string speciesAssetId;
    public string nametemplateid;

    public Stats stats = new();

    public ActorAsset(string id) : base(id) { }
}
