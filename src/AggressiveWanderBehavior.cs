/*
 * Drives an actor that attacks the nearest other actor it can find and otherwise roams around the
 * spot where it was first updated. Each ProposeIntent call scans for a target through
 * FindNearestEnemy first. Only when nothing is within detectionRange does it fall back to a Wander
 * intent toward a stored roam point, picking a new point on arrival.
 */
using UnityEngine;
using System.Linq;

public class AggressiveWanderBehavior : AIBehavior
{
    public float detectionRange = 5f;
    public float attackRange = 1.1f;
    public float roamRadius = 4f;

    private Vector3 roamCenter;
    private Vector3 roamTarget;
    private bool initialized = false;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // The roam center is set to the actor's position on the first call and is never moved
        // after that.
        if (!initialized)
        {
            roamCenter = actor.position;
            PickNewRoamTarget();
            initialized = true;
        }

        // Find nearest other actor in range
        Actor target = FindNearestEnemy(actor);

        if (target != null)
        {
            return new AIIntent
            {
                type = AIIntentType.Attack,
                target = target.position,
                targetActor = target,
                priority = 1.0f
            };
        }

        // No enemy found - wander aggressively
        if (Vector3.Distance(actor.position, roamTarget) < 0.5f)
        {
            PickNewRoamTarget();
        }

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 0.1f
        };
    }

    private void PickNewRoamTarget()
    {
        // The point lies in a square of side 2 × roamRadius around roamCenter and keeps its z.
        // With roamRadius 4, x and y each fall between the center −4 and +4.
        roamTarget = roamCenter + new Vector3(
            Random.Range(-roamRadius, roamRadius),
            Random.Range(-roamRadius, roamRadius),
            0f
        );
    }

    private Actor FindNearestEnemy(Actor self)
    {
        var allActors = ActorManager.Instance.GetAllActors();

        // Sorting by distance first means FirstOrDefault returns the closest actor if it is within
        // detectionRange, and null otherwise. Species, health and death are not checked.
        return allActors
            .Where(a => a != self)
            .OrderBy(a => Vector3.Distance(a.position, self.position))
            .FirstOrDefault(a => Vector3.Distance(a.position, self.position) <= detectionRange);
    }
}
