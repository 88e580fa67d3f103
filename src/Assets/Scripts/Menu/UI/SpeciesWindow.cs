/*
 * Editor panel for one species. SetSpecies fills the header with the name, creation date, member
 * count and trait count, then rebuilds one trait button per library trait inside its category's
 * panel. Trait buttons call OnTraitChanged so the header counts stay current, and name edits write
 * back to the species' asset display name. Instance is set in Awake so other windows can reach
 * this panel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SpeciesWindow : MonoBehaviour
{
    public static SpeciesWindow Instance { get; private set; }

    public TMP_Text creationDate;
    public TMP_Text memberCount;
    public TMP_Text traitCount;

    public TMP_InputField speciesNameInput;

    public Transform bodyPanel;
    public Transform brainPanel;
    public Transform attitudePanel;
    public Transform chaosPanel;
    public Transform dnaPanel;

    public SpeciesTraitButton traitButtonPrefab;

    private Species currentSpecies;

    private readonly List<SpeciesTraitButton> buttons = new();

    private bool suppressNameCallback;

    private void Awake()
    {
        Instance = this;
    }

    public void SetSpecies(Species species)
    {
        currentSpecies = species;

        RefreshHeader();
        Rebuild();
    }

    private void RefreshHeader()
    {
        if (currentSpecies == null) return;

        suppressNameCallback = true;
        speciesNameInput.text = currentSpecies.asset.displayName;
        suppressNameCallback = false;

        // Reads as e.g. "Day 5 of <month>, Year 12", with the month taken from Calenda.Months by
        // index.
        creationDate.text =
            $"Day {currentSpecies.creationDay} of " +
            $"{Calenda.Months[currentSpecies.creationMonthIndex]}, " +
            $"Year {currentSpecies.creationYear}";

        memberCount.text = $"{currentSpecies.members.Count}";
        traitCount.text = $"{currentSpecies.traits.Count}";
    }

    public void OnSpeciesNameEdited(string newName)
    {
        // Skips edits while no species is set, and the echo from RefreshHeader writing the field.
        if (suppressNameCallback || currentSpecies == null) return;

        currentSpecies.asset.displayName = newName;
    }

    private void Rebuild()
    {
        Clear();

        foreach (var trait in SpeciesTraitLibrary.SpeciesTraits)
        {
            Transform parent = GetPanel(trait.category);
            // Traits whose category has no panel get no button.
            if (parent == null)
                continue;

            SpeciesTraitButton button = Instantiate(traitButtonPrefab, parent);
            button.Init(trait, currentSpecies, OnTraitChanged);

            buttons.Add(button);
        }

        RefreshHeader();
    }

    private void OnTraitChanged()
    {
        RefreshHeader();
    }

    private void Clear()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            // A destroyed button compares equal to null, so entries already removed are skipped.
            if (buttons[i] != null)
                Destroy(buttons[i].gameObject);
        }

        buttons.Clear();
    }

    private Transform GetPanel(SpeciesTraitCategory cat)
    {
        return cat switch
        {
            SpeciesTraitCategory.Body => bodyPanel,
            SpeciesTraitCategory.Brain => brainPanel,
            SpeciesTraitCategory.Attitude => attitudePanel,
            SpeciesTraitCategory.Chaos => chaosPanel,
            SpeciesTraitCategory.DNA => dnaPanel,
            _ => null
        };
    }
}
