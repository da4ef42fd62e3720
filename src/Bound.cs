/*
 * Counts enemies that reach this trigger, taking one life per recovery window, and marks each
 * enemy or friend as past the bound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bound : MonoBehaviour
{
	private Collider2D colliderBound;

	private bool indestructible;

	private float recoveryTime = 1.25f;

	private void Start()
	{
		colliderBound = GetComponent<Collider2D>();
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Enemy") && colliderBound.enabled)
		{
			if (!col.GetComponent<Enemy>().passedBound)
			{
				col.GetComponent<Enemy>().passedBound = true;
			}
			// With a 1.25 second recovery, three enemies entering within one second cost only one
			// life.
			if (!indestructible)
			{
				indestructible = true;
				StartCoroutine(DisableIndestructible());
				Player.Instance.LoseLife();
			}
		}
		else if (col.CompareTag("Friend") && !col.GetComponent<Enemy>().passedBound)
		{
			col.GetComponent<Enemy>().passedBound = true;
		}
	}

	private void EnableColliderAgain()
	{
		colliderBound.enabled = true;
	}

	private IEnumerator DisableIndestructible()
	{
		yield return new WaitForSeconds(recoveryTime);
		indestructible = false;
	}
}
