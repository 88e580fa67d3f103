/*
 * Tracks one egg: its species, position, optional parent actor and a month countdown, plus a
 * sprite object created in the constructor. AdvanceOneMonth and IsReadyToHatch drive the
 * countdown. DestroyView and UpdateView manage the sprite, and UpdateView recreates it when
 * needed.
 */
using UnityEngine;

public class Egg
{
    public Vector3 position;
    public string speciesId;
    public int monthsUntilHatch;

    public GameObject view;
    public Actor parent;

    public Egg(string speciesId, Vector3 position, int monthsUntilHatch, Actor parent = null)
    {
        this.speciesId = speciesId;
        this.position = position;
        this.monthsUntilHatch = monthsUntilHatch;
        this.parent = parent;
        CreateView();
    }

    public void AdvanceOneMonth()
    {
        // Clamped at zero, so the count never goes negative; e.g. 1 → 0 → 0.
        monthsUntilHatch = Mathf.Max(0, monthsUntilHatch - 1);
    }

    public bool IsReadyToHatch()
    {
        return monthsUntilHatch <= 0;
    }

    private void CreateView()
    {
        // This guard stops repeat calls from creating a second object.
        if (view != null) return;
        var go = new GameObject("Egg_" + speciesId);
        go.transform.position = position;
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = Resources.Load<Sprite>("actors/egg");
        sr.sortingLayerName = "Actors";
        view = go;
    }

    public void DestroyView()
    {
        if (view != null) GameObject.Destroy(view);
        view = null;
    }

    public void UpdateView(bool visible)
    {
        // Recreates the view if DestroyView removed it, so the egg can be shown again.
        if (view == null) CreateView();
        if (view != null)
            view.SetActive(visible);
    }
}
