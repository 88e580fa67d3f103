/*
 * Draws two IMGUI windows over each living actor on every GUI pass while
 * DebugMenu.ShowActorOverlay is on and an ActorManager exists. The first holds the actor's
 * activity, current AI intent, health and speed, and the second, to its right, holds its needs.
 * Each actor's world position is projected through the camera and mirrored into GUI coordinates,
 * and both windows sit just above that point.
 */
using UnityEngine;

public class ActorDebugOverlay : MonoBehaviour {
	public Camera mainCamera;
	// set it to false if you arent trying to debug actors
	public static bool debugMode = true;

	// geometric shit
	public Vector2 windowSize = new Vector2(140, 70);
	public float needsWindowOffsetX = 150f;
	
	private void Awake() {
    if (mainCamera == null) {
        mainCamera = Camera.main;
    }
}

	private void OnGUI() {
		if (!DebugMenu.ShowActorOverlay || ActorManager.Instance == null) return;

		foreach (Actor actor in ActorManager.Instance.GetAllActors()) {
			if (actor == null || actor.IsDead) continue;

			Vector3 wsp = mainCamera.WorldToScreenPoint(actor.position);
			// A negative z means the point is behind the camera, so no windows are drawn for that
			// actor.
			if (wsp.z < 0) continue;

			// Screen points count y from the bottom and GUI rects count it from the top, so y is
			// mirrored. For example, on a 1080-pixel-high screen y = 100 becomes 980.
			wsp.y = Screen.height - wsp.y;

			// debug
			Rect windowRect = new Rect(
				wsp.x - windowSize.x * 0.5f,
				wsp.y - windowSize.y,
				windowSize.x,
				windowSize.y
			);

			GUI.Window(actor.GetHashCode(), windowRect, (int id) => DrawMainWindow(actor), actor.asset.displayName);

			// needs
			Rect needsRect = new Rect(
				wsp.x - windowSize.x * 0.5f + needsWindowOffsetX,
				wsp.y - windowSize.y,
				windowSize.x,
				windowSize.y
			);
			// The actor's hash code is the main window's id, so this one adds 9999 to get a
			// different id for the same actor.
			GUI.Window(actor.GetHashCode() + 9999, needsRect, (int id) => DrawNeedsWindow(actor), "NEEDS");
		}
	}
	
		void DrawMainWindow(Actor actor) {
		var style = new GUIStyle(GUI.skin.label) { fontSize = 11, wordWrap = true };

		GUILayout.Label("ACT: " + AIActivity.Get(actor), style);

		if (actor.blackboard.TryGet("intent", out AIIntent intent)) {
			if (intent.type != AIIntentType.None) {
				GUILayout.Label($"AI: {intent.type}", style);
				if (intent.target != Vector3.zero) {
					GUILayout.Label($"→ {intent.target}", style);
				}
				GUILayout.Label($"P: {intent.priority:F1}", style);
			} else {
				GUILayout.Label($"AI: <idle>", style);
			}
		} else {
			GUILayout.Label($"AI: <idle>", style);
		}

		GUILayout.Label($"HP: {actor.currentHealth}/{actor.asset.stats.GetInt("health")}", style);
		GUILayout.Label($"SPD: {actor.currentSpeed:F1}", style);
	}


	void DrawNeedsWindow(Actor actor) {
		var style = new GUIStyle(GUI.skin.label) { fontSize = 11, wordWrap = true };

		GUILayout.Label($"Fatigue: {actor.needs.fatigue:F1}", style);
		GUILayout.Label($"Hunger: {actor.needs.hunger:F1}", style);
		GUILayout.Label($"Stress: {actor.needs.stress:F1}", style);
		GUILayout.Label($"Boredom: {actor.needs.boredom:F1}", style);
		GUILayout.Label($"Lust: {actor.needs.lust:F1}", style);
	}
}
