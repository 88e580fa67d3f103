/*
 * Fluent builder for one TreeAsset; Build returns the same instance, and max health stays at 50
 * unless SetHealth is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeBuilder
{
    private TreeAsset t;

    public TreeBuilder(string id)
    {
        t = new TreeAsset(id);
    }

    public TreeBuilder SetHealth(int hp)
    {
        t.maxHealth = hp;
        return this;
    }

    public TreeBuilder SetSprite(Sprite sprite)
    {
        t.sprite = sprite;
        return this;
    }

    public TreeBuilder SetBigSprite(bool balls)
    {
        t.bigSprite = balls;
        return this;
    }


    public TreeBuilder AddResource(string resourceId, int amount)
    {
        // resourcesToAdd is a public field that may have been set to null, so the list is
        // recreated before appending; repeated ids add separate drops instead of being merged.
        if (t.resourcesToAdd == null)
            t.resourcesToAdd = new List<ResourceDrop>();

        t.resourcesToAdd.Add(new ResourceDrop
        {
            itemId = resourceId,
            amount = amount
        });

        return this;
    }

    public TreeAsset Build()
    {
        return t;
    }
}
