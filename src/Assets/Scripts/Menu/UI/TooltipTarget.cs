/*
 * Base hover target: pointer enter asks Tooltips to show the title and description for this
 * object, and exit hides the tooltip registered for it. Both handlers are virtual so subclasses
 * can build other text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class TooltipTarget : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string title;

    [TextArea]
    public string description;

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        Tooltips.Instance.ShowTooltip(title, description, false, gameObject);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Tooltips.Instance.HideTooltip(gameObject);
    }
}
