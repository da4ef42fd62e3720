/*
 * Builds a short-lived burning trail that follows the player while the mouse button or a single
 * touch is held, but only once the fire touch has been bought. Update samples the player's
 * position and appends a collider point each time it has moved at least 0.5 units. The first point
 * of a stroke starts the EraseCollider coroutine, which later trims the oldest points so the trail
 * shrinks from its tail. verticeIndex, colliderVerts and previousPosition are the state that
 * Update, EraseCollider and the two reset methods share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireTouch : MonoBehaviour {
	
	/// <summary>
	/// Zero means the next movement starts a new stroke; EraseCollider and ResetInstance set it
	/// back to zero.
	/// </summary>
	private int	verticeIndex;
	private Transform currentFlame;
	private float flameInstanceBoundX;
	private float flameInstanceBoundY;
	private Vector3 previousPosition;
	private LineRenderer lineRenderer;
	private EdgeCollider2D edgeCollider;
	/// <summary>
	/// Points of the edge collider, oldest first, which is why EraseCollider removes from index 0.
	/// </summary>
	private List<Vector2> colliderVerts;
	private int	activeFireInstanceIndex;
	[HideInInspector]
	public bool creatingFire = false;
	private bool fireTouchBought = false;
	private Transform playerTransform;
	private Transform visual;
	
	/// <summary>
	/// Child objects are found by name, and the visual's first child is treated as the particle
	/// object; Player.Instance must already exist at this point.
	/// </summary>
	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
		
		edgeCollider = transform.Find("FireTouchCollider").GetComponent<EdgeCollider2D> ();
		visual = transform.Find("FireTouchVisual");
		colliderVerts = new List<Vector2>();
		playerTransform = Player.Instance.transform;
		fireTouchBought = GlobalVariables.fireTouchBought;
		creatingFire = true;
	}

	void Start () {
	}
	
	void Update () {
		if (Player.playingActive && creatingFire) {
			if(Input.GetMouseButtonDown(0)) {
				
			}
			else if (Input.GetMouseButton(0) && Input.touchCount <= 1 && GlobalVariables.fireTouchBought) {
				
				// A new point is added only when the player has moved at least 0.5 units on x or y
				// since the last point, so points are never closer than that on both axes.
				if (Mathf.Abs(previousPosition.x - playerTransform.position.x) >= 0.5f || Mathf.Abs(previousPosition.y - playerTransform.position.y) >= 0.5f) {
					if(verticeIndex == 0) {

						if (!edgeCollider.enabled)
						{
							edgeCollider.enabled = true;
						}

						previousPosition = playerTransform.position;
						visual.position = previousPosition;
						CancelInvoke("DisableParticle");
						if (!visual.GetChild(0).gameObject.activeSelf) visual.GetChild(0).gameObject.SetActive(true);

						if(verticeIndex == 0) {
							// EdgeCollider2D needs at least two points, so a new stroke is seeded
							// with the position and a copy offset by (0.5, 0.5).
							colliderVerts.Add(playerTransform.position);
							colliderVerts.Add(playerTransform.position + Vector3.one*0.5f);
						}
						edgeCollider.points = colliderVerts.ToArray();
						
						verticeIndex++;
						// Only the first point of a stroke starts the erase coroutine, so each
						// stroke has one eraser.
						StartCoroutine("EraseCollider");

						if(!SoundManager.Instance.fireTouchActive.isPlaying)
							SoundManager.Instance.Play_FireTouchActive();
					}
					else {
						// DODAVANJE DINAMICKOG COLLIDER-a

						if (!edgeCollider.enabled)
						{
							edgeCollider.enabled = true;
						}

						colliderVerts.Add(playerTransform.position);
						edgeCollider.points = colliderVerts.ToArray();

						verticeIndex++;
						previousPosition = playerTransform.position;
						visual.position = previousPosition;
						// Moving again stops a pending particle shutdown queued by EraseCollider.
						CancelInvoke("DisableParticle");
						if (!visual.GetChild(0).gameObject.activeSelf) visual.GetChild(0).gameObject.SetActive(true);
					}
				}
			} 
			else if(Input.GetMouseButtonUp(0)){
				// Releasing the button ends input for this instance, and the collider is switched
				// off 2.5 s later.
				creatingFire = false;
				Invoke("DisableObjectForSecurityReasons", 2.5f);
			}
			
		}
	}

	void DisableObjectForSecurityReasons()
	{
		edgeCollider.enabled = false;
	}

	
	/// <summary>
	/// After 1.6 s the coroutine drops the oldest point every 0.02 s until two remain; for example,
	/// 50 points take 48 steps, about 0.96 s. Points added meanwhile lengthen the loop, and the
	/// final reset of verticeIndex lets the next movement start a fresh stroke.
	/// </summary>
	IEnumerator EraseCollider() {
		int indexToRemember = activeFireInstanceIndex;
		
		yield return new WaitForSeconds(1.6f);
		while (colliderVerts.Count > 2) {
			yield return new WaitForSeconds(0.02f);
			if (colliderVerts.Count > 0) {
				colliderVerts.RemoveAt (0);
			}
			edgeCollider.points = colliderVerts.ToArray ();
		}
		edgeCollider.enabled = false;
		verticeIndex = 0;

		if (!Player.Instance.creatingFire)
		{
		}
		Invoke ("DisableParticle",2f);
	}
	void DisableParticle()
	{
		visual.GetChild(0).gameObject.SetActive(false);
	}
	IEnumerator FadeOutMaterial ()
	{
		float newAlpha = 1.0f;
		
		// Alpha falls by Time.deltaTime each frame, so the fade takes about one second; the fast
		// variant takes about 0.2 s.
		while (newAlpha > 0) {
			visual.GetComponent<TrailRenderer>().material.color = new Color (1, 1, 1, newAlpha);
			newAlpha -= Time.deltaTime;
			yield return null;
		}
	}

	
	
	IEnumerator FadeOutMaterialFast ()
	{
		float newAlpha = 1.0f;
		
		while (newAlpha > 0) {
			visual.GetComponent<TrailRenderer>().material.color = new Color (1, 1, 1, newAlpha);
			newAlpha -= Time.deltaTime*5;
			yield return null;
		}
	}
	
	IEnumerator FadeInMaterial ()
	{
		float newAlpha = 0.0f;
		
		// Alpha rises at twice the frame time, about 0.5 s, and is then set to exactly white
		// because the loop can stop short of 1.
		while (newAlpha < 1) {
			visual.GetComponent<TrailRenderer>().material.color = new Color (1, 1, 1, newAlpha);
			newAlpha += Time.deltaTime*2;
			yield return null;
		}
		visual.GetComponent<TrailRenderer>().material.color = Color.white;
	}

	
	
	public void ResetInstance(){
		verticeIndex = 0;
		colliderVerts.Clear();
		creatingFire = true;
		edgeCollider.enabled = true;
	}
	/// <summary>
	/// Setting previousPosition to the player's current position means the next point needs 0.5
	/// units of movement from here.
	/// </summary>
	public void InitializeInstance()
	{
		previousPosition = playerTransform.position;
		visual.position = previousPosition;
		visual.GetChild(0).gameObject.SetActive(true);
		if (!edgeCollider.enabled)
		{
			edgeCollider.enabled = true;
		}
	}

}
