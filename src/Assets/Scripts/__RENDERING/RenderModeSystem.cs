/*
 * Switches the scene between a far and a short view: FarMode hides the short tilemap, trees and
 * background object and shows the bitchballs sprite, while ShortMode does the reverse. It starts
 * in FarMode and, only while testy is set, picks the mode each frame from the main camera's zoom.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using MapGen;
using UnityEngine.UI;

public class RenderModeSystem : MonoBehaviour
{
    public static RenderModeSystem Instance { get; private set; }
    public float farModeZoom = 100f;

    public GameRenderMode CurrentMode { get; private set; }

    private Camera cam;
    private MapBox map;
    public Tilemap shortTilemap;
    public GameObject bitchballs;
    public GameObject treesRoot;
    public GameObject CoolAssBackground;
    public bool testy;

    void Awake()
    {
        // The last Awake wins; other scripts read this Instance, e.g. Spacey in every LateUpdate.
        Instance = this;
        cam = Camera.main;
    }

    void Start()
    {
        map = MapBox.instance;
        SetMode(GameRenderMode.FarMode);
    }

    void Update()
    {
        if (cam == null) return;
        if (!testy) return;

        // FarMode only when zoomed out to at least farModeZoom and the debug flag is on; size 120
        // with the flag off still gives ShortMode.
        if (cam.orthographicSize >= farModeZoom && DebugMenu.FarRenderEnabled)
        {
            if (CurrentMode != GameRenderMode.FarMode)
                SetMode(GameRenderMode.FarMode);
        }
        else
        {
            if (CurrentMode != GameRenderMode.ShortMode)
                SetMode(GameRenderMode.ShortMode);
        }
    }

    private void SetMode(GameRenderMode mode)
    {
        CurrentMode = mode;

        bool isFar = (mode == GameRenderMode.FarMode);

        shortTilemap.GetComponent<TilemapRenderer>().enabled = !isFar;
        bitchballs.GetComponent<SpriteRenderer>().enabled = isFar;
        if (treesRoot != null) treesRoot.SetActive(!isFar);
        if (CoolAssBackground != null) CoolAssBackground.SetActive(!isFar);
    }
}
