/*
 * Keeps the live list of simulated actors, their on-screen views, and a list of eggs that later
 * hatch into actors. While the game and debug time are both active, each frame ticks the actors,
 * then applies queued additions and removals, then creates, refreshes or destroys views. Spawn and
 * SpawnEgg only queue new entries, so the lists are not changed while a loop is walking them. The
 * calendar's day event advances every actor by one day, and its month event ages eggs and hatches
 * the ready ones through the same spawn queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class ActorManager : MonoBehaviour
{
    public bool viewCulling = false;
    public float viewPadding = 2f; // viewport margin beyond screen edges to show
    /// <summary>
    /// Set to _actors.Count at the end of each apply step so the count shows in the Inspector; the
    /// shown code only writes it.
    /// </summary>
    [SerializeField] private int actorCount;

    private readonly List<Actor> _actors = new();
    private readonly List<Actor> _actorsToAdd = new();
    private readonly List<Actor> _actorsToRemove = new();
    /// <summary>
    /// An actor has an entry here only while it is drawn in near mode and passes culling.
    /// TickAllActors checks this map to decide whether it queues a dead actor for removal itself.
    /// </summary>
    private readonly Dictionary<Actor, ActorView> _views = new();
    private readonly List<Egg> _eggs = new();
    private readonly List<Egg> _eggsToAdd = new();
    private readonly List<Egg> _eggsToRemove = new();

    public static ActorManager Instance { get; private set; }

    private const int TICK_BATCHES = 1; // split actors into batches
    private int tickIndex = 0;
    private Camera mainCam;
    
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        mainCam = Camera.main; 
        // These handlers are attached only after the duplicate check above, so a destroyed
        // duplicate never subscribes.
        Calenda.OnMonthChanged += AdvanceEggsOneMonth;
        Calenda.OnDayChanged += AdvanceAllActorsOneDay;
    }

    
    private void Update()
    {
        if (!Globals.IsActive || !DebugMenu.TimeActive) return;
        float dt = Time.deltaTime;
        TickAllActors(dt);
        // Applying after the tick lets actors spawned or killed during this frame's ticks join or
        // leave the list before views are built for them.
        ApplyActorAddsAndRemoves();
        UpdateViews();
    }

    private void TickAllActors(float dt) {
        int total = _actors.Count;
        if (total == 0) return;

        // With TICK_BATCHES = 1 the batch is the whole list: 10 actors give batchSize 10, start 0,
        // end 10, and tickIndex stays 0. With 3 batches the same 10 actors would give batchSize 4
        // and ranges 0-4, 4-8 and 8-10 over three frames.
        int batchSize = Mathf.CeilToInt(total / (float)TICK_BATCHES);
        int start = tickIndex * batchSize;
        int end = Mathf.Min(start + batchSize, total);

        for (int i = start; i < end; i++) {
            Actor a = _actors[i];
            a.Tick(dt * TICK_BATCHES); // compensate for less frequent ticks
            if (a.IsDead && !_views.ContainsKey(a)) _actorsToRemove.Add(a); // a view fades out first, then removes it
        }

        tickIndex = (tickIndex + 1) % TICK_BATCHES;
    }

    private void ApplyActorAddsAndRemoves()
    {
        if (_actorsToAdd.Count > 0)
        {
            _actors.AddRange(_actorsToAdd);
            _actorsToAdd.Clear();
        }
        if (_actorsToRemove.Count > 0)
        {
            for (int i = 0; i < _actorsToRemove.Count; i++)
            {
                // RemoveActor also destroys any view the actor still has.
                RemoveActor(_actorsToRemove[i]);
            }
            _actorsToRemove.Clear();
        }
        _eggs.AddRange(_eggsToAdd); // an egg shows from the frame it is laid, not the next month
        _eggsToAdd.Clear();
        actorCount = _actors.Count;
    }

    private void AdvanceAllActorsOneDay()
    {
        for (int i = 0; i < _actors.Count; i++)
            _actors[i].AdvanceOneDay();
    }
    
    private void UpdateViews()
{
    bool farMode = RenderModeSystem.Instance.CurrentMode == GameRenderMode.FarMode;

    for (int i = 0; i < _actors.Count; i++)
    {
        Actor a = _actors[i];

        // Optional camera-based culling
        bool visible = !viewCulling || IsVisible(a.position);

        // The actor keeps simulating but loses its view object; a new one is built the next frame
        // it qualifies again.
        if (farMode || !visible)
        {
            if (_views.TryGetValue(a, out ActorView existing))
                DestroyView(a, existing);
            continue;
        }

        if (!_views.TryGetValue(a, out ActorView view))
            CreateView(a);

        // Indexes the map instead of using the out variable, which is still null in the frame the
        // view was just created.
        _views[a].UpdateView();
    }

    for (int i = 0; i < _eggs.Count; i++)
    {
        Egg egg = _eggs[i];
        // Eggs keep their objects and only toggle visibility, unlike actors whose views are
        // destroyed and rebuilt.
        bool visible = !farMode && (!viewCulling || IsVisible(egg.position));
        egg.UpdateView(visible);
    }
}


    
    private bool IsVisible(Vector3 worldPos)
    {
        Vector3 vp = mainCam.WorldToViewportPoint(worldPos);
        // Viewport coordinates run from 0 to 1 across the screen, and vp.z > 0 rejects points
        // behind the camera. With viewPadding 2 the accepted range is -2 to 3 on each axis, two
        // screen widths past every edge.
        return vp.z > 0 && vp.x > -viewPadding && vp.x < 1 + viewPadding && vp.y > -viewPadding && vp.y < 1 + viewPadding;
    }
    
    private void CreateView(Actor actor)
{
    if (actor == null)
        return;
    GameObject go = new(actor.asset.displayName);
    ActorView view = go.AddComponent<ActorView>();
    view.Init(actor);
    _views[actor] = view;
}


    private void DestroyView(Actor actor, ActorView view)
    {
        _views.Remove(actor);
        if (view != null)
            Destroy(view.gameObject);
    }


    public Actor Spawn(string id, Vector3 pos, bool isBaby = false, Actor parent = null)
{
    // Linear search over all actor assets; an unknown id returns null and queues nothing.
    ActorAsset asset = AssetManager.Instance.actors.FirstOrDefault(a => a.id == id);
    if (asset == null) return null;

    // Left null when no size asset matches the actor asset's sizeid.
    SizeAsset sizeAsset = AssetManager.Instance.sizes.FirstOrDefault(s => s.id == asset.sizeid);

    // --- Fully random gender ---
    Gender gender = Random.value > 0.5f ? Gender.Male : Gender.Female;

    // --- Create the actor with gender set at spawn ---
    Actor actor = new Actor(asset, pos, gender, isBaby)
    {
        sizy = sizeAsset
    };

    // Set “isBaby” & “parent” on the blackboard for this instance
    if (isBaby)
    {
        actor.blackboard.Set("isBaby", true);
        actor.blackboard.Set("parent", parent);
    }

    // The actor only shows up in GetAllActors after the next ApplyActorAddsAndRemoves.
    _actorsToAdd.Add(actor);
    return actor;
}

    public Egg SpawnEgg(string speciesId, Vector3 pos, Actor parent = null)
{
    Egg egg = new Egg(speciesId, pos, 5, parent);
    _eggsToAdd.Add(egg);
    return egg;
}

    private void AdvanceEggsOneMonth()
{
    foreach (var egg in _eggs)
    {
        egg.AdvanceOneMonth();
        if (egg.IsReadyToHatch())
        {
            // Hatched eggs are collected first and removed in the second loop, because removing
            // from _eggs inside this foreach would break the enumeration.
            _eggsToRemove.Add(egg);
        }
    }
    foreach (var egg in _eggsToRemove)
    {
        // The baby is queued through Spawn, so it joins _actors on the next frame's apply step.
        Spawn(egg.speciesId, egg.position, isBaby: true, parent: egg.parent);
        egg.DestroyView();
        _eggs.Remove(egg);
    }
    _eggsToRemove.Clear();
}

    public void RemoveActor(Actor actor)
    {
        _actors.Remove(actor);
        if (_views.TryGetValue(actor, out ActorView view))
            DestroyView(actor, view);
    }

    /// <summary>
    /// Returns the live list itself, so its contents change whenever queued adds and removes are
    /// applied.
    /// </summary>
    public IReadOnlyList<Actor> GetAllActors() => _actors;

}
