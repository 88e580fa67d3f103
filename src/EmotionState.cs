/*
 * Derives a single emotion label from an actor's needs. UpdateEmotion clamps the needs and ranks
 * those at or above the mild threshold. It then either names the top need by its intensity band
 * or, when the second need is close and strong, looks up a blended label for the pair. Blending
 * tries both orders before falling back to the single-need label. The result is kept in a
 * serialized field and read through CurrentEmotion.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class EmotionState
{
    /// <summary>
    /// Holds "Neutral" until the first UpdateEmotion call. After that it holds a non-empty label
    /// produced by UpdateEmotion.
    /// </summary>
    [SerializeField] private string currentEmotion = "Neutral";
    public string CurrentEmotion => currentEmotion;

    // Thresholds for intensity levels
    private const float HIGH = 78f;
    /// <summary>
    /// The bands are 22–47 mild, 48–77 medium, and 78 and up high.
    /// </summary>
    private const float MED = 48f;
    private const float MILD = 22f;

    public void UpdateEmotion(Needs needs)
    {
        // Clamping changes the caller's Needs object, so every update also pins its values to
        // 0–100.
        needs.ClampAll();

        // OrderByDescending is stable, so tied needs keep GetAll's order (stress, hunger, fatigue,
        // fear, boredom, hornyness), and the earlier one counts as primary.
        var all = needs.GetAll()
                        .OrderByDescending(x => x.value)
                        .Where(x => x.value >= MILD)
                        .ToList();

        // No strong needs → calm
        if (all.Count == 0 || all[0].value < MILD)
        {
            currentEmotion = "Calm";
            return;
        }

        // Dominant single need (second is below 55% of the first)
        if (all.Count == 1 || all[1].value < all[0].value * 0.55f)
        {
            // Example: with hunger 80 and fear 40, 40 is under 44 (55% of 80). Hunger alone
            // decides, and 80 ≥ 78 gives "Starving Frenzy".
            currentEmotion = GetEmotionFromSingleNeed(all[0].name, all[0].value);
            return;
        }

        // Two dominant needs → blended emotion
        if (all.Count >= 2)
        {
            // A secondary that passes the 55% test but sits under 48 skips blending. For example,
            // fear 70 with stress 45 ends as "Cold Dread".
            var primary = all[0];
            var secondary = all[1];

            // Only blend if secondary is meaningful
            if (secondary.value >= MED)
            {
                // Example: fear 70 and stress 60. Since 70 is not more than 12 above 60, the
                // fear/stress rule returns "Racing Terror".
                currentEmotion = GetBlendedEmotion(primary.name, secondary.name, primary.value, secondary.value);
                if (!string.IsNullOrEmpty(currentEmotion)) return;

                // Try the pair the other way round
                currentEmotion = GetBlendedEmotion(secondary.name, primary.name, secondary.value, primary.value);
                // The swapped call also swaps the values, so aIsStronger is then judged for the
                // former secondary.
                if (!string.IsNullOrEmpty(currentEmotion)) return;
            }
        }

        // Final fallback
        currentEmotion = GetEmotionFromSingleNeed(all[0].name, all[0].value);
    }

    private string GetEmotionFromSingleNeed(string need, float value)
    {
        if (value >= HIGH) return HighNeed(need);
        if (value >= MED) return MidNeed(need);
        if (value >= MILD) return MildNeed(need);
        return "Unsettled";
    }

    private string HighNeed(string n) => n switch
    {
        "stress" => "Shattered",
        "hunger" => "Starving Frenzy",
        "fatigue" => "Utter Collapse",
        "fear" => "Paralyzing Horror",
        "boredom" => "Existential Void",
        "hornyness" => "Overwhelming Crave",
        _ => "Crisis"
    };

    private string MidNeed(string n) => n switch
    {
        "stress" => "Frayed Nerves",
        "hunger" => "Gnawing Voracity",
        "fatigue" => "Heavy Limbs",
        "fear" => "Cold Dread",
        "boredom" => "Agitated Emptiness",
        "hornyness" => "Pulsing Yearning",
        _ => "Unbalanced"
    };

    private string MildNeed(string n) => n switch
    {
        "stress" => "Taut",
        "hunger" => "Restless Edge",
        "fatigue" => "Slight Drag",
        "fear" => "Vigilant",
        "boredom" => "Understimulated",
        "hornyness" => "Subtle Heat",
        _ => "Off-kilter"
    };

    private string GetBlendedEmotion(string a, string b, float va, float vb)
    {
        // The stronger variant needs a lead of more than 12 points; for example, 75 vs 62
        // qualifies and 74 vs 62 does not.
        bool aIsStronger = va > vb + 12f;

        // === Hornyness Pairs ===
        if (a == "hornyness")
        {
            if (b == "fear") return aIsStronger ? "Thrilling Taboo" : "Shaky Lust";
            if (b == "stress") return aIsStronger ? "Desperate Heat" : "Frantic Urge";
            if (b == "boredom") return "Aching for Novelty";
            if (b == "fatigue") return aIsStronger ? "Languid Sensuality" : "Heavy Arousal";
            if (b == "hunger") return "Primal Hunger-Lust";
        }

        // === Fear Pairs ===
        if (a == "fear")
        {
            if (b == "stress") return aIsStronger ? "Frozen Panic" : "Racing Terror";
            if (b == "fatigue") return "Exhausted Dread";
            if (b == "boredom") return "Paranoid Monotony";
            if (b == "hunger") return "Desperate Fear-Eating";
            if (b == "hornyness") return "Guilty Tremor";
        }

        // === Stress Pairs ===
        if (a == "stress")
        {
            if (b == "boredom") return "Fidgety Irritation";
            if (b == "fatigue") return aIsStronger ? "Burnt-out Cynicism" : "Grinding Fatigue";
            if (b == "hunger") return "Snappish Starvation";
            if (b == "hornyness") return "Tightly Wound Desire";
        }

        // === Boredom Pairs ===
        if (a == "boredom")
        {
            if (b == "fatigue") return "Numb Lethargy";
            if (b == "hunger") return "Listless Craving";
            if (b == "hornyness") return "Bored Craving";
        }

        // === Hunger Pairs ===
        if (a == "hunger")
        {
            if (b == "fatigue") return "Hangry Collapse";
            if (b == "hornyness") return "Voracious Appetite";
        }

        // === Fatigue Pairs ===
        if (a == "fatigue" && b == "stress" || a == "stress" && b == "fatigue")
            return aIsStronger ? "Cynical Exhaustion" : "Drained Tension";

        // Rules run top to bottom and the first match wins. The per-need blocks above therefore
        // take precedence over these symmetric rules for any pair they already cover.
        if (a == "fatigue" && b == "fear" || a == "fear" && b == "fatigue") return "Weary Horror";
        if (a == "fatigue" && b == "boredom" || a == "boredom" && b == "fatigue") return "Apathic Slump";

        // === Cross-type Pairs ===
        if (a == "fear" && b == "boredom" || a == "boredom" && b == "fear") return "Suspicious Emptiness";
        if (a == "hunger" && b == "fear" || a == "fear" && b == "hunger") return "Panicked Voracity";
        if (a == "stress" && b == "hornyness" || a == "hornyness" && b == "stress")
            return aIsStronger ? "Overpressured Lust" : "Anxious Craving";
        if (a == "boredom" && b == "stress" || a == "stress" && b == "boredom") return "Irritable Monotony";

        // Additional elegant ones
        if (a == "hornyness" && b == "hunger") return "Feral Desire";
        if (a == "fear" && b == "hornyness") return "Shameful Trembling";
        if (a == "stress" && b == "hunger") return "Jittery Ravenousness";
        if (a == "boredom" && b == "fear") return "Uneasy Stagnation";
        if (a == "fatigue" && b == "hornyness") return "Sluggish Yearning";
        if (a == "hunger" && b == "boredom") return "Dull Ache";

        // An empty result means there is no rule for this order. UpdateEmotion then tries the
        // reversed pair and finally the single-need label.
        return ""; // fallback
    }
}
