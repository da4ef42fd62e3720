/*
 * Parameterless handlers, meant to be fired by name from animations, that turn the linked enemy's
 * movement on or off and hide the enemy, this object or its parent. Others restore the bomb and
 * laser buttons after their effects end, resolve the wave, refresh the lives text, start and stop
 * the laser sound, and load the loading scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AnimEvents : MonoBehaviour
{
	public Enemy enemy;

	private void ContinueMoving()
	{
		// Tutorial protectors never resume movement through this handler once stopped.
		if (enemy.enemyType != Enemy.Type.TutorialProtector)
		{
			enemy.stopMoving = false;
		}
	}

	private void StopMoving()
	{
		enemy.stopMoving = true;
	}

	private void DestroyEnemy()
	{
		// Invoke looks the method up by its string name after 0.3 seconds of scaled time, so
		// renaming DestroyEnemyWithDelay breaks it without any compile error.
		Invoke("DestroyEnemyWithDelay", 0.3f);
	}

	private void DestroyEnemyWithDelay()
	{
		enemy.gameObject.SetActive(false);
	}

	private void DeactivateBomb()
	{
		transform.parent.gameObject.SetActive(false);
		CanvasButtons.Instance.ActivateButtonBomb();
	}

	private void TurnOffLaser()
	{
		transform.parent.gameObject.SetActive(false);
		CanvasButtons.Instance.ActivateButtonLaser();
	}

	private void WaveTitleExit()
	{
		EnemyManager.Instance.ResolveWave();
	}

	private void DisableObject()
	{
		gameObject.SetActive(false);
	}

	private void DisableParentObject()
	{
		transform.parent.gameObject.SetActive(false);
	}

	private void LoadLevelAfterClosingDoor()
	{
		// Time.timeScale carries over between scenes, so it is reset here to keep the loading
		// scene from running slowed or paused.
		if (Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
		}
		Application.LoadLevel("LoadingScene");
	}

	private void Delayche()
	{
		transform.GetComponent<Animator>().Play("LoadingTransitionDeparting");
	}

	private void DoorDepartingAfterText()
	{
		SoundManager.Instance.Play_DoorOpen();
		// Find returns null when no child has that exact name, which would throw here.
		transform.Find("Text").GetComponent<Text>().text = string.Empty;
		transform.Find("Image").gameObject.SetActive(false);
		transform.GetComponent<Animator>().Play("LoadingTransitionDeparting");
	}

	private void ReduceLife()
	{
		transform.Find("LivesNumber").GetComponent<Text>().text = Player.Instance.lives.ToString();
	}

	private void LaserStart()
	{
		SoundManager.Instance.Play_LaserActivated();
	}

	private void LaserStop()
	{
		SoundManager.Instance.Stop_LaserActivated();
	}
}
