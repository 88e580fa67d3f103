/*
 * Keeps one nameplate per nation on the canvas: RegisterNation instantiates the prefab and
 * initialises it for the nation, ignoring null and already-registered nations, and
 * UnregisterNation destroys that nameplate and drops its entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class NationUI : MonoBehaviour
{
    public static NationUI Instance;

    public NationNameplate nameplatePrefab;
    public Canvas canvas;

    private Dictionary<Nation, NationNameplate> nameplates = new();

    void Awake()
    {
        Instance = this;
    }

    public void RegisterNation(Nation nation)
    {
        if (nation == null) return;
        if (nameplates.ContainsKey(nation)) return;

        var instance = Object.Instantiate(nameplatePrefab, canvas.transform);
        instance.Initialize(nation);

        nameplates[nation] = instance;
    }
    
    public void UnregisterNation(Nation nation)
    {
        if (nameplates.TryGetValue(nation, out var nameplate))
        {
            Object.Destroy(nameplate.gameObject);
            nameplates.Remove(nation);
        }
    }
    
}
