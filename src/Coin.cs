/*
 * Runs a clickable coin. On start it matches its animator speed to the game's time scale, then
 * either flags itself as the tutorial coin or schedules a blink-out animation. A click cancels
 * that schedule, plays the collect animation and sound, and adds one money.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	private bool tutorialCoin;
	[HideInInspector]
	public bool coinCollected;
	/// <summary>
	/// Static, so the flag is shared by all coins and the next coin restores normal speed.
	/// </summary>
	private static bool timeScaleChanged = false;
	
	void Start ()
	{
        if(Time.timeScale != 1 && Time.timeScale != 0)
        {
            timeScaleChanged = true;
            // For example, a time scale of 0.5 gives an animator speed of 2.
            transform.Find("AnimationHolder").GetComponent<Animator>().speed = 1f/Time.timeScale;
        }
        else if(Time.timeScale == 1 && timeScaleChanged)
        {
            timeScaleChanged = false;
            transform.Find("AnimationHolder").GetComponent<Animator>().speed = 1f;
        }
        
        // For world 1, level 1 this gives 0 * numberOfLevels + 1 = 1, so only that level's coin
        // can be a tutorial coin.
        if( ((GlobalVariables.currentWorld - 1) * GlobalVariables.numberOfLevels + GlobalVariables.currentLevel) == 1 && EnemyManager.Instance.tutorialLevel > -1)
		{
			tutorialCoin = true;
		}
		else
		{
			Invoke("TurnOnBlinkingAnimation", 2.5f);
		}
	}

	void TurnOnBlinkingAnimation()
	{
		transform.transform.Find("AnimationHolder").GetComponent<Animator>().Play("CoinDisappear");
	}	
	
	void CoinClicked()
	{
		if(tutorialCoin)
		{
			coinCollected = true;
		}
		CancelInvoke("TurnOnBlinkingAnimation");
		transform.Find("AnimationHolder").GetComponent<Animator>().Play("CoinCollect");
        SoundManager.Instance.Play_CoinCollect();
        GlobalVariables.Instance.UpdateMoney(1);
        // Turning off the collider blocks a second click and a second money credit.
        GetComponent<Collider2D>().enabled = false;
    }
}
