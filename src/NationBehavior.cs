/*
 * Drives an adult actor's nation role. An actor without a province tries to found a nation. An
 * actor with a missionary target on its blackboard walks there at priority 7 and establishes a
 * province on arrival.
 */
using UnityEngine;

public class NationBehavior : AIBehavior
{
    public float arriveRange = 0.5f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        if (!actor.IsAdult) return null;

        if (actor.province == null)
        {
            actor.TryFoundNation();
            return null;
        }

        // Province.TryAssignMissionary sends this actor to found a new province
        if (!actor.blackboard.TryGet("missionary_target", out Vector3 target)) return null;

        // Arrival is judged on the x-y plane within arriveRange, 0.5 by default.
        if (AIUtils.Distance2D(actor.position, target) > arriveRange)
        {
            AIActivity.Set(actor, "walking to found a new province");

            return new AIIntent
            {
                type = AIIntentType.Missionary,
                target = target,
                priority = 7f
            };
        }

        NationManager.Instance.EstablishProvince(actor, target);
        // Storing null makes later TryGet<Vector3> calls fail, so the actor stops proposing the
        // trip until a new target is set.
        actor.blackboard.Set("missionary_target", null);
        return null;
    }
}
