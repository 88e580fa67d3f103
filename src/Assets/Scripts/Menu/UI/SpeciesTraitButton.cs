/*
 * Toggle for one trait on one species, colored by whether the species has it. Init must run after
 * instantiation to wire the click, add the tooltip and set the color. A click adds or removes the
 * trait, clearing any opposite traits when adding, then notifies the owner and recolors every
 * trait button in the enclosing SpeciesWindow.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SpeciesTraitButton : MonoBehaviour
{
    public Image icon;

    public Color activeColor = Color.green;
    public Color inactiveColor = Color.white;

    private SpeciesTraitAsset trait;
    private Species species;

    private Button button;

    private SpecialTooltipTarget tooltip;
    private System.Action onChanged; 

    public void Init(SpeciesTraitAsset trait, Species species, System.Action onChangedCallback)
    {
        this.trait = trait;
        this.species = species;
        this.onChanged = onChangedCallback;

        button = GetComponent<Button>();
        // Each call adds another listener and another tooltip component, so Init is meant to run
        // once per button.
        button.onClick.AddListener(OnClicked);

        SetupTooltip();
        Refresh();
    }

    void SetupTooltip()
    {
        tooltip = gameObject.AddComponent<SpecialTooltipTarget>();

        tooltip.title = trait.name;

        tooltip.fieldNames.Add("Category");
        tooltip.fieldValues.Add(trait.category.ToString());

        tooltip.fieldNames.Add("Description");
        tooltip.fieldValues.Add(trait.description);
    }

    void OnClicked()
    {
        if (species.traits.Contains(trait))
        {
            species.RemoveTrait(trait);
            onChanged?.Invoke();
            RefreshAll();
            return;
        }

        // Adding a trait first removes any of its opposites the species holds, so the two never
        // stay active together.
        if (trait.oppositeTraitIds != null)
        {
            foreach (var oppositeId in trait.oppositeTraitIds)
            {
                var opposite = species.GetTrait(oppositeId);
                if (opposite != null && species.traits.Contains(opposite))
                {
                    species.RemoveTrait(opposite);
                }
            }
        }

        // Add the new trait
        species.AddTrait(trait);
        onChanged?.Invoke();
        RefreshAll();
    }

    void Refresh()
    {
        bool active = species.traits.Contains(trait);
        icon.color = active ? activeColor : inactiveColor;
    }

    void RefreshAll()
    {
        // Opposites removed above belong to other buttons, so every button in the window is
        // recolored, not just this one.
        SpeciesWindow window = GetComponentInParent<SpeciesWindow>();
        if (window == null) return;

        foreach (var button in window.GetComponentsInChildren<SpeciesTraitButton>())
        {
            button.Refresh();
        }
    }
}
