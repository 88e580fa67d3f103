/*
 * Fluent builder that creates one ActorAsset in its constructor and fills it through chained
 * setters, each returning the same builder. Build hands back that instance itself rather than a
 * copy, so setter calls made after Build still change the returned asset, and calling Build twice
 * yields one shared object. Stats are passed to the asset's stats container through int, float and
 * string overloads of SetStat.
 */
using UnityEngine;

public class ActorBuilder
{
    private ActorAsset _asset;

    public ActorBuilder(string id)
    {
        _asset = new ActorAsset(id);
    }
    
    public ActorBuilder SetName(string name)
    {
        _asset.displayName = name;
        return this;
    }

    public ActorBuilder SetSprite(Sprite sprite)
    {
        _asset.sprite = sprite;
        return this;
    }

    public ActorBuilder AddBehavior(AIBehavior behavior)
    {
        _asset.defaultBehaviors.Add(behavior);
        return this;
    }

    public ActorBuilder SetSizeID(string sizeid)
    {
        _asset.sizeid = sizeid;
        return this;
    }

    public ActorBuilder SetNameTemplate(string nametemplateid)
    {
        _asset.nametemplateid = nametemplateid;
        return this;
    }

    public ActorBuilder SetSpeciesID(string speciesid)
    {
        _asset.speciesAssetId = speciesid;
        return this;
    }
    
    public ActorBuilder SetStat(string statName, int value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }
    public ActorBuilder SetStat(string statName, float value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }
    public ActorBuilder SetStat(string statName, string value)
    {
        _asset.stats.Set(statName, value);
        return this;
    }


    public ActorAsset Build()
    {
        return _asset;
    }
}
