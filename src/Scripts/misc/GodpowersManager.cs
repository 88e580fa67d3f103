/*
 * Tracks the one selected godpower and turns left-mouse input into tile clicks for it. Selecting
 * the same id again deselects it. While the button is held, a plain press fires once per click,
 * and holding Shift repeats at most every RepeatInterval seconds. Each firing maps the mouse to a
 * map tile and runs the power's onTileClicked callback with that cell.
 */
using System.Linq;
using MapGen;
using UnityEngine;
using UnityEngine.Tilemaps;

public class GodpowersManager : MonoBehaviour
{
    public static GodpowersManager Instance { get; private set; }
    
    public GodpowerAsset _activeGodpower = null;
    private float repeatTimer = 0f;
    private const float RepeatInterval = 0.01f;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _activeGodpower = null;
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ActivateGodpower(string id)
    {
        if (_activeGodpower != null && _activeGodpower.id == id)
        {
            _activeGodpower = null;
            return;
        }
        
        // An id with no matching asset sets the selection to null, which clears any current power.
        _activeGodpower = AssetManager.Instance.powers.FirstOrDefault(p => p.id == id);
    }

    public bool IsActive(string id)
    {
        return _activeGodpower != null && _activeGodpower.id == id;
    }
    
    void Update()
    {
        if (_activeGodpower == null) return;

        bool held = Input.GetMouseButton(0); // left mouse
        bool clickedNow = Input.GetMouseButtonDown(0);
        bool holdingModifier = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        if (!held)
        {
            // Zeroing on release makes the first Shift-held frame of the next press fire at once.
            repeatTimer = 0f;
            return;
        }

        if (holdingModifier)
        {
            // After a firing the timer is 0.01 s, so at about 0.017 s per frame (60 fps) it is
            // already below zero on the next frame, and the power fires every frame.
            repeatTimer -= Time.deltaTime;
            if (repeatTimer > 0f) return;
            repeatTimer = RepeatInterval;
        }
        else if (!clickedNow)
        {
            return; // normal mode → only react on first click
        }

        Camera cam = Camera.main;
        if (cam == null) return;

        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        MapBox map = MapBox.instance;
        if (map == null) return;

        TileBase tile = map.GetTileAtWorldPosition(mousePos, out Vector3Int cell);
        // Frames where the mouse is over no tile do nothing.
        if (tile != null) OnTileClicked(cell, tile);
    }


    public void OnTileClicked(Vector3Int pos, TileBase tile)
    {
        _activeGodpower?.onTileClicked?.Invoke(pos, tile, _activeGodpower);
    }
}
