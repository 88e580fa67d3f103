using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Tabs : MonoBehaviour
{
    public GameObject tabContainerPrefab;   // prefab for each tab panel
    public GameObject tabButtonPrefab;      // prefab for each tab button
    public Button buttonPrefab;             // prefab for CoolButtons
    public Transform tabButtonPanel;        // where tab buttons go
    public RectTransform tabContentRoot;    // ONLY the content panel slides
    public RectTransform tabContentPanel;

    public float slideSpeed = 10f;
    public float openX = -500f;
    private float closedX;

    // Dynamic list of tab containers
    private List<Transform> _tabContainers = new List<Transform>();
    private int _currentTabIndex = 0;
    private bool _isOpen = false;

    void Start()
    {
        // Grab the current inspector position as the closed position
        if (tabContentPanel != null)
        {
            // The position the panel has in the editor at Start becomes the closed position.
            closedX = tabContentPanel.localPosition.x;

            // Resolution-independent open position
            float baseWidth = 1920f;
            float baseOpenX = -500f;

            float actualWidth = Screen.width;

            Canvas parentCanvas = tabContentPanel.GetComponentInParent<Canvas>();
            if (parentCanvas != null && parentCanvas.renderMode != RenderMode.WorldSpace)
            {
                // Outside world space, dividing by the scale factor turns screen pixels into
                // canvas units.
                actualWidth = actualWidth / parentCanvas.scaleFactor;
            }

            // A canvas 1920 units wide gives scale 1 and openX -500; one 960 wide gives -250. This
            // overwrites the inspector value of openX.
            float scale = actualWidth / baseWidth;

            openX = baseOpenX * scale;

            // Clamp so the left edge of the panel never goes off-screen.
            float panelWidth = tabContentPanel.rect.width;
            // With closedX 0 and a panel 400 wide, an openX of -500 is raised to -400.
            float minOpenX = closedX - panelWidth;
            if (openX < minOpenX) openX = minOpenX;
        }

        LoadTabs();
        LoadButtons();
    }

    void Update()
    {
        if (tabContentPanel == null) return;

        float targetX = _isOpen ? openX : closedX;

        Vector3 pos = tabContentPanel.localPosition;
        // Lerp by deltaTime·slideSpeed eases toward the target and approaches it without landing
        // exactly.
        pos.x = Mathf.Lerp(pos.x, targetX, Time.deltaTime * slideSpeed);
        tabContentPanel.localPosition = pos;
    }

    /// <summary>
    /// Loads tabs from AssetManager dynamically.
    /// </summary>
    private void LoadTabs()
    {
        if (AssetManager.Instance == null || AssetManager.Instance.tabs == null) return;

        foreach (var tab in AssetManager.Instance.tabs)
        {
            // Instantiate tab container
            GameObject containerGO = Instantiate(tabContainerPrefab, tabContentRoot);
            // LoadButtons finds containers by this name, so it must run after LoadTabs.
            containerGO.name = tab.id + "Container";
            containerGO.SetActive(false);
            _tabContainers.Add(containerGO.transform);

            // Instantiate tab button
            GameObject buttonGO = Instantiate(tabButtonPrefab.gameObject, tabButtonPanel);
            buttonGO.name = tab.id + "Button";
            Button button = buttonGO.GetComponentInChildren<Button>();
            // Without a Button, the container is kept but gets no click listener or tooltip, and
            // this pass skips OpenTab(1).
            if (button == null) continue;

            // Set icon
            var buttonImage = button.GetComponentInChildren<Image>();
            var clickButton = button.GetComponentInChildren<Button>();

            if (buttonImage != null)
            {
                if (tab.icon != null)
                    buttonImage.sprite = tab.icon;

                // Hook up click
                if (clickButton != null)
                {
                    // Captured per tab; the matching container was just appended.
                    int index = _tabContainers.Count - 1;
                    clickButton.onClick.AddListener(() =>
                    {
                        // If user clicks the SAME tab we are already on, just close it
                        if (_currentTabIndex == index && _isOpen)
                        {
                            CloseTab();
                        }
                        else
                        {
                            // Otherwise switch to the new tab and ensure it's open
                            OpenTab(index);
                        }
                    });
                }
            }

            // Hook up tooltip
            TooltipTarget tooltip = button.GetComponent<TooltipTarget>();
            if (tooltip != null)
            {
                tooltip.title = tab.name;
                tooltip.description = tab.description;
            }

            // OpenTab(1) does nothing until a second container exists, so with two or more tabs
            // the panel normally starts open on index 1.
            OpenTab(1);
        }
    }

    /// <summary>
    /// Loads buttons from AssetManager dynamically into the correct tab.
    /// </summary>
    private void LoadButtons()
    {
        if (AssetManager.Instance == null || AssetManager.Instance.buttons == null) return;

        foreach (var buttonAsset in AssetManager.Instance.buttons)
        {
            // Find the container for this button's tabId
            Transform container = _tabContainers.Find(t => t.name == buttonAsset.tabId + "Container");
            if (container == null)
            {
                continue;
            }

            Transform panel = container.Find("Panel/Panel");
            if (panel == null)
            {
                continue;
            }

            // Instantiate button into the panel
            Button newBtn = GameObject.Instantiate(buttonPrefab, panel);
            newBtn.name = buttonAsset.id;

            // Assign Icon image
            Transform imageTransform = newBtn.transform.Find("Image");
            if (imageTransform != null)
            {
                Transform iconTransform = imageTransform.Find("Icon");
                if (iconTransform != null)
                {
                    Image iconImage = iconTransform.GetComponent<Image>();
                    if (iconImage != null && buttonAsset.icon != null)
                    {
                        iconImage.sprite = buttonAsset.icon;
                    }
                }
            }

            // Assign Tooltip
            TooltipTarget tooltip = newBtn.GetComponent<TooltipTarget>();
            if (tooltip != null)
            {
                tooltip.title = buttonAsset.name;
                tooltip.description = buttonAsset.description;
            }

            // Assign CoolButton settings
            CoolButton coolBtn = newBtn.GetComponent<CoolButton>();
            if (coolBtn != null)
            {
                coolBtn.type = buttonAsset.type;
                coolBtn.godpowerId = buttonAsset.godpowerId;
                coolBtn.onClickAction = buttonAsset.onClick;
            }
        }
    }

    /// <summary>
    /// Open a tab container by index.
    /// </summary>
    public void OpenTab(int index)
    {
        // Out-of-range indices and an empty list leave the state unchanged.
        if (_tabContainers.Count == 0 || index < 0 || index >= _tabContainers.Count)
        {
            return;
        }

        for (int i = 0; i < _tabContainers.Count; i++)
            _tabContainers[i].gameObject.SetActive(i == index);

        _currentTabIndex = index;
        _isOpen = true;
    }

    public void CloseTab()
    {
        // Closing only slides the panel away; the current container stays active.
        _isOpen = false;
    }

    public void NextTab()
    {
        // Wraps from last to first. This needs at least one tab, since the modulo divides by the
        // count.
        int nextIndex = (_currentTabIndex + 1) % _tabContainers.Count;
        OpenTab(nextIndex);
    }

    public void PreviousTab()
    {
        // Adding Count first keeps the result non-negative: from 0 with 5 tabs it gives 4.
        int prevIndex = (_currentTabIndex - 1 + _tabContainers.Count) % _tabContainers.Count;
        OpenTab(prevIndex);
    }

    public int GetCurrentTabIndex() => _currentTabIndex;
}
