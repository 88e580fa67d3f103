/*
 * Hover handler that builds a "Name: Value" tooltip from the SpecialTooltipTarget on the same
 * object, found once in Awake. If no such component exists at that point, hovering shows nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIHoverTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private SpecialTooltipTarget tooltip;

    void Awake()
    {
        tooltip = GetComponent<SpecialTooltipTarget>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (tooltip == null) return;

        string description = "";

        // Pairs entries by index, so fieldValues needs an entry for every name.
        for (int i = 0; i < tooltip.fieldNames.Count; i++)
        {
            description += tooltip.fieldNames[i] + ": " + tooltip.fieldValues[i] + "\n";
        }

        Tooltips.Instance.ShowTooltip(tooltip.title, description.TrimEnd(), true, gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tooltips.Instance.HideTooltip(gameObject);
    }
}
