/*
 * Fluent builder that fills one TabAsset with a name, description and icon, and returns that same
 * instance from Build, so setter calls made afterward still change it.
 */
using UnityEngine;

public class TabBuilder
{
    private TabAsset tab;

    public TabBuilder(string id)
    {
        tab = new TabAsset(id);
    }

    public TabBuilder SetName(string name)
    {
        tab.name = name;
        return this;
    }

    public TabBuilder SetDescription(string description)
    {
        tab.description = description;
        return this;
    }

    public TabBuilder SetIcon(Sprite icon)
    {
        tab.icon = icon;
        return this;
    }

    public TabAsset Build()
    {
        return tab;
    }
}
