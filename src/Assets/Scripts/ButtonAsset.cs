/*
 * Serializable button data: label, description, icon, tab id, button type, an optional godpower id
 * and a click callback.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonAsset : Asset
{
    public string name;
    public string description;
    public Sprite icon;
    public string tabId;
    public Action onClick;
    public CoolButton.ButtonType type;

    public string godpowerId;

    public ButtonAsset(string id) : base(id) { }
}
