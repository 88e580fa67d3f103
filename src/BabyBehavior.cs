/*
 * Picks intents for baby actors only, checking needs in a fixed order: fear, then hunger (both
 * only when the parent on the blackboard can be followed), then fatigue. Otherwise it falls back
 * to a small roam that turns into play when bored. Each branch also records a readable activity
 * label through AIActivity.
 */
using UnityEngine;

public class BabyBehavior : AIBehavior
{
    public float roamRadius = 2f;
    public float followRadius = 5f;

    private Vector3 roamTarget;
    private bool initialized;

    const float HUNGRY = 60f;
    const float TIRED = 65f;
    const float AFRAID = 40f;
    const float BORED = 35f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!actor.IsBaby) return null;

        Needs n = actor.needs;
        // If following fails (no parent, or the parent is too close or too far), the check falls
        // through to the next need instead of returning.
        if (n.fear >= AFRAID && TryFollowParent(actor, out var fear, 10)) { AIActivity.Set(actor, "scared – clinging to parent"); return fear; }
        if (n.hunger >= HUNGRY && TryFollowParent(actor, out var hunger, 8)) { AIActivity.Set(actor, "hungry – staying near parent"); return hunger; }
        if (n.fatigue >= TIRED) { AIActivity.Set(actor, "tired – resting nearby"); return new AIIntent { type = AIIntentType.Wander, target = actor.position, priority = 6 }; }

        // Initialize or refresh roam
        if (!initialized || (actor.position - roamTarget).sqrMagnitude < 0.04f)
        {
            roamTarget = actor.position + new Vector3(
                Random.Range(-roamRadius, roamRadius),
                Random.Range(-roamRadius, roamRadius),
                0 );
            initialized = true;
        }

        if (n.boredom >= BORED && n.hunger < HUNGRY && n.fatigue < TIRED)
        {
                AIActivity.Set(actor, "playing");
            // The offset is added to the stored target, so it builds up across calls for as long
            // as the baby keeps playing.
            roamTarget.y += Random.Range(0.1f, 0.3f); // playful hop
            // n refers to actor.needs, so this lowers the actor's own boredom by 10 per unit of
            // dt.
            n.boredom -= dt * 10;                     // playing counts as mental engagement
        }
        else
            AIActivity.Set(actor, "staying close");

        return new AIIntent { type = AIIntentType.Wander, target = roamTarget, priority = 2 };
    }

    private bool TryFollowParent(Actor actor, out AIIntent intent, float priority)
    {
        intent = default;

        if (!actor.blackboard.TryGet<Actor>("parent", out var parent) || parent == null)
            return false;
        float dist = (actor.position - parent.position).sqrMagnitude;
        // Distances are compared squared. Following happens only when the parent is more than 1
        // and less than followRadius units away. With followRadius 5, a parent 3 units away (9)
        // qualifies and one 6 units away (36) does not.
        if (dist > 1f && dist < followRadius * followRadius)
        {
            intent = new AIIntent
            {
                type = AIIntentType.Wander,
                target = parent.position,
                priority = priority
            };
            return true;
        }
        return false;
    }
}
