/*
 * Fluent builder for one ButtonAsset: its setters copy values into the asset and return the
 * builder, and Build returns that same instance. The tab id and godpower id are stored as plain
 * strings and are not checked here. SetFunction stores the delegate as given and replaces any
 * earlier one.
 */
using System;
using UnityEngine;

public class ButtonBuilder
{
    private ButtonAsset button;
    
    public ButtonBuilder(string id)
    {
        button = new ButtonAsset(id);
    }
    
    public ButtonBuilder SetName(string name)
    {
        button.name = name;
        return this;
    }
    
    public ButtonBuilder SetDescription(string description)
    {
        button.description = description;
        return this;
    }

    public ButtonBuilder SetIcon(Sprite icon)
    {
        button.icon = icon;
        return this;
    }

    public ButtonBuilder SetTab(string tabId)
    {
        button.tabId = tabId;
        return this;
    }

    public ButtonBuilder SetType(CoolButton.ButtonType type)
    {
        button.type = type;
        return this;
    }

    public ButtonBuilder SetGodpowerId(string godpowerId)
    {
        button.godpowerId = godpowerId;
        return this;
    }

    public ButtonBuilder SetFunction(Action TeldariaIsGay)
    {
        button.onClick = TeldariaIsGay;
        return this;
    }

    public ButtonAsset Build()
    {
        return button;
    }
}
