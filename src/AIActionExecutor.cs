/*
 * Carries out one actor's chosen intent for a single frame. Sleepers only count time asleep and
 * recover fatigue. An attacker already within its attack range strikes. Every other intent walks
 * the actor toward its target, which is the target actor's current position when one is set. Talk
 * and Play take effect while walking; Sleep, Eat and Relax only once the actor stands on the
 * target.
 */
using System.Linq;
using UnityEngine;

public static class AIActionExecutor
{
    private const float SLEEP_RECOVERY = 20f; // fatigue per second asleep
    /// <summary>
    /// Stored on the blackboard as an int when sleep starts.
    /// </summary>
    private const int SLEEP_DAYS = 2;
    private const float RELAX_RATE = 10f;
    private const float FUN_RATE = 10f;
    private const float FOOD_VALUE = 30f;
    private const float EAT_RANGE = 0.5f;
    private const float ATTACK_COOLDOWN = 1f;

    public static void Execute(Actor actor, AIIntent intent, float dt)
    {
        Needs n = actor.needs;

        // sleepers stay put until Actor.Tick or AdvanceOneDay wakes them
        if (actor.sleeping)
        {
            // On the first frame asleep no float timer is found, so the count starts from 0.
            actor.blackboard.TryGet("sleepTimer", out float sleepTimer);
            actor.blackboard.Set("sleepTimer", sleepTimer + dt);
            // Example: dt 0.5 removes 10 fatigue, stopping at Needs.Min.
            n.fatigue = Mathf.Max(Needs.Min, n.fatigue - dt * SLEEP_RECOVERY);
            return;
        }

        if (intent.type == AIIntentType.None) return;

        Actor other = intent.targetActor;
        Vector3 target = other != null ? other.position : intent.target;

        // Out of attack range, an attack intent falls through and walks toward its target.
        if (intent.type == AIIntentType.Attack && other != null &&
            AIUtils.Distance2D(actor.position, target) <= actor.asset.stats.GetFloat("attack_range"))
        {
            Attack(actor, other);
            return;
        }

        // Every intent except None moves the actor, including intents with no arrival effect
        // below.
        bool arrived = MoveTowards(actor, target, dt);

        switch (intent.type)
        {
            case AIIntentType.Talk:
            case AIIntentType.Play:
                // chatting on the way and running around both count
                n.boredom = Mathf.Max(Needs.Min, n.boredom - dt * FUN_RATE);
                break;
            case AIIntentType.Sleep when arrived:
                actor.sleeping = true;
                actor.blackboard.Set("sleepTimer", 0f);
                actor.blackboard.Set("sleepDaysRemaining", SLEEP_DAYS);
                AIActivity.Set(actor, "sleeping");
                break;
            case AIIntentType.Eat when arrived:
                Eat(actor);
                break;
            case AIIntentType.Relax when arrived:
                n.stress = Mathf.Max(Needs.Min, n.stress - dt * RELAX_RATE);
                break;
        }
    }

    // moves at the actor's speed; true once it stands exactly on the target
    private static bool MoveTowards(Actor actor, Vector3 target, float dt)
    {
        Vector3 delta = target - actor.position;
        float distance = delta.magnitude;
        float step = actor.currentSpeed * dt;

        // Snapping once the remaining distance fits in this step prevents overshoot, and avoids
        // dividing by zero when already on target. Distance here includes z. Example: speed 2 and
        // dt 0.5 give step 1, so a target 0.8 away snaps and returns true, while one 3 away moves
        // 1 unit along delta.
        if (distance <= step)
        {
            actor.position = target;
            return true;
        }

        actor.position += delta / distance * step;
        return false;
    }

    private static void Eat(Actor actor)
    {
        // Squared distance gives the same order as true distance without square roots. Only the
        // nearest drop is then checked against EAT_RANGE.
        ResourceDropView food = ResourceDropManager.Instance.GetAllDrops()
            .Where(d => d != null)
            .OrderBy(d => AIUtils.Distance2DSqr(d.transform.position, actor.position))
            .FirstOrDefault();
        if (food == null || AIUtils.Distance2D(food.transform.position, actor.position) > EAT_RANGE) return;

        ResourceDropManager.Instance.Unregister(food);
        Object.Destroy(food.gameObject);
        actor.needs.hunger = Mathf.Max(Needs.Min, actor.needs.hunger - FOOD_VALUE);
        AIActivity.Set(actor, "eating");
    }

    private static void Attack(Actor actor, Actor target)
    {
        // The cooldown is kept per target, so an actor can hit different targets without waiting.
        if (target.IsDead || Time.time - actor.GetLastAttackTime(target) < ATTACK_COOLDOWN) return;

        actor.SetLastAttackTime(target, Time.time);
        target.currentHealth -= actor.asset.stats.GetInt("attack_damage");
        AIActivity.Set(actor, $"attacking {target.actorName}");
    }
}
