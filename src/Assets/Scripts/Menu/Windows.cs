/*
 * Persistent registry of Window components looked up by id. Show opens a window, closes the active
 * tab and sets the game state to Inactive. Close and CloseAll remove windows from the open set and
 * set the state back to Active once none remain. A second instance destroys itself, so the first
 * one, kept across scene loads, stays the only one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Windows : MonoBehaviour
{
    private HashSet<Window> openWindows = new HashSet<Window>();

    public List<Window> windows = new List<Window>();

    public Tabs tabs;

    public static Windows Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // ---------------- INTERNAL CORE LOGIC ----------------

    public void Show(string id)
    {
        Window window = windows.FirstOrDefault(x => x.id == id);
        if (window == null)
        {
            Debug.LogWarning($"[Windows] No window with id '{id}'");
            return;
        }

        if (!window.gameObject.activeSelf)
        {
            window.gameObject.SetActive(true);
        }

        // Any shown window makes the game state Inactive, even one that is already open.
        Globals.Instance.gameState = GameState.Inactive;

        if (tabs != null)
        {
            tabs.CloseTab();
        }

        window.Open();

        if (!openWindows.Contains(window))
        {
            openWindows.Add(window);
        }
    }

    public void Close(string id)
    {
        Window window = windows.FirstOrDefault(x => x.id == id);
        if (window == null)
        {
            return;
        }

        window.Close();
        openWindows.Remove(window);

        // Closing an id that was not open still returns the state to Active when nothing else is
        // open.
        if (openWindows.Count == 0)
        {
            Globals.Instance.gameState = GameState.Active;
        }
    }

    public void CloseAll()
    {
        foreach (Window window in openWindows.ToArray())
        {
            window.Close();
        }

        openWindows.Clear();
        Globals.Instance.gameState = GameState.Active;
    }

    public bool IsOpen(string id)
    {
        // Checks the tracked set, not whether the window's object is active.
        return openWindows.Any(w => w.id == id);
    }
}
