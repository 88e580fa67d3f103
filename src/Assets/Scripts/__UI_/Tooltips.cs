/*
 * Runs a single tooltip that follows the mouse: a duplicate component destroys its own object,
 * ShowTooltip fills and activates the tooltip canvas and can shrink the panel, and HideTooltip
 * deactivates it. Update moves the panel only while the canvas is active.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Tooltips : MonoBehaviour
{
    public Canvas tooltipCanvas;
    public RectTransform tooltipPanel;
    public TMP_Text titleText;
    public TMP_Text descriptionText;

    public Vector2 offset = new Vector2(15f, -15f);

    // Static instance for global access
    public static Tooltips Instance { get; private set; }
    private GameObject currentTarget;
    private Vector2 defaultSize;
    private bool lastWasSpecial;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Start hidden
        tooltipCanvas.gameObject.SetActive(false);

        // With a top-left pivot, the panel's corner sits at the cursor plus offset and the panel
        // extends down and right.
        tooltipPanel.pivot = new Vector2(0f, 1f); // top-left
        defaultSize = tooltipPanel.sizeDelta;
    }

    private void Update()
    {
        if (!tooltipCanvas.gameObject.activeSelf)
            return;

        // Move the tooltip to follow the mouse
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            tooltipCanvas.transform as RectTransform,
            Input.mousePosition,
            tooltipCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : tooltipCanvas.worldCamera,
            out Vector2 anchoredPos
        );

        // The canvas-local point under the mouse (overlay canvases pass a null camera) is shifted
        // by offset, 15 right and 15 down.
        tooltipPanel.localPosition = anchoredPos + offset;
    }

    public void ShowTooltip(string title, string description, bool isSpecial, GameObject target = null)
    {
        // Special tooltips are 70% of the default size, e.g. 300x100 becomes 210x70, until a
        // normal tooltip restores it.
        if (lastWasSpecial && !isSpecial)
        {
            tooltipPanel.sizeDelta = defaultSize;
        }

        if (tooltipCanvas == null) return;

        lastWasSpecial = isSpecial;
        currentTarget = target;

        if (isSpecial)
        {
            tooltipPanel.sizeDelta = new Vector2(defaultSize.x * 0.7f, defaultSize.y * 0.7f);
        }

        tooltipCanvas.gameObject.SetActive(true);
        titleText.text = title;
        descriptionText.text = description;
    }

    public void HideTooltip(GameObject target = null)
    {
        if (tooltipCanvas == null) return;

        // A hide from a target other than the last one shown is ignored; a null target always
        // hides.
        if (target != null && target != currentTarget) return;

        tooltipCanvas.gameObject.SetActive(false);
        currentTarget = null;
    }
}
