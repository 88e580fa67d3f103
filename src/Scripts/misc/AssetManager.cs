/*
 * Keeps one persistent instance that exposes each static asset library as a list and fills them
 * all on wake-up. Awake keeps the first instance, destroys any later duplicate, and marks the
 * survivor to outlive scene loads. It then clears and re-registers every library in a fixed order.
 * Each list property returns the library's own list, so readers always see the library's current
 * contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetManager : MonoBehaviour
{
    public static AssetManager Instance { get; private set; }

    public List<NameAsset> names => NameLibrary.Names;
    public List<ItemAsset> items => ItemLibrary.Items;
    public List<SizeAsset> sizes => SizeLibrary.Sizes;
    public List<SpeciesTraitAsset> speciestraits => SpeciesTraitLibrary.SpeciesTraits;
    public List<SpeciesAsset> species => SpeciesLibrary.Species;
    public List<ActorAsset> actors => ActorLibrary.Actors;
    public List<TreeAsset> trees => TreeLibrary.Trees;
    public List<BuildingAsset> buildings => BuildingLibrary.Buildings;
    public List<BiomeAsset> biomes => BiomeLibrary.Biomes;
    public List<BiomeGroupAsset> biomegroups => BiomeGroupLibrary.BiomeGroups;
    public List<PlanetAsset> planets => PlanetLibrary.Planets;
    public List<SystemAsset> systems => SystemLibrary.Systems;
    public List<TabAsset> tabs => TabLibrary.Tabs;
    public List<ButtonAsset> buttons => ButtonLibrary.Buttons;
    public List<GodpowerAsset> powers => GodpowerLibrary.Powers;

    void Awake()
    {
        // A second AssetManager, such as the one BuildWorld adds each time World is built,
        // destroys its whole GameObject and registers nothing.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        Register(names, NameLibrary.RegisterNames);
        Register(items, ItemLibrary.RegisterItems); // before biomes, BiomeBuilder.AddResource looks the items up
        Register(sizes, SizeLibrary.RegisterSizes);
        Register(speciestraits, SpeciesTraitLibrary.RegisterSpeciesTraits);
        Register(species, SpeciesLibrary.RegisterSpecies);
        Register(actors, ActorLibrary.RegisterActors);
        Register(trees, TreeLibrary.RegisterTrees);
        Register(buildings, BuildingLibrary.RegisterBuildings);
        // Biome groups and planets follow biomes; MapBox later finds a planet, its group and that
        // group's biomes by id.
        Register(biomes, BiomeLibrary.RegisterBiomes);
        Register(biomegroups, BiomeGroupLibrary.RegisterBiomeGroups);
        Register(planets, PlanetLibrary.RegisterPlanets);
        Register(systems, SystemLibrary.RegisterSystems);
        Register(tabs, TabLibrary.RegisterTabs);
        Register(buttons, ButtonLibrary.RegisterButtons);
        Register(powers, GodpowerLibrary.RegisterGodpowers);
    }

    // the libraries are static: a second registration starts from empty lists instead of doubling them
    private static void Register<T>(List<T> list, Action register)
    {
        // Clearing must come first, because the register calls append to these same lists, as
        // NameLibrary.RegisterNames does with Add.
        list.Clear();
        register();
    }
}
