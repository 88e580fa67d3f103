/*
 * Sends an actor to the nearest tree and chops it, returning a CutTree intent only while walking
 * there. Once within chopRange it chops directly and returns null. It claims the tree and advances
 * a per-actor timer kept on the blackboard. On each completed cooldown it damages the tree through
 * TreeManager and adjusts hunger, stress and fatigue.
 */
using UnityEngine;
using System.Linq;

public class ShitFuckTree : AIBehavior
{
    public float detectionRange = 4f;
    public float chopRange = 0.5f;
    public int chopDamage = 5;
    public float chopCooldown = 0.4f;

    private const float TOO_AFRAID = 50f;
    private const float VERY_TIRED = 70f;
    private const float HUNGRY = 55f;
    private const float STRESSED = 60f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        dt *= Calenda.TimeScale;

        Needs n = actor.needs;

        // Freethinkers opt out when afraid or very tired, and any actor assigned a province never
        // chops.
        if (n.fear >= TOO_AFRAID && actor.species.HasTrait("freethinker")) return null;
        if (actor.province != null) return null; // dont leave them exposed while we all sleep
        if (n.fatigue >= VERY_TIRED && actor.species.HasTrait("freethinker")) return null;

        TreeInstance target = TreeManager.Instance.FindNearestTree(actor, detectionRange);
        if (target == null)
        {
            AIActivity.Set(actor, "looking for a tree");
            return null;
        }

        if (AIUtils.Distance2DSqr(actor.position, target.Position) > chopRange * chopRange)
        {
            // Releases the tree's claim if this actor held it but is now out of range.
            if (target.currentChopper == actor) target.currentChopper = null;

            AIActivity.Set(actor, "heading to chop a tree");

            return new AIIntent
            {
                type = AIIntentType.CutTree,
                target = target.Position,
                priority = GetPriority(n)
            };
        }
        else
        {
            target.currentChopper = actor;
            AIActivity.Set(actor, "chopping a tree");

            actor.blackboard.TryGet("lastChopTimer", out float lastChopTimer);

            // Fatigue slows chopping: the rate goes from 1 at fatigue 0 to 0.4 at 100. At fatigue
            // 50 (0.7), a 0.4 cooldown takes about 0.57 of scaled time.
            float fatigueMod = Mathf.Lerp(1f, 0.4f, n.fatigue / Needs.Max);
            lastChopTimer += dt * fatigueMod;

            if (lastChopTimer >= chopCooldown)
            {
                ChopTree(target);
                n.hunger = Mathf.Max(0f, n.hunger - 1.5f);
                n.stress = Mathf.Max(0f, n.stress - 0.5f);
                n.fatigue = Mathf.Min(Needs.Max, n.fatigue + 1f);
                lastChopTimer = 0f;
            }

            // The timer is written back on every call so progress carries over between calls.
            actor.blackboard.Set("lastChopTimer", lastChopTimer);
        }

        return null;
    }

    private float GetPriority(Needs needs)
    {
        // Base 4, plus 3 when hungry and 2 when stressed, giving a range of 4 to 9.
        float priority = 4f;
        if (needs.hunger >= HUNGRY) priority += 3f;
        if (needs.stress >= STRESSED) priority += 2f;
        return priority;
    }

    private void ChopTree(TreeInstance tree)
    {
        if (tree == null) return;

        TreeManager.Instance.DamageTree(tree.CellPosition, chopDamage, tree);
    }
}
