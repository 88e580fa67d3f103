/*
 * Simulates one creature: its stats, needs, age, pregnancy, sleep and AI. Tick runs every frame on
 * time scaled by Calenda.TimeScale. Every THINK_INTERVAL of that time it updates needs, runs the
 * AIController and stores a resolved intent on the blackboard, and it executes the stored intent
 * every frame. AdvanceOneDay handles the sleep countdown, aging, growing up, pregnancy and daily
 * needs damage. The blackboard holds the shared intent, sleep and pregnancy state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Actor {
	// basic info
	public string actorName;

	public ActorAsset asset;
	public Inventory inventory { get; private set;} = new();
	public Vector3 position; //update via ActorManager instead

	public int currentHealth;
	public float currentSpeed;

	public Gender gender;
	public SizeAsset sizy;
	public Species species;

	// ai/needs
	public Needs needs { get; private set; } = new Needs();
	public EmotionState emotion { get; private set; } = new EmotionState();
	public AIBlackboard blackboard = new AIBlackboard();

	// optimization & lifetime
	public float nextAITick;

	/// <summary>
	/// Counts down in scaled seconds; starting at zero makes the first Tick think straight away.
	/// </summary>
	private float thinkTimer = 0f;
	private const float THINK_INTERVAL = 0.05f;

	public Province province;

	public bool sleeping;

	public bool IsDead { get; private set; } = false;
	
	public bool IsBaby { get; private set; } = false;

	/// <summary>
	/// The first adulthood trait found in this order wins, so a species with both adult_age_3 and
	/// adult_age_10 is adult from age 3; with no species or none of these traits the threshold is
	/// 18.
	/// </summary>
	public bool IsAdult {
		get {
			if (species != null) {
				if (species.HasTrait("adult_immediate")) {
					return true;
				} else if (species.HasTrait("adult_age_3")) {
					return Age >= 3f;
				} else if (species.HasTrait("adult_age_10")) {
					return Age >= 10f;
				} else if (species.HasTrait("adult_age_18")) {
					return Age >= 18f;
				} else if (species.HasTrait("adult_age_50")) {
					return Age >= 50f;
				}
			}
			return Age >= 18f; // default fallback
		}
	}
	public float Age { get; private set; } = 0f; // in years
	
	public bool IsPregnant {
		get {
			blackboard.TryGet("isPregnant", out bool pregnant);
			return pregnant;
		}
	}

	public float PregnancyMonths {
		get {
			blackboard.TryGet("pregnancyMonths", out float months);
			return months;
		}
		set {
			blackboard.Set("pregnancyMonths", value);
		}
	}
	/// <summary>
	/// Health as of the end of the previous Tick, so damage applied from anywhere in between is
	/// detected.
	/// </summary>
	private int _lastHealth;

	public event Action<int> OnDamaged; // for damage visuals
	public event Action OnDeath; // for death visuals
	public event Action OnGrownUp; // for size update later

	// children
	public List<Actor> children = new List<Actor>();

	private AIController _aiController;
	
	private const float PregnancyLengthMonths = 2f;
	
	/// <summary>
	/// RebuildAI runs after IsBaby is set because it uses that flag to leave out adult-only
	/// behaviors; baby needs are set after Reset so Reset does not wipe them.
	/// </summary>
	public Actor(ActorAsset asset, Vector3 spawnPosition, Gender gender, bool isBaby = false) {
		this.asset = asset;
		actorName = NameGenerator.Generate(AssetManager.Instance.names.FirstOrDefault(n => n.id == asset.nametemplateid)); // generate a name using the asset's nametemplateid
		position = spawnPosition;
		currentSpeed = asset.stats.GetFloat("speed");
		this.gender = gender;
		IsBaby = isBaby;
		Age = isBaby ? 0f : 18f; // default ages
		currentHealth = asset.stats.GetInt("health");
		_lastHealth = currentHealth;

		needs.Reset();
		
		// BABIES BABIES BABIES BABIES
		if (isBaby) {
			needs.hunger = 20;
			needs.fatigue = 30;
			needs.fear = 10;
		}

		RebuildAI();
		
		// PopulationRadar: priming lol
		SpeciesManager.Instance?.RegisterActor(this);
	}

	/// <summary>
	/// Puts clones into a new list for a new controller, skipping AdultOnly behaviors while IsBaby;
	/// GrowUp calls it again to add them.
	/// </summary>
	private void RebuildAI() {
		var list = asset.defaultBehaviors;
		var filtered = new List<AIBehavior>(list.Count);

		for (int i = 0; i < list.Count; i++) {
			var b = list[i];
			// hard trait gate: block adult-only behaviors while baby
			if (IsBaby && b.AdultOnly)
				continue;

			filtered.Add(b.Clone());
		}

		_aiController = new AIController(this, filtered);
	}

	public void Tick(float deltaTime) {
		if (IsDead) return;
		
		if (sleeping) {
		// Waking on a sleepTimer of 300 also clears a Sleep intent so the next think can pick
		// something else.
		if (blackboard.TryGet("sleepTimer", out float sleepTimer) && sleepTimer >= 300f) {
			sleeping = false;
			blackboard.Set("sleepTimer", 0f);
			if (blackboard.TryGet("intent", out AIIntent currentIntent) && currentIntent.type == AIIntentType.Sleep) {
					blackboard.Set("intent", new AIIntent());
				}
			}
		}
		
		// A TimeScale of zero freezes the think timer and passes zero to the action executor.
		float scaledDelta = deltaTime * Calenda.TimeScale;
		thinkTimer -= scaledDelta;

		if (thinkTimer <= 0f) {
			// thinkTimer is at or below zero here, so the overshoot is kept: thinkTimer 0.01 and a
			// scaled frame of 0.04 give -0.03, and needs and AI advance by 0.08.
			float thinkDelta = THINK_INTERVAL - thinkTimer; // the time since the last think
			thinkTimer = THINK_INTERVAL;
			UpdateNeeds(thinkDelta);
			_aiController.Tick(thinkDelta);
			// resolve intent
			if (!IntentResolver.Resolve(this, out AIIntent intent) || intent.type == AIIntentType.None) {
				// With no resolved intent, or a None intent, the actor wanders at its own position
				// with priority 0.5, so a think always leaves an intent stored.
				intent = new AIIntent {
					type = AIIntentType.Wander,
					target = position,
					priority = 0.5f
				};
			}
			blackboard.Set("intent", intent);
		}
		// execute intent per tick
		if (blackboard.TryGet("intent", out AIIntent currIntent)) {
			// The intent changes only on think frames but runs every frame with that frame's
			// scaled delta.
			AIActionExecutor.Execute(this, currIntent, scaledDelta);
		}
		
		// All health lost since the last Tick, daily needs damage included, is reported as one
		// OnDamaged event with the summed amount.
		if (currentHealth < _lastHealth) {
			int damage = _lastHealth - currentHealth;
			OnDamaged?.Invoke(damage);
		}

		_lastHealth = currentHealth; // oh yeah i forgot about this part lmao

		// Tick returns early once IsDead is set, so unregistering and OnDeath happen once.
		if (currentHealth <= 0 && !IsDead) {
			IsDead = true;
			SpeciesManager.Instance?.UnregisterActor(this);
			OnDeath?.Invoke();
		}
	}

	public void AdvanceOneDay() {
		if (IsDead) return;

		if (sleeping) {
			// A sleeping actor with no sleepDaysRemaining entry returns here, skipping that day's
			// aging, pregnancy and needs effects.
			if (!blackboard.TryGet("sleepDaysRemaining", out int sleepDaysRemaining)) return;
			sleepDaysRemaining--;

			if (sleepDaysRemaining <= 0) {
				WakeUp();
			} else {
				blackboard.Set("sleepDaysRemaining", sleepDaysRemaining);
				AIActivity.Set(this, $"sleeping ({sleepDaysRemaining} days left)");
			}
		}

		// aging
		float yearsPerDay = 1f / (Calenda.Months.Length * Calenda.DaysPerMonth);
		// Adds one day's share of a year, from the calendar's month count and days per month.
		Age += yearsPerDay;
		
		// determine adulthood based on species traits
		float adultAge = 18f; // default fallback
		if (species != null) {
			if (species.GetTrait("adult_immediate") != null) {
				adultAge = 0;
			}
			else if (species.GetTrait("adult_age_3") != null) {
				adultAge = 3;
			}
			else if (species.GetTrait("adult_age_10") != null) {
				adultAge = 10;
			}
			else if (species.GetTrait("adult_age_18") != null) {
				adultAge = 18;
			}
			else if (species.GetTrait("adult_age_50") != null) {
				adultAge = 50;
			}
		}
		
		// adult_immediate sets the threshold to 0, so such a baby grows up on its first day.
		if (IsBaby && Age >= adultAge) {
			GrowUp();
		}

		// pregnancy progression
		if (IsPregnant) {
			PregnancyMonths += 1f / Calenda.DaysPerMonth; // advance 1/15 of a month per day
			
			if (PregnancyMonths >= PregnancyLengthMonths) {
				// give birth
				GiveBirth();
			}
		}

		ApplyDailyNeedsEffects();
	}

	private void GrowUp() {
		IsBaby = false;

		RebuildAI(); // now behaviors exist again

		OnGrownUp?.Invoke();
	}

	private void GiveBirth() {
		// Offspring is based on the mother (this) — same species
		Actor baby = ActorManager.Instance.Spawn(asset.id, position, isBaby: true, parent: this);

		// The baby comes from the mother's asset at her position; it is recorded and given her
		// province only if Spawn returned one.
		if (baby != null) {
			children.Add(baby);
		}
		
		// inherit province
		if (province != null && baby != null) {
		  	baby.province = province;
		  	province.addActor(baby);
		}

		// reset pregnancy
		blackboard.Set("isPregnant", false);
		blackboard.Set("pregnancyMonths", 0);
	}

    public float GetLastAttackTime(Actor target) // AI attack cooldown
    {
	    // One blackboard entry per target, keyed by the target's hash code.
	    var key = $"lastAttack_{target.GetHashCode()}";
        // -999 means never attacked, so a cooldown measured from it has long passed.
        return blackboard.TryGet(key, out float time) ? time : -999f;
    }

    public void SetLastAttackTime(Actor target, float time) {
	    var key = $"lastAttack_{target.GetHashCode()}";
        blackboard.Set(key, time);
    }

	public void AddItem(ItemAsset item, int amount = 1) {
		inventory.Add(item, amount);
	}

	private void WakeUp() {
		sleeping = false;
		blackboard.Set("sleepDaysRemaining", 0);
		if (blackboard.TryGet("intent", out AIIntent intent) && intent.type == AIIntentType.Sleep) {
			blackboard.Set("intent", new AIIntent());
		}
		AIActivity.Set(this, "woke up");
	}

	/// <summary>
	/// Rates are per scaled second and skipped while sleeping. With dt 0.05, fatigue gains 0.005,
	/// boredom and adult lust 0.0025, fear loses 0.01. With hunger 20, fatigue 30 and fear 10,
	/// stress gains 0.035 × 0.05 = 0.00175.
	/// </summary>
	private void UpdateNeeds(float dt) {
		if (IsDead) return;

		if (sleeping) return;

		needs.fatigue += dt * 0.1f;
		needs.boredom += dt * THINK_INTERVAL;
		needs.fear = Mathf.Max(0f, needs.fear - dt * 0.2f);

		// calculate stress accumulation
		float stressAccumulationRate = 
			needs.hunger * 0.0005f +
			needs.fatigue * 0.0005f +
			needs.fear * 0.001f;

		needs.stress += stressAccumulationRate * dt;

		// lust grows for adults
		if (IsAdult) {
			needs.lust += dt * THINK_INTERVAL;
		} else {
			needs.lust = 0f;
		}

		// update emotion
		emotion.UpdateEmotion(needs);
		needs.ClampAll();
	}

	// called at the end of actor's day
	private void ApplyDailyNeedsEffects() {
		// health drain from bad needs
		if (needs.hunger >= 90f) currentHealth -= 2;
		// Up to 4 health is lost per day. The loss shows as OnDamaged, and perhaps death, on the
		// next Tick.
		if (needs.fatigue >= 90f) currentHealth -= 1;
		if (needs.stress >= 95f) currentHealth -= 1;

		// natural decay
		needs.fatigue -= 10f;
		needs.stress -= 5f;
		// Applied after the flat daily recovery of 10 fatigue and 5 stress.
		needs.ClampAll();
	}

	public void TryFoundNation() {
		if (IsAdult && province == null) {
			NationManager.Instance.FoundNation(this, "Someone was too lazy to add Nation naming logic");
		}
	}
}
