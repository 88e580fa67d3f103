/*
 * Holds six need levels meant to stay between Min and Max. Values are only forced into that range
 * when ClampAll is called.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Needs
{
    public float stress, hunger, fatigue, fear, boredom, lust;

    public const float Min = 0f, Max = 100f;

    public void ClampAll()
    {
        stress = Mathf.Clamp(stress, Min, Max);
        hunger = Mathf.Clamp(hunger, Min, Max);
        fatigue = Mathf.Clamp(fatigue, Min, Max);
        fear = Mathf.Clamp(fear, Min, Max);
        boredom = Mathf.Clamp(boredom, Min, Max);
        lust = Mathf.Clamp(lust, Min, Max);
    }

    public void Reset() =>
        stress = hunger = fatigue = fear = boredom = lust = 0;

    /// <summary>
    /// Returns a fresh list on each call. lust is reported under the name "hornyness", which
    /// EmotionState matches on.
    /// </summary>
    public List<(string name, float value)> GetAll() => new List<(string, float)>
    {
        ("stress", stress), ("hunger", hunger), ("fatigue", fatigue),
        ("fear", fear), ("boredom", boredom), ("hornyness", lust)
    };
}
