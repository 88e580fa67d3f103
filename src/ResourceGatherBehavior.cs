/*
 * Sends the actor to the nearest resource drop within range at priority 3. Once the actor is
 * within pickup range, it takes the drop's item, unregisters the drop and destroys it.
 */
using UnityEngine;

public class ResourceGatherBehavior : AIBehavior
{
    public float detectionRange = 10f;
    public float pickupRange = 0.5f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        ResourceDropView nearest = null;
        // With the strict less-than below, a drop exactly 10 units away is ignored.
        float nearestSq = detectionRange * detectionRange;

        var drops = ResourceDropManager.Instance.GetAllDrops();
        for (int i = 0; i < drops.Count; i++)
        {
            ResourceDropView drop = drops[i];
            if (drop == null) continue;

            float dSq = AIUtils.Distance2DSqr(actor.position, drop.transform.position);
            if (dSq < nearestSq)
            {
                nearestSq = dSq;
                nearest = drop;
            }
        }

        if (nearest == null) return null;

        // Squared comparison: a pickup range of 0.5 becomes 0.25, so a drop 0.4 away (0.16) is
        // taken on this tick.
        if (nearestSq > pickupRange * pickupRange)
        {
            AIActivity.Set(actor, "going to gather resources");

            return new AIIntent
            {
                type = AIIntentType.Gather,
                target = nearest.transform.position,
                priority = 3f
            };
        }

        // take it; CoreBehavior offloads it at the campfire
        actor.AddItem(nearest.GetItem());
        ResourceDropManager.Instance.Unregister(nearest);
        Object.Destroy(nearest.gameObject);
        AIActivity.Set(actor, $"picked up {nearest.GetItem().displayName}");
        return null;
    }
}
