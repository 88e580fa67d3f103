/*
 * Keeps an actor beside the mate stored on its blackboard. It attacks the nearest foreign actor
 * close to the mate, walks back when it strays beyond guardRadius, and steps out when it crowds
 * the mate. Otherwise it patrols a circle around the mate. Checks run in that order and the first
 * that applies returns; with no living mate it proposes nothing.
 */
using UnityEngine;
using System.Linq;

public class GuardMate : AIBehavior
{
    public float guardRadius = 3.0f;
    public float innerComfortRadius = 1.2f;
    public float threatDetectionRadius = 4.5f;
    public float circleSpeed = 0.6f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!actor.blackboard.TryGet<Actor>("mate", out var mate) || mate == null || mate.IsDead)
            return null;

        float distToMate = AIUtils.Distance2D(actor.position, mate.position);

        // Check for nearby threats and intercept immediately
        var threat = FindThreat(actor, mate);
        // Intercepting a threat outranks every distance check, so a guard will leave its post to
        // attack.
        if (threat != null)
        {
            AIActivity.Set(actor, $"guarding {mate.actorName} from {threat.actorName}");
            return new AIIntent
            {
                type = AIIntentType.Attack,
                target = threat.position,
                targetActor = threat,
                priority = 9f
            };
        }

        if (distToMate > guardRadius)
        {
            AIActivity.Set(actor, $"returning to guard {mate.actorName}");

            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = mate.position,
                priority = 6f
            };
        }

        if (distToMate < innerComfortRadius)
        {
            // The target is innerComfortRadius from the mate on the guard's side. If both stand on
            // the same spot, the direction normalizes to zero and the target is the mate itself.
            Vector3 away = (actor.position - mate.position).normalized * innerComfortRadius;
            Vector3 target = mate.position + away;

            AIActivity.Set(actor, "giving mate some space");

            return new AIIntent
            {
                type = AIIntentType.Wander,
                target = target,
                priority = 4f
            };
        }
        Vector3 circlePos = GetCirclePosition(actor, mate);
        AIActivity.Set(actor, $"standing guard near {mate.actorName}");

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = circlePos,
            priority = 2f
        };
    }

    private Actor FindThreat(Actor guard, Actor mate)
    {
        // Range is measured from the mate, not the guard. It shrinks to each closer candidate, so
        // the nearest one wins.
        float nearestThreat = threatDetectionRadius * threatDetectionRadius;
        Actor threat = null;

        var all = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < all.Count; i++)
        {
            var a = all[i];
            if (a == guard || a == mate || a.IsDead) continue;
            // Actors sharing the guard's asset id are never treated as threats.
            if (a.asset.id == guard.asset.id) continue;

            float d = AIUtils.Distance2DSqr(a.position, mate.position);
            if (d <= nearestThreat)
            {
                nearestThreat = d;
                threat = a;
            }
        }
        return threat;
    }

    private Vector3 GetCirclePosition(Actor guard, Actor mate)
    {
        // The angle advances circleSpeed radians per second. The hash-based phase offsets each
        // guard object so that guards are spread around the circle.
        float angle = Time.time * circleSpeed + guard.GetHashCode() * 0.01f;
        Vector3 offset = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * guardRadius;
        return mate.position + offset;
    }
}
