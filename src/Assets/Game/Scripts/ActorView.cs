/*
 * Draws an Actor as a tinted sprite and turns its state into motion. ActorMaterials shares one
 * material per asset, so views tint through a MaterialPropertyBlock. Init must run first: it adds
 * the renderer, collider and tooltip and subscribes to damage and death. UpdateView places the
 * sprite at the actor position plus bounce and recoil offset, then tints it, flips it and drives
 * the sleep animation. Unity's Update handles hover and clicks. Coroutines for flip, sleep, recoil
 * and death share recoilOffset and the x-scale sign, which records facing, with UpdateView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class ActorMaterials {
	private static readonly Dictionary<ActorAsset, Material> materials = new();

	/// <summary>
	/// Created on the first request for an asset and reused afterwards; an asset without a sprite
	/// gets a material with no texture.
	/// </summary>
	public static Material GetMaterial(ActorAsset asset) {
		if (!materials.TryGetValue(asset, out var mat)) {
			mat = new Material(Shader.Find("Sprites/Default"));
			if (asset.sprite != null) {
					mat.mainTexture = asset.sprite.texture;
				}
			materials[asset] = mat;
		}
		
		return mat;
	}
}


public class ActorView : MonoBehaviour {
	// isometric bouncy hop
	// kind of buggy, but okay.
	private float bounceSpeed = 20f;
	private float bounceAmount = 0.08f;

	public Actor actor;
	private SpriteRenderer renderer;
	private bool dying = false;

	// animation flags
	private bool facingRight = false;
	private Coroutine flipRoutine;

	// haha, finally, tooltip iimp
	private SpecialTooltipTarget tooltipData;
	private bool isHovering = false;
	private MaterialPropertyBlock mpb;
	private static readonly int ColorProp = Shader.PropertyToID("_Color"); // please do not touch
	private Vector3 lastActorPos;

	private Coroutine sleepRoutine; // sleep routine
	private Coroutine recoilRoutine; // damage routine

    // damage recoil animation
    private float recoilDistance = 0.12f;
    private float recoilDuration = 0.12f;
    private Vector3 recoilOffset;

    // interrupt when sleep ends
    private bool sleepInterrupted = false;



	/// <summary>
	/// The collider is sized from the sprite bounds, so the asset needs a sprite; the third tooltip
	/// value is HP, which UpdateView rewrites by index.
	/// </summary>
	public void Init(Actor actor) {
		this.actor = actor;

		renderer = gameObject.AddComponent<SpriteRenderer>();
		renderer.sprite = actor.asset.sprite;
		renderer.material = ActorMaterials.GetMaterial(actor.asset);

		Vector3 actorPos = actor.position;

		transform.position = actorPos;
		lastActorPos = actorPos; // for directioon

		var col = gameObject.AddComponent<BoxCollider2D>();
		col.size = renderer.sprite.bounds.size;

		mpb = new MaterialPropertyBlock();
		ResetHighlight();

		// size, respecting the rise or fall through puberty, that's innate
		float sizeMultiplier = actor.IsBaby ? actor.sizy.babySize : actor.sizy.adultSize;
		// x starts positive; HandleFlip later sets its sign for facing.
		transform.localScale = new Vector3(sizeMultiplier, sizeMultiplier, 1f);

		// tarnishing my initial plan on not using ANYTHING else coded by somebody else
		tooltipData = gameObject.AddComponent<SpecialTooltipTarget>();
		tooltipData.title = actor.actorName;
		tooltipData.fieldNames = new List<string> {
			"Name",
			"Gender",
			"HP"
		};
		tooltipData.fieldValues = new List<string> {
			actor.actorName,
			actor.gender.ToString(),
			$"{actor.currentHealth}/{actor.asset.stats.GetInt("health")}"
		};

		actor.OnDamaged += HandleDamaged;
		actor.OnDeath += HandleDeath;
	}

	public void UpdateView() {
		if (dying) return;

		Vector3 actorPos = actor.position;
		
		// Bounce swings ±0.08 around the actor's y; recoilOffset is zero except during a damage
		// recoil.
		float bounce = Mathf.Sin(Time.time * bounceSpeed) * bounceAmount; // the hopping
		transform.position = new Vector3(actorPos.x + recoilOffset.x, actorPos.y + bounce + recoilOffset.y, -398.9336f); // jumpy
		
		// mpb
		renderer.GetPropertyBlock(mpb);
		// Reapplied every frame, so the species colour replaces the white from ResetHighlight as
		// soon as hover ends.
		mpb.SetColor(ColorProp, isHovering ? Color.yellow : GetSpeciesColor()); // handled
		renderer.SetPropertyBlock(mpb);

		// Facing is decided by horizontal movement since the previous UpdateView.
		float deltaX = actorPos.x - lastActorPos.x;
		HandleFlip(deltaX);

		// size x3, respecting the rise or fall through puberty, that's innate
		float sizeMultiplier = actor.IsBaby ? actor.sizy.babySize : actor.sizy.adultSize;
		// Only y follows the current size; x keeps the sign and magnitude the last flip set.
		transform.localScale = new Vector3(transform.localScale.x, sizeMultiplier, 1f); // dunno

		lastActorPos = actorPos;
		
		UpdateSleepAnimation();

		if (tooltipData != null) {
			// Index 2 is the HP entry built in Init.
			tooltipData.fieldValues[2] = $"{actor.currentHealth}/{actor.asset.stats.GetInt("health")}"; // i keep forgetting this exists
		}
	}

	// flipy
	private void HandleFlip(float movementX) {
		// Moves below this size leave facing unchanged, so jitter doesn't flip the sprite.
		const float deadzone = 0.001f;

		if (Mathf.Abs(movementX) < deadzone)
			return;

		bool shouldFaceRight = movementX > 0f;

		if (facingRight != shouldFaceRight) {
			facingRight = shouldFaceRight;
			AnimateFlip(facingRight ? 1 : -1); // not actually neat at all lmao
		}
	}

	private void AnimateFlip(int direction)
	{
		// Stops any running flip so two coroutines never write the scale together.
		if (flipRoutine != null)
			StopCoroutine(flipRoutine);

		flipRoutine = StartCoroutine(FlipAnimation(direction));
	}

	/// <summary>
	/// Eases into a squashed pose for 0.15 s, then into the final scale for 0.15 s. Facing right
	/// gives a negative x: size 1 and dir 1 give end (-1, 1, 1) and squash (-1.1, 0.9, 1).
	/// </summary>
	private IEnumerator FlipAnimation(int dir)
	{
		float duration = 0.15f;
		float t = 0f;

		// size
		float visualScaleMultiplier = actor.IsBaby ? actor.sizy.babySize : actor.sizy.adultSize;

		Vector3 start = transform.localScale;
		Vector3 end = new Vector3(visualScaleMultiplier * dir * -1, visualScaleMultiplier, 1f);

		// target, slightly squashed to be a little more neat
		Vector3 squash = new Vector3(end.x * 1.1f, end.y * 0.9f, 1f);

		// first to squash part
		while (t < duration)
		{
			transform.localScale = Vector3.Lerp(start, squash, t / duration);
			t += Time.deltaTime;
			yield return null;
		}

		// unsquashed
		t = 0f;
		while (t < duration)
		{
			transform.localScale = Vector3.Lerp(squash, end, t / duration);
			t += Time.deltaTime;
			yield return null;
		}

		transform.localScale = end;
	}

	#region sleep
	/// <summary>
	/// Starts the sleep coroutine once per sleep; the coroutine clears sleepRoutine when it ends so
	/// a later sleep can start again. Any awake frame sets sleepInterrupted, which ends the
	/// bobbing.
	/// </summary>
	public void UpdateSleepAnimation() {
		if (actor == null || renderer == null) return;

		if (actor.sleeping) {
			if (sleepRoutine == null) {
				sleepInterrupted = false;
				sleepRoutine = StartCoroutine(SleepAnimation());
				
			}
		}
		else {
			sleepInterrupted = true; // if the actor is interrupted, then the sleep animation also changes to waking animation
		}
	}

	private IEnumerator SleepAnimation() {
		float visualScaleMultiplier = actor.IsBaby ? actor.sizy.babySize : actor.sizy.adultSize;
		// Keeps the current facing sign but restores the true size, so waking returns to a proper
		// scale.
		Vector3 originalScale = new Vector3(Mathf.Sign(transform.localScale.x) * visualScaleMultiplier, visualScaleMultiplier, 1f);
		Quaternion originalRot = Quaternion.identity;

		Quaternion targetRot = Quaternion.Euler(0f, 0f, 90f);
		Vector3 targetScale = new Vector3(originalScale.x * 1.05f, originalScale.y * 0.9f, 1f);

		// Tips 90 degrees and squashes over half a second while following the actor.
		float animDuration = 0.5f;
		float t = 0f;
		while (t < animDuration) {
			float lerpT = t / animDuration;
			transform.rotation = Quaternion.Slerp(originalRot, targetRot, lerpT);
			transform.localScale = Vector3.Lerp(originalScale, targetScale, lerpT);
			transform.position = new Vector3(actor.position.x, actor.position.y, transform.position.z);
			t += Time.deltaTime;
			yield return null;
		}

		transform.rotation = targetRot;
		transform.localScale = targetScale;

		// sleep bobbing
		while (actor.sleeping && !sleepInterrupted) {
			// Bobs 0.02 up and down until the actor wakes.
			float bobOffset = Mathf.Sin(Time.time * 2f) * 0.02f;
			transform.position = new Vector3(actor.position.x, actor.position.y + bobOffset, transform.position.z);
			yield return null;
		}

		// wake up animation (reversed)
		t = 0f;
		// Reverses from wherever the sleep pose ended.
		Vector3 wakeStartScale = transform.localScale;
		Quaternion wakeStartRot = transform.rotation;
		Vector3 wakeStartPos = transform.position;

		while (t < animDuration) {
			float lerpT = t / animDuration;
			transform.rotation = Quaternion.Slerp(wakeStartRot, originalRot, lerpT);
			transform.localScale = Vector3.Lerp(wakeStartScale, originalScale, lerpT);
			transform.position = Vector3.Lerp(wakeStartPos, new Vector3(actor.position.x, actor.position.y, transform.position.z), lerpT);
			t += Time.deltaTime;
			yield return null;
		}

		// fully back to normal
		transform.rotation = originalRot;
		transform.localScale = originalScale;
		transform.position = new Vector3(actor.position.x, actor.position.y, transform.position.z);

		sleepRoutine = null;
	}
	#endregion
	#region death and damage
	private void HandleDeath() {
		// dying stops UpdateView and new recoils from moving the sprite during the death
		// animation.
		dying = true;
		StartCoroutine(DeathAnimation());
	}

	private IEnumerator DeathAnimation(){
		float time = 0f;
		float duration = 2f;

		// Stays on its side, fades to black over 2 seconds, then removes the actor from
		// ActorManager and destroys this view.
		transform.rotation = Quaternion.Euler(0, 0, 90); // should remain here

		var start = renderer.color;
		var end = Color.black;

		while (time < duration) {
			float t = time / duration;
			renderer.color = Color.Lerp(start, end, t);
			time += Time.deltaTime;
			yield return null;
		}
		renderer.color = end;
		ActorManager.Instance.RemoveActor(actor);
		Destroy(gameObject);
	}

	private void HandleDamaged(int amount) {
		if (dying) return;

		// forward is opposite facing
		Vector2 dir = facingRight ? Vector2.left : Vector2.right;

		// Only one recoil writes recoilOffset at a time.
		if (recoilRoutine != null)
			StopCoroutine(recoilRoutine);

		recoilRoutine = StartCoroutine(DamageRecoil(dir));
	}

	private IEnumerator DamageRecoil(Vector2 dir) {
		float t = 0f;

		Vector3 start = Vector3.zero;
		// Pushes 0.12 units away from the facing side over 0.12 s, then back over another 0.12 s.
		// y squashes to 85% of base size and x grows 10% with its sign kept.
		Vector3 target = (Vector3)dir * recoilDistance;

		float baseScale = actor.IsBaby ? actor.sizy.babySize : actor.sizy.adultSize;

		// squash recoil
		Vector3 squash = new Vector3(transform.localScale.x * 1.1f, baseScale * 0.85f, 1f);

		// push back
		while (t < recoilDuration) {
			float lerpT = t / recoilDuration;
			recoilOffset = Vector3.Lerp(start, target, lerpT);
			// Lerping from the current scale each frame eases into the squash.
			transform.localScale = Vector3.Lerp(transform.localScale, squash, lerpT);

			t += Time.deltaTime;
			yield return null;
		}

		// return back
		t = 0f;
		while (t < recoilDuration) {
			float lerpT = t / recoilDuration;
			recoilOffset = Vector3.Lerp(target, Vector3.zero, lerpT);
			transform.localScale = Vector3.Lerp(squash, new Vector3(transform.localScale.x, baseScale, 1f), lerpT);

			t += Time.deltaTime;
			yield return null;
		}

		// reset
		recoilOffset = Vector3.zero;
	}
	#endregion
	#region hover
	private void Update()
	{
		HandleHover();
	}

	private void HandleHover() {
		Vector3 screenPos = Input.mousePosition;
		// The camera-to-sprite depth makes ScreenToWorldPoint land on the sprite's plane; the hit
		// test below uses renderer bounds, not the collider.
		screenPos.z = Mathf.Abs(Camera.main.transform.position.z - renderer.bounds.center.z);

		Vector3 mouseWorld = Camera.main.ScreenToWorldPoint(screenPos);

		// check if the mouse is over the sprite bounds
		bool isTarget = renderer.bounds.Contains(mouseWorld);

		// Highlight and tooltip change only on entering or leaving.
		if (isTarget && !isHovering) {
			isHovering = true;
			Highlight();
			ShowTooltip();
		}
		else if (!isTarget && isHovering) {
			isHovering = false;
			ResetHighlight();
			HideTooltip();
		}

		if (isTarget && Input.GetMouseButtonDown(0)) {
			OpenActorWindow();
		}
	}

	private void ShowTooltip() {
		if (tooltipData != null) {
			string body = "";
			// Pairs names with values up to the shorter list; the trailing newline is trimmed.
			for (int i = 0; i < Mathf.Min(tooltipData.fieldNames.Count, tooltipData.fieldValues.Count); i++) {
				body += $"{tooltipData.fieldNames[i]}: {tooltipData.fieldValues[i]}\n";
			}
			Tooltips.Instance.ShowTooltip(tooltipData.title, body.TrimEnd(), true, gameObject);
		}
    }
	
    private void HideTooltip() {
        Tooltips.Instance.HideTooltip(gameObject);
    }

    private void Highlight() {
        renderer.GetPropertyBlock(mpb);
        mpb.SetColor(ColorProp, Color.yellow);
        renderer.SetPropertyBlock(mpb);
    }

    private void ResetHighlight() {
	    renderer.GetPropertyBlock(mpb);
	    mpb.SetColor(ColorProp, Color.white);
	    renderer.SetPropertyBlock(mpb);
	}
	
	private void OpenActorWindow() {
		// Inactive windows are found too and activated before SetActor.
		var win = FindObjectOfType<ActorWindow>(true);
        if (win == null) return;
        
        // make it visible temporarily to wake it up
        if (!win.gameObject.activeSelf) win.gameObject.SetActive(true);

        win.SetActor(actor);
        Windows.Instance.Show("actor");
    }
    #endregion
	
	#region bruh
	private Color GetSpeciesColor() {
		if (actor?.species == null) return Color.white;

		// The first colour trait in the species trait order wins; iridescent cycles each channel
		// between 0 and 1 at its own rate.
		foreach (var trait in actor.species.traits) {
			switch (trait.id) {
				case "color_red": return Color.red;
				case "color_blue": return Color.blue;
				case "color_green": return Color.green;
				case "color_black": return Color.black;
				case "color_white": return Color.white;
				case "color_iridescent":
					return new Color(
						Mathf.PingPong(Time.time * 0.8f, 1f),
						Mathf.PingPong(Time.time * 1.1f, 1f),
						Mathf.PingPong(Time.time * 1.4f, 1f)
					);
				case "color_none":
					return Color.white;
			}
		}

		return Color.white; // default
	}
	#endregion
}
