/*
 * Proposes a flee intent: it picks the other actor with the smallest Distance2DSqr below fleeRange
 * squared, skipping dead actors and any sharing this actor's asset id, and aims fleeDistance away
 * from it in the x-y plane. With no such actor it proposes nothing.
 */
using UnityEngine;

public class SheepBehavior : AIBehavior
{
    public float fleeRange = 3f;
    public float fleeDistance = 2f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // keep away from anything that is not a sheep
        Actor nearest = null;
        // Starting at fleeRange squared means only an actor whose Distance2DSqr is below it can
        // become nearest.
        float nearestSq = fleeRange * fleeRange;

        var all = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < all.Count; i++)
        {
            Actor a = all[i];
            if (a == actor || a.IsDead || a.asset.id == actor.asset.id) continue;

            float dSq = AIUtils.Distance2DSqr(actor.position, a.position);
            if (dSq < nearestSq)
            {
                nearestSq = dSq;
                nearest = a;
            }
        }

        if (nearest == null) return null;

        Vector3 away = actor.position - nearest.position;
        away.z = 0f;
        // Two actors on one spot give no direction, and normalized would then be zero, so +x is
        // used instead.
        if (away.sqrMagnitude < 0.0001f) away = Vector3.right;

        AIActivity.Set(actor, $"keeping away from {nearest.actorName}");

        return new AIIntent
        {
            type = AIIntentType.Flee,
            target = actor.position + away.normalized * fleeDistance,
            priority = 5f
        };
    }
}
