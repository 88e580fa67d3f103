/*
 * Makes an actor defend its home area. Each call scans once for the nearest actor of another
 * species and the nearest hurt actor of its own species, then chooses between attacking,
 * retreating and wandering. It attacks only when a foreign actor is in range and the actor itself
 * is hurt, an ally is hurt, or fear and stress outweigh fatigue enough. Otherwise it roams around
 * the spot where it was first updated.
 */
using UnityEngine;

public class DefensiveBehavior : AIBehavior
{
    public float detectionRange = 5f;
    public float attackRange = 1.1f;
    public float roamRadius = 3f;

    private Vector3 roamCenter;
    private Vector3 roamTarget;
    private bool initialized = false;
    private float detectionRangeSqr;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!initialized)
        {
            roamCenter = actor.position;
            PickNewRoamTarget();
            // The squared range is fixed on the first call, so later edits to detectionRange are
            // not seen.
            detectionRangeSqr = detectionRange * detectionRange;
            initialized = true;
        }

        Needs n = actor.needs;
        // Hurt means current health is below the asset's "health" stat. A missing stat reads as 0.
        bool lowHealth = actor.currentHealth < actor.asset.stats.GetInt("health");

        // Find nearest predator + any hurt same-species ally in one pass
        Actor predator = null;
        Actor hurtAlly = null;
        float bestPredatorSq = detectionRangeSqr;
        float bestAllySq = detectionRangeSqr;

        var all = ActorManager.Instance.GetAllActors();
        Vector3 pos = actor.position;

        for (int i = 0; i < all.Count; i++)
        {
            Actor a = all[i];
            if (a == actor || a.IsDead) continue;

            // Distance uses x and y only and ignores z.
            float dx = a.position.x - pos.x;
            float dy = a.position.y - pos.y;
            float dSq = dx * dx + dy * dy;

            if (dSq > detectionRangeSqr) continue;
            if (a.species != actor.species) // predator
            {
                if (dSq < bestPredatorSq) { bestPredatorSq = dSq; predator = a; }
            }
            else if (a.currentHealth < a.asset.stats.GetInt("health")) // hurt ally
            {
                if (dSq < bestAllySq) { bestAllySq = dSq; hurtAlly = a; }
            }
        }

        // panic calculation
        float fearWeight = n.fear * 0.08f;
        float stressWeight = n.stress * 0.05f;
        float panicBonus = fearWeight + stressWeight;

        float fatiguePenalty = n.fatigue * 0.1f;

        // For example, fear 50, stress 40 and fatigue 10 give 4 + 2 − 1 = 5. That exceeds 3 and
        // yields an Attack at priority 10, or 13 if the actor is hurt.
        float effectiveAggression = panicBonus - fatiguePenalty;

        // A very tired actor facing a foreign actor re-rolls its roam point on every call instead
        // of fighting.
        if (n.fatigue > 75f && predator != null)
        {
            PickNewRoamTarget();
            return new AIIntent { type = AIIntentType.Wander, target = roamTarget, priority = 0.2f };
        }
        else if (predator != null)
        {
            if (lowHealth || hurtAlly != null || effectiveAggression > 3f)
            {
                return new AIIntent
                {
                    type = AIIntentType.Attack,
                    target = predator.position,
                    targetActor = predator,
                    priority = 5f + (lowHealth ? 3f : 0f) + effectiveAggression
                };
            }

        }
        // Above 40 boredom the roam point is re-rolled on every call, so the actor keeps changing
        // direction.
        if (n.boredom > 40f) PickNewRoamTarget();

        float roamDx = pos.x - roamTarget.x;
        float roamDy = pos.y - roamTarget.y;
        if (roamDx * roamDx + roamDy * roamDy < 0.25f) PickNewRoamTarget(); // sqrMagnitude < 0.5 * 0.5 = 0.25

        // Wander priority grows with boredom; for example, boredom 30 gives 0.4.
        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 0.1f + n.boredom * 0.01f
        };
    }

    private void PickNewRoamTarget()
    {
        roamTarget = roamCenter + new Vector3(
            Random.Range(-roamRadius, roamRadius),
            Random.Range(-roamRadius, roamRadius),
            0f
        );
    }
}
