/*
 * Registers thirty star-system assets into one static list that is read through Systems. Each has
 * an id, a display name, a description, an integer rarity and a color string. Entries are appended
 * in the order written, so their position in the list follows this method rather than rarity or
 * id. Rarity values here run from 2 to 10. Nothing here checks ids or colors for uniqueness, and a
 * second call to RegisterSystems appends all thirty again.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SystemLibrary
{
    /// <summary>
    /// Exposes the backing list directly, so a caller that modifies it changes the registered
    /// systems for everyone who reads Systems.
    /// </summary>
    public static List<SystemAsset> Systems => _systems;
    private static List<SystemAsset> _systems = new List<SystemAsset>();

    /// <summary>
    /// Every block follows the same chain: SystemBuilder with the id, then SetName, SetDescription,
    /// SetRarity and SetTheColor, then Build and Add. The planet counts and compositions in the
    /// descriptions are display text only and are not passed to the builder. By rarity there is one
    /// system each at 2, 3 and 4, three at 5, three at 6, four at 7, five at 8, seven at 9 and five
    /// at 10, thirty in all.
    /// </summary>
    public static void RegisterSystems()
    {
        // The color is a string of '#' followed by six hex digits, not a parsed color value.
        // yellow_star has rarity 3; only red_dwarf, at 2, is lower in this method.
        var yellow_star = new SystemBuilder("yellow_star")
            .SetName("Yellow Star")
            .SetDescription("A stable G-class sun. Likely to host Earth-like rocky worlds and a balanced mix of gas giants.")
            .SetRarity(3)
            .SetTheColor("#FFD700")
            .Build();
        _systems.Add(yellow_star);

        // red_dwarf has the lowest rarity in the list, 2. Its color string "#FF4500" is also used
        // by binary_giant, so color alone does not tell these two systems apart.
        var red_dwarf = new SystemBuilder("red_dwarf")
            .SetName("Red Dwarf Star")
            .SetDescription("Small and dim. Planets here are often tidally locked, featuring scorched fronts and frozen backs.")
            .SetRarity(2)
            .SetTheColor("#FF4500")
            .Build();
        _systems.Add(red_dwarf);

        // orange_star is the only system at rarity 4, just as yellow_star is the only one at 3.
        var orange_star = new SystemBuilder("orange_star")
            .SetName("Orange Star")
            .SetDescription("The 'Goldilocks' star. Features highly stable orbits and a high count of life-bearing super-Earths.")
            .SetRarity(4)
            .SetTheColor("#FFA500")
            .Build();
        _systems.Add(orange_star);

        // blue_star is one of three systems at rarity 6; the others are ice_star and
        // gas_heavy_star.
        var blue_star = new SystemBuilder("blue_star")
            .SetName("Blue Star")
            .SetDescription("Young and massive. Hot radiation makes rocky worlds rare; expect mostly massive, fast-orbiting gas giants.")
            .SetRarity(6)
            .SetTheColor("#00BFFF")
            .Build();
        _systems.Add(blue_star);

        // white_star, brown_dwarf and f_type_star are the three systems at rarity 5.
        var white_star = new SystemBuilder("white_star")
            .SetName("White Star")
            .SetDescription("A bright A-class star. Features vast asteroid belts and high-velocity debris disks with young planets.")
            .SetRarity(5)
            .SetTheColor("#F0F8FF")
            .Build();
        _systems.Add(white_star);

        // binary_star is one of four systems at rarity 7; the others are iron_star, red_giant and
        // variable_star.
        var binary_star = new SystemBuilder("binary_star")
            .SetName("Binary Star")
            .SetDescription("Twin suns orbiting a center. Features exotic 'circumbinary' planets with complex day/night cycles.")
            .SetRarity(7)
            .SetTheColor("#FF6347")
            .Build();
        _systems.Add(binary_star);

        var brown_dwarf = new SystemBuilder("brown_dwarf")
            .SetName("Brown Dwarf Star")
            .SetDescription("A failed star. Extremely dim and cold, hosting mostly frozen moon-like worlds and methane giants.")
            .SetRarity(5)
            .SetTheColor("#A52A2A")
            .Build();
        _systems.Add(brown_dwarf);

        // proto_star is the first of five systems at rarity 8; the others are white_dwarf,
        // carbon_star, nebula_star and dead_system.
        var proto_star = new SystemBuilder("proto_star")
            .SetName("Proto Star")
            .SetDescription("A star still forming. Surrounded by a dense nebula; expect unstable protoplanets and frequent collisions.")
            .SetRarity(8)
            .SetTheColor("#FF8C00")
            .Build();
        _systems.Add(proto_star);

        var ice_star = new SystemBuilder("ice_star")
            .SetName("Ice Star")
            .SetDescription("A distant, low-energy dwarf. The system is packed with ocean worlds covered in miles of solid ice.")
            .SetRarity(6)
            .SetTheColor("#AFEEEE")
            .Build();
        _systems.Add(ice_star);

        var iron_star = new SystemBuilder("iron_star")
            .SetName("Iron Star")
            .SetDescription("Metal-rich environment. Planets here are small but incredibly dense, consisting mostly of iron and nickel.")
            .SetRarity(7)
            .SetTheColor("#B0C4DE")
            .Build();
        _systems.Add(iron_star);

        var red_giant = new SystemBuilder("red_giant")
            .SetName("Red Giant Star")
            .SetDescription("A dying star that has expanded. It has swallowed its inner planets, leaving only roasted outer husks.")
            .SetRarity(7)
            .SetTheColor("#FF0000")
            .Build();
        _systems.Add(red_giant);

        var white_dwarf = new SystemBuilder("white_dwarf")
            .SetName("White Dwarf Star")
            .SetDescription("The dense core of a dead star. Planets are rare and usually just shattered remains or diamond cores.")
            .SetRarity(8)
            .SetTheColor("#FFFFFF")
            .Build();
        _systems.Add(white_dwarf);

        // neutron_star is one of seven systems at rarity 9, the most common value in the list. The
        // others are trinary_star, wolf_rayet, rogue_star, blue_supergiant, hyper_metal and
        // void_star.
        var neutron_star = new SystemBuilder("neutron_star")
            .SetName("Neutron Star")
            .SetDescription("Intense gravity and radiation. Any surviving planets are highly irradiated and rich in rare heavy elements.")
            .SetRarity(9)
            .SetTheColor("#E6E6FA")
            .Build();
        _systems.Add(neutron_star);

        var carbon_star = new SystemBuilder("carbon_star")
            .SetName("Carbon Star")
            .SetDescription("Rich in soot and dust. Features planets with graphite crusts, diamond mountains, and tar oceans.")
            .SetRarity(8)
            .SetTheColor("#8B4513")
            .Build();
        _systems.Add(carbon_star);

        // pulsar_star is the first of five systems at the top rarity of 10; black_hole,
        // magnetar_star, quintuple_star and binary_giant are the others.
        var pulsar_star = new SystemBuilder("pulsar_star")
            .SetName("Pulsar Star")
            .SetDescription("A spinning lighthouse of death. Features exotic planets made of degenerate matter and frozen gas.")
            .SetRarity(10)
            .SetTheColor("#00FFFF")
            .Build();
        _systems.Add(pulsar_star);

        var trinary_star = new SystemBuilder("trinary_star")
            .SetName("Trinary Star")
            .SetDescription("Three stars in a complex dance. Highly unstable orbits; expect rogue planets being tossed between suns.")
            .SetRarity(9)
            .SetTheColor("#DA70D6")
            .Build();
        _systems.Add(trinary_star);

        var f_type_star = new SystemBuilder("f_type_star")
            .SetName("White-Yellow Star")
            .SetDescription("Slightly hotter than our sun. Hosts large, fast-evolving worlds with thick, stormy atmospheres.")
            .SetRarity(5)
            .SetTheColor("#FFFACD")
            .Build();
        _systems.Add(f_type_star);

        // The "8+" in this description is text only; the chain sets no planet count, so nothing in
        // this method enforces it.
        var gas_heavy_star = new SystemBuilder("gas_heavy_star")
            .SetName("Gas-Heavy Star")
            .SetDescription("A system where the disk was mostly hydrogen. Expect 8+ massive gas giants and no rocky worlds.")
            .SetRarity(6)
            .SetTheColor("#D8BFD8")
            .Build();
        _systems.Add(gas_heavy_star);

        var variable_star = new SystemBuilder("variable_star")
            .SetName("Variable Star")
            .SetDescription("A star that pulses in brightness. Planets experience extreme seasonal temperature swings every few weeks.")
            .SetRarity(7)
            .SetTheColor("#F4A460")
            .Build();
        _systems.Add(variable_star);

        var nebula_star = new SystemBuilder("nebula_star")
            .SetName("Nebula Star")
            .SetDescription("Tucked inside a colorful gas cloud. Visibility is low, but planets are rich in exotic gases and volatiles.")
            .SetRarity(8)
            .SetTheColor("#EE82EE")
            .Build();
        _systems.Add(nebula_star);

        var black_hole = new SystemBuilder("black_hole")
            .SetName("Black Hole System")
            .SetDescription("A singularity. No sun, just an accretion disk. Planets are warped, dark, and subject to time dilation.")
            .SetRarity(10)
            .SetTheColor("#1A1A1A")
            .Build();
        _systems.Add(black_hole);

        var magnetar_star = new SystemBuilder("magnetar_star")
            .SetName("Magnetar Star")
            .SetDescription("Extreme magnetic fields. Electronics fail here; planets have auroras that cover the entire sky.")
            .SetRarity(10)
            .SetTheColor("#7B68EE")
            .Build();
        _systems.Add(magnetar_star);

        var wolf_rayet = new SystemBuilder("wolf_rayet")
            .SetName("Wolf-Rayet Star")
            .SetDescription("A massive star losing its outer layers. The system is filled with high-velocity solar winds and lava worlds.")
            .SetRarity(9)
            .SetTheColor("#FF1493")
            .Build();
        _systems.Add(wolf_rayet);

        var rogue_star = new SystemBuilder("rogue_star")
            .SetName("Rogue Star")
            .SetDescription("A star ejected from its galaxy. Lonely and isolated; no asteroids or neighbors, just 1-2 loyal planets.")
            .SetRarity(9)
            .SetTheColor("#2F4F4F")
            .Build();
        _systems.Add(rogue_star);

        // The id blue_supergiant and the display name "Supergiant Star" differ; anything that
        // matches by id has to use the id string.
        var blue_supergiant = new SystemBuilder("blue_supergiant")
            .SetName("Supergiant Star")
            .SetDescription("Unimaginably large. Its habitable zone is billions of miles away; hosts massive, slow-moving ice giants.")
            .SetRarity(9)
            .SetTheColor("#4682B4")
            .Build();
        _systems.Add(blue_supergiant);

        var hyper_metal = new SystemBuilder("hyper_metal")
            .SetName("Hyper-Metal Star")
            .SetDescription("Formed from the remains of many supernovae. Features gold-rich asteroids and heavy-metal planets.")
            .SetRarity(9)
            .SetTheColor("#C0C0C0")
            .Build();
        _systems.Add(hyper_metal);

        var dead_system = new SystemBuilder("dead_system")
            .SetName("Dead Star")
            .SetDescription("A cold, dark cinder. The planets are airless, frozen rocks with no light source other than the stars.")
            .SetRarity(8)
            .SetTheColor("#483D8B")
            .Build();
        _systems.Add(dead_system);

        var quintuple_star = new SystemBuilder("quintuple_star")
            .SetName("Multi-Star System")
            .SetDescription("Five stars in a chaotic cluster. Planet formation is almost impossible; expect only massive asteroid clouds.")
            .SetRarity(10)
            .SetTheColor("#87CEEB")
            .Build();
        _systems.Add(quintuple_star);

        var void_star = new SystemBuilder("void_star")
            .SetName("Void Star")
            .SetDescription("A star on the edge of the intergalactic void. Features ancient, dark planets with very little heavy metal.")
            .SetRarity(9)
            .SetTheColor("#000080")
            .Build();
        _systems.Add(void_star);

        var binary_giant = new SystemBuilder("binary_giant")
            .SetName("Twin Giant Star")
            .SetDescription("Two massive stars orbiting closely. The space between them is a furnace; only outer frozen giants survive.")
            .SetRarity(10)
            .SetTheColor("#FF4500")
            .Build();
        // binary_giant reuses "#FF4500" from red_dwarf. It is the last entry added, so it sits at
        // the end of Systems.
        _systems.Add(binary_giant);
    }
}
