/*
 * Tooltip source whose body is built on hover from two parallel lists as "Name: Value" lines,
 * stopping at the shorter list. TrimEnd drops the final newline, and exit handling is inherited.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SpecialTooltipTarget : TooltipTarget
{
    public List<string> fieldNames = new List<string>();
    public List<string> fieldValues = new List<string>();

    public override void OnPointerEnter(PointerEventData eventData)
    {
        string finalDescription = "";
        for (int i = 0; i < Mathf.Min(fieldNames.Count, fieldValues.Count); i++)
        {
            finalDescription += fieldNames[i] + ": " + fieldValues[i] + "\n";
        }

        Tooltips.Instance.ShowTooltip(title, finalDescription.TrimEnd(), true, gameObject);
    }
}
