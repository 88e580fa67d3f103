using UnityEngine;

public enum GameState
{
    Active,
    MainMenu,
    Paused,
    Inactive
}

/// <summary>
/// Persistent singleton. IsActive stays false until an instance has run Awake and gameState is
/// Active.
/// </summary>
public class Globals : MonoBehaviour
{
    public static Globals Instance { get; private set; }

    public GameState gameState;

    // --- Awake Method: Runs when this object is created ---
    private void Awake()
    {
        // 1. Check if an Instance already exists
        if (Instance != null && Instance != this)
        {
            // 2. If a duplicate is found, destroy the incoming one immediately
            Destroy(gameObject);
            // Returning keeps the duplicate from overwriting Instance or being marked persistent.
            return;
        }

        // 3. Set this as the global Singleton Instance
        Instance = this;

        // 4. Prevent the object from being destroyed when loading new scenes
        DontDestroyOnLoad(gameObject);
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Opens the "exit" window on every Escape press, whatever gameState is.
            Windows.Instance.Show("exit");
        }
    }

    public static bool IsActive => Instance != null && Instance.gameState == GameState.Active;
}
