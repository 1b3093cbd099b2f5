/*
 * Animates a score label: each enable makes it opaque at unit scale, then each unpaused frame it
 * rises, grows and fades until its timer reaches 2 and it deactivates itself.
 */
using UnityEngine;

[System.Serializable]
public class ScorePointText : MonoBehaviour {
	private float timer = 0;
	private Transform cacheTransform;
	private Renderer cacheRenderer;
		
	public virtual void Awake () {
		cacheTransform = transform;
		cacheRenderer = GetComponent<Renderer>();
	}
	
	public virtual void Update () {
		if (Time.timeScale == 0) {
			return;
		}
		if (timer > 0) {
			float deltaTime = Time.deltaTime;
			if (Time.timeScale != 1) {
				// Dividing by timeScale undoes slow or fast motion, so the animation follows real
				// time.
				deltaTime *= 1 / Time.timeScale;
			}
			timer += deltaTime;
			
			Vector3 newPosition = cacheTransform.position;
			newPosition.y = cacheTransform.position.y + deltaTime;
			cacheTransform.position = newPosition;
			
			cacheTransform.localScale = new Vector3(1 + timer * 1.0f, 1 + timer * 1.0f, 1 + timer * 1.0f);
			
			// Alpha reaches 0 as timer reaches 2; timer 1 gives 0.5.
			float amount = 1 - timer * 0.5f;
			Color color = cacheRenderer.material.color;
			color.a = amount;
			cacheRenderer.material.color = color;
		}
		if (timer >= 2) {
			timer = 0;
			gameObject.active = false;	
		} 
	}
	
	public virtual void OnEnable () {
		// A nonzero start is what lets Update animate.
		timer = 0.1f;
		
		float amount = 1.0f;
		Color color = cacheRenderer.material.color;
		color.a = amount;
		cacheRenderer.material.color = color;
		
		cacheTransform.localScale = new Vector3(1, 1, 1);
	}
}
