/*
 * Shows one actor's details. SetActor stores the actor, and Refresh copies its name, sprite and
 * stats into the text fields, then rebuilds the inventory grid from code. Each item gets a
 * GameObject with an icon, a count label and tooltip components; UIHoverTooltip is added after
 * SpecialTooltipTarget because its Awake looks that component up. Name edits flow back through
 * OnNameEdited, and a flag keeps the window's own writes from counting as edits.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal class InventoryIcon
{
    public GameObject root;
    public Image image;
    public TMP_Text countText;
    public SpecialTooltipTarget tooltip;
}

public class ActorWindow : MonoBehaviour
{
    #region Fields
    public Vector2 itemIconSize = new Vector2(32, 32);
    public int itemsPerRow = 6;
    /// <summary>
    /// Slots created by the last inventory rebuild, kept so the next rebuild can destroy them.
    /// </summary>
    private readonly List<GameObject> spawnedInventoryIcons = new List<GameObject>();

    public TMP_Text actorAssetName;
    public TMP_Text actorAge;
    public TMP_Text activity;
    public TMP_Text fame;
    public TMP_Text hp;
    public TMP_Text lvl;
    public TMP_Text kids;
    public TMP_Text kills;

    public TMP_InputField nameInput;
    public Image actorImage;

    private Actor currentActor;
    private bool suppressNameCallback;

    public RectTransform inventoryPanel;

    public TMP_FontAsset defaultFont;
    #endregion

    public void SetActor(Actor actor)
    {
        currentActor = actor;
        Refresh();
    }

    private void Refresh()
    {
        if (currentActor == null) return;

        // Header
        actorAssetName.text = currentActor.asset.displayName;

        // Setting the input's text can raise its change event, which would call OnNameEdited and
        // write the same name back; the flag makes that call return early.
        suppressNameCallback = true;
        nameInput.text = currentActor.actorName;
        suppressNameCallback = false;

        // Image
        actorImage.sprite = currentActor.asset.sprite;

        // Stats
        actorAge.text = currentActor.Age.ToString();
        activity.text = AIActivity.Get(currentActor);
        fame.text = currentActor.emotion.CurrentEmotion;
        // Shown as current over maximum, with the maximum read from the asset's "health" stat,
        // e.g. "45/100".
        hp.text = $"{currentActor.currentHealth}/{currentActor.asset.stats.GetInt("health")}";
        lvl.text = "1";
        kids.text = $"{currentActor.children.Count}";
        kills.text = "32";

        // Inventory
        RefreshInventory();
    }

    public void OnNameEdited(string newName)
    {
        if (suppressNameCallback || currentActor == null) return;

        currentActor.actorName = newName;
    }

    public void OpenSpeciesWindow()
    {
        if (currentActor == null) return;

        // The window is shown even when the actor has no species, and it then keeps whatever
        // species it last displayed.
        Windows.Instance.Show("species");

        if (currentActor.species == null)
        {
            Debug.LogWarning($"Actor {currentActor.actorName} has no species assigned.");
            return;
        }

        SpeciesWindow.Instance.SetSpecies(currentActor.species);
    }

    private void RefreshInventory()
    {
        // Clear old icons
        foreach (var go in spawnedInventoryIcons)
            Destroy(go);
        // Destroy takes effect at the end of the frame, but the list is emptied right away so only
        // the new slots are tracked.
        spawnedInventoryIcons.Clear();

        if (currentActor == null || currentActor.inventory == null)
            return;

        // Counts only slots actually created, so items skipped for a missing icon leave no gap in
        // the grid.
        int index = 0;

        foreach (var kv in currentActor.inventory.Items)
        {
            ItemAsset item = kv.Key;
            int count = kv.Value;

            if (item == null || item.icon == null) continue;

            // Create GameObject for slot
            GameObject slot = new GameObject(item.displayName);
            slot.transform.SetParent(inventoryPanel, false); // keep local layout
            spawnedInventoryIcons.Add(slot);

            // RectTransform setup
            RectTransform slotRT = slot.AddComponent<RectTransform>();
            slotRT.sizeDelta = itemIconSize;

            // Position with anchors top-left
            int row = index / itemsPerRow;
            int col = index % itemsPerRow;

            // A top-left anchor and pivot make the anchored position the slot's top-left corner,
            // so rows grow downward with negative y.
            slotRT.anchorMin = new Vector2(0, 1);
            slotRT.anchorMax = new Vector2(0, 1);
            slotRT.pivot = new Vector2(0, 1);

            slotRT.anchoredPosition = new Vector2(col * itemIconSize.x, -row * itemIconSize.y);

            // Add Image component
            Image img = slot.AddComponent<Image>();
            img.sprite = item.icon;
            img.raycastTarget = true;

            // Add count child
            GameObject countObj = new GameObject("Count");
            countObj.transform.SetParent(slot.transform, false);
            RectTransform rt = countObj.AddComponent<RectTransform>();
            // Stretches the count label over the whole slot, so bottom-right alignment puts the
            // number in the icon's corner.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;

            TextMeshProUGUI txt = countObj.AddComponent<TextMeshProUGUI>();
            txt.font = defaultFont;
            txt.text = count > 1 ? count.ToString() : "";
            txt.fontSize = 14;
            txt.alignment = TextAlignmentOptions.BottomRight;
            txt.color = Color.white;
            txt.enableAutoSizing = true;
            txt.raycastTarget = false;

            // Add tooltip target
            SpecialTooltipTarget tooltip = slot.AddComponent<SpecialTooltipTarget>();
            tooltip.title = item.displayName;

            // Fill fields
            tooltip.fieldNames = new List<string>
            {
                "Description",
                "Type",
                "Amount"
            };

            tooltip.fieldValues = new List<string>
            {
                item.description,
                item.type.ToString(),
                count.ToString()
            };

            // Add stats from ItemAsset.stats
            foreach (Stat stat in item.stats.values)
            {
                // Each stat adds a tooltip line after the three fixed ones; floats show one
                // decimal, e.g. 3.14 as "3.1".
                tooltip.fieldNames.Add(stat.name);

                if (stat.type == StatType.Int)
                    tooltip.fieldValues.Add(stat.intValue.ToString());
                else if (stat.type == StatType.Float)
                    tooltip.fieldValues.Add(stat.floatValue.ToString("F1"));
                else if (stat.type == StatType.String)
                    tooltip.fieldValues.Add(stat.stringValue);
            }

            // Add hover tooltip trigger
            slot.AddComponent<UIHoverTooltip>();

            index++;
        }
    }

    string GetActivity()
    {
        // Reports the type of the "intent" entry on the actor's blackboard, or "Idle" when there
        // is none.
        return currentActor.blackboard.TryGet<AIIntent>("intent", out var intent) ? intent.type.ToString() : "Idle";
    }
}
