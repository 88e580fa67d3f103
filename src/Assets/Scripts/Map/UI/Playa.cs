/*
 * Drives an orthographic map camera with scroll-wheel zoom, axis-key panning and right-mouse
 * dragging, and keeps its centre inside the map tilemap's world bounds. The tilemap comes from a
 * MapBox if one exists, otherwise from any Tilemap, and the search repeats each frame while it is
 * missing. Bounds are measured one frame after Start; until then GetClampedPosition passes
 * positions through unchanged. Update does nothing while Globals.IsActive is false.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class Playa : MonoBehaviour
{
    public Tilemap tilemap;


    public float moveSpeed = 15f;

    public float zoomSpeed = 8f;
    public float minOrthographicSize = 3f;
    public float maxOrthographicSize = 40f;

    /// <summary>
    /// Shrinks the bounds inward on each side, in world units.
    /// </summary>
    public Vector2 padding = new Vector2(0.1f, 0.1f);

    /// <summary>
    /// When the padded map is narrower or shorter than the view, the camera locks to the map centre
    /// on that axis.
    /// </summary>
    public bool centerOnSmallMap = true;
    public float dragSpeed = 0.2f;

    private Camera _camera;
    private Bounds _mapWorldBounds;
    private bool _boundsValid = false;
    /// <summary>
    /// Zoom target; HandleZoom eases the actual size toward it.
    /// </summary>
    private float _targetOrtho;
    private Vector3 _lastMousePos;
    private bool _dragging = false;


    void Awake()
    {
        _camera = GetComponent<Camera>();
        _camera.orthographic = true;
        _targetOrtho = _camera.orthographicSize;
    }

    void Start()
    {
        TryFindTilemap();
        StartCoroutine(InitCameraAfterTilemap());
    }

    System.Collections.IEnumerator InitCameraAfterTilemap()
    {
        // Measures the bounds a frame after Start, then snaps the camera inside them.
        yield return null;
        RecalculateMapBounds();
        transform.position = GetClampedPosition(transform.position);
    }

    void Update()
    {
        if (!Globals.IsActive) return;

        if (tilemap == null) TryFindTilemap();

        HandleZoom();
        HandleMovement();
        HandleDrag();
    }

    void HandleZoom()
    {
        float scroll = Input.mouseScrollDelta.y;
        if (Mathf.Abs(scroll) > 0.001f)
        {
            // The step is 10% of the current target, times scroll and zoomSpeed: target 20, scroll
            // 1 and speed 8 give 20 - 16 = 4, which is then clamped.
            _targetOrtho -= scroll * zoomSpeed * (_targetOrtho * 0.1f);
            _targetOrtho = Mathf.Clamp(_targetOrtho, minOrthographicSize, maxOrthographicSize);
        }

        // Closes 20% of the remaining gap each frame, so the easing speed depends on frame rate.
        _camera.orthographicSize =
            Mathf.Lerp(_camera.orthographicSize, _targetOrtho, 0.2f);
    }

    void HandleMovement()
    {
        Vector2 input = new Vector2(
            Input.GetAxisRaw("Horizontal"),
            Input.GetAxisRaw("Vertical")
        );

        // Normalising only above length 1 keeps diagonal input from moving faster, while partial
        // axis values pass through unchanged.
        if (input.sqrMagnitude > 1f)
            input.Normalize();

        Vector3 delta = new Vector3(input.x, input.y, 0f) * moveSpeed * Time.deltaTime;
        Vector3 desired = transform.position + delta;
        Vector3 clamped = GetClampedPosition(desired);

        transform.position = clamped;
    }

    void TryFindTilemap()
    {
        if (tilemap != null) return;

        

        var mb = FindObjectOfType<MapGen.MapBox>();

        if (mb != null) {

            tilemap = mb.tilemap;
        }
            
        


        if (tilemap == null)
            tilemap = FindObjectOfType<Tilemap>();
    }

    public void RecalculateMapBounds()
    {
        // Transforms the local bounds corners into world space and marks the bounds as usable for
        // clamping.
        if (tilemap == null) return;

        var local = tilemap.localBounds;
        _mapWorldBounds.SetMinMax(
            tilemap.transform.TransformPoint(local.min),
            tilemap.transform.TransformPoint(local.max)
        );

        _boundsValid = true;
    }

    /// <summary>
    /// Clamps the camera centre, not the view edges. For example, size 10 and aspect 1.6 give a
    /// view 32 units wide, so a padded map 30 wide is centred on x.
    /// </summary>
    Vector3 GetClampedPosition(Vector3 desired)
    {
        if (!_boundsValid)
            return desired;

        Vector3 pad = padding;
        Vector3 min = _mapWorldBounds.min + pad;
        Vector3 max = _mapWorldBounds.max - pad;

        float newX = Mathf.Clamp(desired.x, min.x, max.x);
        float newY = Mathf.Clamp(desired.y, min.y, max.y);

        if (centerOnSmallMap)
        {
            bool xTooSmall =
                (max.x - min.x) < _camera.orthographicSize * _camera.aspect * 2f;
            bool yTooSmall =
                (max.y - min.y) < _camera.orthographicSize * 2f;

            if (xTooSmall) newX = _mapWorldBounds.center.x;
            if (yTooSmall) newY = _mapWorldBounds.center.y;
        }

        return new Vector3(newX, newY, desired.z);
    }
    void HandleDrag()
    {
        // Start drag
        if (Input.GetMouseButtonDown(1))
        {
            _dragging = true;
            _lastMousePos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(1))
            _dragging = false;

        if (!_dragging) return;

        Vector3 currentMouse = Input.mousePosition;
        Vector3 delta = currentMouse - _lastMousePos;
        _lastMousePos = currentMouse;

        // Convert pixel movement to world movement
        Vector3 worldDelta = new Vector3(-delta.x, -delta.y, 0);
        // The pixel delta is negated so the map follows the cursor: 10 px at size 10, dragSpeed
        // 0.2 and a 0.016 s frame moves 0.32 world units.
        float scaleFactor = _camera.orthographicSize * dragSpeed * Time.deltaTime;

        Vector3 movement = (_camera.transform.right * worldDelta.x + _camera.transform.up * worldDelta.y) * scaleFactor;

        Vector3 desired = transform.position + movement;
        Vector3 clamped = GetClampedPosition(desired);

        transform.position = clamped;
    }

}
