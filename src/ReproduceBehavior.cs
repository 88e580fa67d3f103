/*
 * Lets an adult with a species and lust of at least 50 reproduce. Species with the egg trait lay
 * an egg on the spot. Species with the sex trait seek the nearest eligible partner and walk to it
 * at priority 6. Once within meet range, the mother is marked pregnant, each partner is recorded
 * as the other's mate, and both lusts reset.
 */
using UnityEngine;

public class ReproduceBehavior : AIBehavior
{
    public float detectionRange = 5f;
    public float meetRange = 0.5f;

    private const float LUSTY = 50f;

    public override AIIntent? ProposeIntent(Actor actor, float dt)
    {
        Needs n = actor.needs;
        if (!actor.IsAdult || n.lust < LUSTY || actor.species == null) return null;

        if (actor.species.HasTrait("egg"))
        {
            ActorManager.Instance.SpawnEgg(actor.asset.id, actor.position, actor);
            // Laying resets lust, so the next egg waits for lust to climb back to 50.
            n.lust = 0f;
            AIActivity.Set(actor, "laid an egg");
            return null;
        }

        // Egg layers return before this line, so a species with both traits only lays eggs.
        if (!actor.species.HasTrait("sex") || actor.IsPregnant) return null;

        Actor partner = FindPartner(actor);
        if (partner == null) return null;

        if (AIUtils.Distance2D(actor.position, partner.position) > meetRange)
        {
            AIActivity.Set(actor, $"looking for love with {partner.actorName}");

            return new AIIntent
            {
                type = AIIntentType.Reproduce,
                target = partner.position,
                targetActor = partner,
                priority = 6f
            };
        }

        // A partner's gender always differs from the actor's, so when the actor is not female the
        // partner is taken as the mother.
        Actor mother = actor.gender == Gender.Female ? actor : partner;
        mother.blackboard.Set("isPregnant", true);
        mother.PregnancyMonths = 0f;

        actor.blackboard.Set("mate", partner);
        partner.blackboard.Set("mate", actor);
        n.lust = 0f;
        partner.needs.lust = 0f;

        AIActivity.Set(actor, $"made a baby with {partner.actorName}");
        return null;
    }

    // an adult of the same species and the other gender, within range
    private Actor FindPartner(Actor actor)
    {
        Actor best = null;
        // Starting from the squared range means only actors within detectionRange count. With <=,
        // a later actor at exactly the same distance replaces an earlier one.
        float bestSq = detectionRange * detectionRange;

        var all = ActorManager.Instance.GetAllActors();
        for (int i = 0; i < all.Count; i++)
        {
            Actor a = all[i];
            if (a == actor || a.IsDead || !a.IsAdult || a.species != actor.species || a.gender == actor.gender || a.IsPregnant)
                continue;

            float dSq = AIUtils.Distance2DSqr(actor.position, a.position);
            if (dSq <= bestSq)
            {
                bestSq = dSq;
                best = a;
            }
        }

        return best;
    }
}
