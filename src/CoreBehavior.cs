/*
 * Chooses a general-purpose actor's intent by walking its needs from most to least urgent: sleep
 * when exhausted, eat when hungry, relax when stressed, talk when bored, play when very bored, and
 * otherwise wander. The first branch whose condition holds returns, so the priorities from 10 down
 * to 1 follow the check order. Food and social searches are throttled by per-instance timers, and
 * the roam point is shared by the play and wander branches. An exhausted actor already at its
 * province campfire hands its resources to the province inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoreBehavior : AIBehavior
{
    public float roamRadius = 5f;
    public float campfireRange = 1.5f;

    /// <summary>
    /// Earliest Time.time at which the next food or social scan may run. A scan sets its timer
    /// whether or not it finds anything.
    /// </summary>
    private float nextFoodSearchTime;
    private float nextSocialSearchTime;
    private const float SEARCH_INTERVAL = 1.0f;
    private Vector3 roamTarget;
    private bool initialized;

    // need thresholds
    const float HUNGRY = 70f;
    const float TIRED = 80f;
    const float BORED = 50f;
    const float STRESSED = 60f;
    const float SOCIAL = 40f;

    // Cached values to avoid repeated squaring
    private float cachedCampfireRangeSqr;

    private void Awake()
    {
        // This is computed only here, so changing campfireRange after Awake does not affect the
        // offload check.
        cachedCampfireRangeSqr = campfireRange * campfireRange;
    }

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        // Hivemind nodes don't run their own AI
        if (actor.species.HasTrait("hivemind"))
            return null;

        Needs n = actor.needs;
        Vector3 pos = actor.position;

        // sleeping...
        if (n.fatigue >= TIRED)
        {
            Vector3 campfirePos = pos; // default to current position if no campfire
            Province p = actor.province;

            if (p != null && p.campfire != null)
            {
                campfirePos = p.campfire.gameObject.transform.position;

                Vector3 delta = pos - campfirePos;
                // Offloading happens only while within campfireRange and carrying something.
                // Either way, the actor still gets a Sleep intent toward the campfire.
                if (delta.sqrMagnitude <= cachedCampfireRangeSqr &&
                    actor.inventory.Items.Count > 0)
                {
                    OffloadResources(actor, p);
                }
            }

            AIActivity.Set(actor, "exhausted – going to sleep");

            return new AIIntent
            {
                type = AIIntentType.Sleep,
                target = campfirePos,
                priority = 10f
            };
        }

        // hungy
        if (n.hunger >= HUNGRY && Time.time >= nextFoodSearchTime)
        {
            // The timer is set before scanning, so a failed search waits 1.0–1.2 s before
            // retrying. In the meantime a hungry actor falls through to the lower-priority
            // branches.
            nextFoodSearchTime = Time.time + SEARCH_INTERVAL + Random.Range(0f, 0.2f); // small jitter

            Vector3? food = FindNearbyFood(actor, pos);
            if (food != null)
            {
                AIActivity.Set(actor, "hungry – moving to food");

                return new AIIntent
                {
                    type = AIIntentType.Eat,
                    target = food.Value,
                    priority = 9f
                };
            }
        }

        if (n.stress >= STRESSED)
        {
            AIActivity.Set(actor, "stressed – relaxing");

            return new AIIntent
            {
                type = AIIntentType.Relax,
                target = pos,
                priority = 8f
            };
        }

        // social: seek company nearby
        if (n.boredom >= SOCIAL && Time.time >= nextSocialSearchTime)
        {
            nextSocialSearchTime = Time.time + SEARCH_INTERVAL + Random.Range(0f, 0.2f);

            // Only living actors strictly within 4 units count. The Talk intent carries
            // targetActor but leaves its target position unset.
            Actor nearbyActor = FindNearbyActor(actor, pos, 4f);
            if (nearbyActor != null)
            {
                AIActivity.Set(actor, "seeking social interaction");

                return new AIIntent
                {
                    type = AIIntentType.Talk,
                    targetActor = nearbyActor,
                    priority = 7f
                };
            }
        }

        // just bored and none of the more important needs are being met
        if (n.boredom >= BORED &&
            n.hunger < HUNGRY && n.fatigue < TIRED)
        {
            // The fatigue test always holds here because exhaustion returned earlier. So only
            // hunger at 70 or above, left over from a throttled or failed food scan, can block
            // play.
            AIActivity.Set(actor, "playing/exercising");

            // The roam point is re-picked on first use or once the actor is within about 0.32
            // units (0.1 squared).
            if (!initialized || (pos - roamTarget).sqrMagnitude < 0.1f) PickNewRoamTarget(pos);

            return new AIIntent
            {
                type = AIIntentType.Play,
                target = roamTarget,
                priority = 5f
            };
        }

        // default 
        if (!initialized || (pos - roamTarget).sqrMagnitude < 0.1f) PickNewRoamTarget(pos);
        AIActivity.Set(actor, "wandering idly");

        return new AIIntent
        {
            type = AIIntentType.Wander,
            target = roamTarget,
            priority = 1f
        };
    }

    private void PickNewRoamTarget(Vector3 currentPos)
    {
        // Offsets are taken from the current position, so each new point is within roamRadius on
        // each axis of where the actor stands now.
        float offsetX = Random.Range(-roamRadius, roamRadius);
        float offsetY = Random.Range(-roamRadius, roamRadius);
        roamTarget = currentPos + new Vector3(offsetX, offsetY, 0f);
        initialized = true;
    }

    private Vector3? FindNearbyFood(Actor actor, Vector3 origin)
    {
        var drops = ResourceDropManager.Instance.GetAllDrops();  
        // The search radius is fixed at 5 units (25 squared). The threshold shrinks to each closer
        // drop, leaving the nearest drop strictly inside. A drop's contents are not checked.
        float nearestSq = 5 * 5;

        Vector3? best = null;

        for (int i = 0, count = drops.Count; i < count; i++)
        {
            ResourceDropView drop = drops[i];
            if (drop == null) continue;

            float dSq = (origin - drop.transform.position).sqrMagnitude;
            if (dSq < nearestSq)
            {
                nearestSq = dSq;
                best = drop.transform.position;
            }
        }

        return best;
    }

    private Actor FindNearbyActor(Actor actor, Vector3 origin, float radius)
    {
        var actors = ActorManager.Instance.GetAllActors();
        float rSq = radius * radius;

        Actor best = null;

        for (int i = 0, n = actors.Count; i < n; i++)
        {
            var other = actors[i];
            if (other == actor || other.IsDead) continue;

            float dSq = (origin - other.position).sqrMagnitude;
            // rSq shrinks as closer actors are found. For example, radius 4 starts at 16; an actor
            // 3 away lowers it to 9, so only actors nearer than 3 can replace it.
            if (dSq < rSq)
            {
                rSq = dSq;
                best = other;
            }
        }

        return best;
    }

    private void OffloadResources(Actor actor, Province province)
    {
        if (province.inventory == null) return;

        Inventory pInv = province.inventory;
        Inventory aInv = actor.inventory;
        // GetAllItems returns a new list, so removing entries from the actor's inventory inside
        // the loop does not disturb the iteration.
        var items = aInv.GetAllItems();  
        for (int ii = 0, count = items.Count; ii < count; ii++)
        {
            var entry = items[ii];
            // Only Resource items move, and each moves as a whole stack. Other item types stay
            // with the actor.
            if (entry.asset.type == ItemType.Resource)
            {
                pInv.Add(entry.asset, entry.amount);
                aInv.Remove(entry.asset, entry.amount);
            }
        }

        AIActivity.Set(actor, "offloaded resources at campfire");
    }
}
