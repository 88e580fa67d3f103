/*
 * Proposes a low-priority wander intent toward a random point up to roamRadius away on x and y. It
 * keeps that point across calls until AIUtils.Distance2DSqr from the actor to it drops below 0.1,
 * then draws a new one.
 */
using UnityEngine;

public class WanderBehavior : AIBehavior
{
    public float roamRadius = 5f;

    private Vector3 roamTarget;
    private bool initialized;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!initialized || AIUtils.Distance2DSqr(actor.position, roamTarget) < 0.1f)
        {
            roamTarget = actor.position + new Vector3(
                Random.Range(-roamRadius, roamRadius),
                Random.Range(-roamRadius, roamRadius),
                0f);
            initialized = true;
        }

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 1f
        };
    }
}
