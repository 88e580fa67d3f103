/*
 * Registers two Godpower buttons for the "spawning" tab, each tied to a godpower id. Each icon
 * loads from the same sprite path as the matching actor in ActorLibrary. The built assets go into
 * a static list read through Buttons, and each call appends them again.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ButtonLibrary
{
    private static List<ButtonAsset> _buttons = new List<ButtonAsset>();
    public static List<ButtonAsset> Buttons => _buttons;

    public static void RegisterButtons()
    {
        // The button id differs from the godpower id; SetGodpowerId is the only link between the
        // button and the power.
        var humanSpawner = new ButtonBuilder("humanspawn")
            .SetName("Spawn Human")
            .SetDescription("Humans are physically weak but they are mentally superior to almost all races. They are also extremely destructive.")
            .SetTab("spawning")
            .SetIcon(Resources.Load<Sprite>("actors/human/human"))
            .SetType(CoolButton.ButtonType.Godpower)
            .SetGodpowerId("godpower_human")
            .Build();
        
        _buttons.Add(humanSpawner);

        var peanutSpawner = new ButtonBuilder("peanutspawn")
            .SetName("Spawn Peanut")
            .SetDescription("Peanuts are the dumbest creatures to ever exist but they love making babies and are referred to as Sex Demons.")
            .SetTab("spawning")
            .SetIcon(Resources.Load<Sprite>("actors/peanut/Peanut_guy"))
            .SetType(CoolButton.ButtonType.Godpower)
            .SetGodpowerId("godpower_peanut")
            .Build();
        
        _buttons.Add(peanutSpawner);
    }
}
