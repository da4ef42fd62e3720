/*
 * Drives one enemy in a 2D Unity game: it moves the enemy down the screen each frame, optionally
 * sideways or in a wandering vertical pattern, and decides how it loses health or dies from taps,
 * swipes, fire, bombs and lasers. Start reads enemyType and schedules timed behaviour through
 * Invoke and coroutines: voice sounds, shield timers, the start of horizontal movement and
 * invulnerable phases. Update then applies speed and speedX through Translate until stopMoving is
 * set. The kill branches in ClickedOnEnemy, OnTriggerStay2D, OnTriggerEnter2D and EnemySetOnFire
 * set enemyDestroyed, raise the shared static coinsCounter, drop a coin every coinsSpawnRate kills
 * and report to EnemyManager.CheckSlainEnemies. Protectors share
 * EnemyManager.numberOfProtectorsInGame: casting raises it, losing the shield lowers it, and once
 * it falls below one the manager's shield is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine;

/// <summary>
/// One component per enemy object; behaviour differs by switching on enemyType, so adding a Type
/// value means checking every switch below.
/// </summary>
public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Each value selects branches in Start, EnemySound, the kill methods and the speed tables. A
	/// value missing from a switch gets nothing from it; for example, Child has no boost factor and
	/// keeps 1.
	/// </summary>
	[HideInInspector]
	public enum Type
	{
		Regular, 
		Running,
		ZigZag,
		Armor,
		Liquid,
		Levitate,
		Driver,
		Protector,
		Child,
		FlyAround,
		TutorialRegular,
		TutorialLiquid,
		TutorialDriver,
		TutorialProtector,
	};
	public Enemy.Type enemyType;
	/// <summary>
	/// Downward speed in units per second, since Update moves by -speed on y. For FlyAround it is
	/// also the vertical speed that ChangeDirectionY flips and rescales, and it becomes 0 when that
	/// enemy starts leaving.
	/// </summary>
	public float speed;
	[HideInInspector]
	public bool allowZMoving = true;
	bool alreadyClicked;
	/// <summary>
	/// Seconds a speed boost lasts. ChangeSpeedBySlowTime divides it, so a slow factor of 0.5 turns
	/// 1 second into 2.
	/// </summary>
	private float boostSpeedDuration = 1f;
	/// <summary>
	/// Delay before TurnOnColliderAgain re-enables the collider after a Bound contact. It stays 5
	/// for any type SetColliderReenableTime does not list.
	/// </summary>
	private float colliderReenableTime = 5f;
	/// <summary>
	/// With 2, a coin spawns on every second kill: coinsCounter counts up and resets to 0 when it
	/// equals this value.
	/// </summary>
	private int coinsSpawnRate = 2;
	[HideInInspector]
	public bool indestructible;
	public int health;
	private int startHealth;
	/// <summary>
	/// Static and shared by all enemies; this class only sets it to false, when a protector burns.
	/// </summary>
	public static bool protectorActive = false;
	// for enemies that move horizontally (left - right)
	public float speedX;
	/// <summary>
	/// Holds the configured speedX while Start zeroes it, so the enemy first moves straight down.
	/// StartMovingHorizontal copies it back.
	/// </summary>
	private float startSpeedX;
	/// <summary>
	/// ChangeDirectionY multiplies this base value by a random factor to pick each new vertical
	/// speed, so it must keep the base value rather than the current speed.
	/// </summary>
	private float startSpeedY; // special for flying guy
	public bool changeDirection;
	public bool changeDirectionY; //flying zombie
	/// <summary>
	/// Set when Fire touches the enemy. The Levitate fire branch in OnTriggerStay2D requires it to
	/// be clear, so that branch does not run again every frame; Player contacts clear it.
	/// </summary>
	private bool underFire;
	[HideInInspector]
	public bool stopMoving;
	[HideInInspector]
	public bool enemyDestroyed;
	[HideInInspector]
	public int zigZagDirection;
	/// <summary>
	/// Set when OnTriggerEnter2D has already passed a Player contact to ClickedOnEnemy, so
	/// OnTriggerExit2D does not pass the same contact again. Nothing in this class clears it, so
	/// after that the exit path stays off for this enemy.
	/// </summary>
	private bool triggerEntered;
	/// <summary>
	/// Prevents boosts from stacking: a second SpeedBoostDetected while one is running does
	/// nothing.
	/// </summary>
	private bool boostActivated;
	[HideInInspector]
	public bool shieldOn;
	/// <summary>
	/// Each timer counts up to its start value. ChangeDirectionX forces a reversal when the X count
	/// reaches its period, and a side-bound bounce resets the count to 0.
	/// </summary>
	private float timeForChangeDirectionX;
	private float timeForChangeDirectionY;
	private float startTimeForChangeDirectionX;
	private float startTimeForChangeDirectionY;
	
	/// <summary>
	/// FlyAround stays for the total number of seconds, while the current value accumulates frame
	/// time. Both are rescaled by slow time.
	/// </summary>
	private float flyAroundEnemyTotalDuration;
	private float flyAroundEnemyCurrentDuration;

	/// <summary>
	/// Once set, FlyAround no longer bounces off the side bounds and no longer picks new vertical
	/// speeds, and speed is 0, so it drifts off sideways on speedX alone.
	/// </summary>
	private bool flyAroundLeaving;
	/// <summary>
	/// Stays false until the first vertical period ends. Until then the top check at y 9 does
	/// nothing, so the enemy can descend from above that line without being pushed back.
	/// </summary>
	private bool flyAroundSummonned;
	[HideInInspector]
	public bool passedBound;
	
	/// <summary>
	/// Static, so the coin drop counts kills across every enemy, not per enemy.
	/// </summary>
	public static int coinsCounter; // did I kill enemy 2 times? (example for coins)
	public Transform shield;
	public GameObject coinPrefab;
	[HideInInspector]
	public bool stillEarlyForShield = true;
	/// <summary>
	/// Set once a swipe has taken a layer off. While it is set, the stay checks skip the enemy and
	/// the exit path does not call ClickedOnEnemy. ClickedMouseDown and the enter path clear it
	/// before hitting.
	/// </summary>
	private bool hitWithSwipe;
	/// <summary>
	/// Either 1.25 or 2 seconds for the types listed in SetTimeToApplyShieldOnStart, otherwise 0.
	/// </summary>
	private float timeToApplyShieldOnStart;
	/// <summary>
	/// Once true, a pending CastShield does nothing. A protector that loses its shield stage or
	/// dies before its timer fires therefore never joins the count.
	/// </summary>
	private bool protectorNoLonger;
	/// <summary>
	/// True only after this protector has raised numberOfProtectorsInGame, so the decrement
	/// branches undo only an increment that happened.
	/// </summary>
	private bool shieldCast;
	private bool fireOnTriggerStay;

	/// <summary>
	/// Static and shared. When set, the Enter and Exit paths and the Player stay checks harm no
	/// enemy; the Fire branch of OnTriggerStay2D does not check it.
	/// </summary>
	public static bool preventFromKillingOnTrigger;

	/// <summary>
	/// Makes the fade-out start only once, on the first frame a leaving FlyAround is outside the
	/// bounds.
	/// </summary>
	private bool flyAroundFadeOutSound;
	
	void Start()
    {
		// Must run before the Invoke at the end of Start, which reads timeToApplyShieldOnStart as
		// its delay.
		SetTimeToApplyShieldOnStart();
		startHealth = health;
		startSpeedX = speedX;
		// Other types keep 0 unless StartMovingHorizontal is scheduled for them through
		// RegulateInvokeZigZagForTutorial. Update multiplies speedX by speed for them, so with 0
		// they move straight down.
		speedX = 0;
		

		if (enemyType == Enemy.Type.Levitate)
		{
			EnemyManager.SoundsAndIndex soundAndInd;
			soundAndInd.shouldContinue = false; // this is to prevent continuing loop if zombie was destroyed;
			soundAndInd.sound = GetComponent<AudioSource>();
			// Registers this enemy's AudioSource in the manager's levitatingSounds list.
			EnemyManager.Instance.levitatingSounds.Add(soundAndInd);
			// Begins an endless cycle: 4 seconds normal, then SetIndestructible and SetNormal
			// schedule each other 4 seconds apart.
			Invoke("SetIndestructible", 4f);
		}
		else if (enemyType == Enemy.Type.Protector || enemyType == Enemy.Type.TutorialProtector)
		{
			protectorNoLonger = false;
			if (enemyType == Enemy.Type.Protector)
			{
				// The first cast comes after 3.25 seconds when removeAdsBought is set, otherwise
				// after 5.25 seconds. TutorialProtector uses 3.75 seconds.
				if (GlobalVariables.removeAdsBought) Invoke("CastShield", 3.25f);
				else Invoke("CastShield", 5.25f);
			}
			else if (enemyType == Enemy.Type.TutorialProtector)
			{
				Invoke("CastShield", 3.75f);
			}
		}
		else if (enemyType == Enemy.Type.ZigZag)
		{
			timeForChangeDirectionX = 1.5f; // to prevent right\left turning irrelevant to speedX
			// The 1.5-second period is stored in startTimeForChangeDirectionX and the count
			// restarts at 0. ChangeDirectionX then reverses speedX every 1.5 seconds unless a side
			// bound resets the count first.
			startTimeForChangeDirectionX = timeForChangeDirectionX;
			timeForChangeDirectionX = 0f;
			// The enemy descends straight for 3 seconds before horizontal movement begins.
			Invoke("StartMovingHorizontal", 3f);
		}
		else if(enemyType == Enemy.Type.FlyAround)
		{
			// The base vertical speed is saved, then the enemy gets a 3-second vertical period and
			// a 10-second stay.
			startSpeedY = speed;
			timeForChangeDirectionY = 3f;
			flyAroundEnemyTotalDuration = 10f;
			flyAroundEnemyCurrentDuration = 0f;
			startTimeForChangeDirectionX = timeForChangeDirectionX;
			startTimeForChangeDirectionY = timeForChangeDirectionY;
			timeForChangeDirectionX = 0f; // to prevent right\left turning irrelevant to speedX
			timeForChangeDirectionY = 0f;
			Invoke("StartMovingHorizontal", 0f);
		}

		StartCoroutine(EnemySound());


		// Every type not excluded here becomes shielded after timeToApplyShieldOnStart, if a
		// protector is counted at that moment. TutorialRegular, TutorialLiquid and TutorialDriver
		// pass this check with a delay of 0.
		if (enemyType != Enemy.Type.Protector && enemyType != Enemy.Type.TutorialProtector && enemyType != Enemy.Type.Child && enemyType!= Enemy.Type.FlyAround)
		{
			
			Invoke("NoEarlyForShield", 2f);
			Invoke("ApplyShieldOnStart", timeToApplyShieldOnStart);
		}

		
    }

	/// <summary>
	/// Waits a delay set per type, then plays one voice clip unless the enemy has died meanwhile.
	/// Most branches also skip when that clip is already playing, so many enemies of one type don't
	/// stack the same sound. Liquid, FlyAround and Child play without that check.
	/// </summary>
	IEnumerator EnemySound()
	{
		switch (enemyType)
		{
		case Enemy.Type.Regular:
		case Enemy.Type.TutorialRegular:
			yield return new WaitForSeconds(2f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking.isPlaying) SoundManager.Instance.Play_ZombieTalking();
			break;
		case Enemy.Type.Running:
			yield return new WaitForSeconds(1f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking2.isPlaying) SoundManager.Instance.Play_ZombieTalking2();
			break;
		case Enemy.Type.Armor:
			yield return new WaitForSeconds(2.5f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking3.isPlaying) SoundManager.Instance.Play_ZombieTalking3();
			break;
		case Enemy.Type.ZigZag:
			yield return new WaitForSeconds(2f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking4.isPlaying) SoundManager.Instance.Play_ZombieTalking4();
			break;
		case Enemy.Type.Liquid:
		case Enemy.Type.TutorialLiquid:
			yield return new WaitForSeconds(0.8f);
			if (!enemyDestroyed) SoundManager.Instance.Play_SkaterZombieMoving();
			break;
		case Enemy.Type.Driver:
		case Enemy.Type.TutorialDriver:
			yield return new WaitForSeconds(1.5f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking7.isPlaying) SoundManager.Instance.Play_ZombieTalking7();
			break;
		case Enemy.Type.Levitate:
			yield return new WaitForSeconds(2.5f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking8.isPlaying) SoundManager.Instance.Play_ZombieTalking8();
			break;
		case Enemy.Type.Protector:
		case Enemy.Type.TutorialProtector:
			yield return new WaitForSeconds(3f);
			if (!enemyDestroyed && !SoundManager.Instance.zombieTalking.isPlaying) SoundManager.Instance.Play_ZombieTalking();
			break;
		case Enemy.Type.FlyAround:
			yield return new WaitForSeconds(0.65f);
			if (!enemyDestroyed) SoundManager.Instance.Play_FlyAroundZombieMoving();
			break;
		case Enemy.Type.Child:
			yield return new WaitForSeconds(0.25f);
			if (!enemyDestroyed) SoundManager.Instance.Play_ChildArriving();
			break;
		}
		yield return null;
	}
	
	/// <summary>
	/// Every listed type gets 1.25 seconds when removeAdsBought is set and 2 seconds otherwise.
	/// Unlisted types keep 0.
	/// </summary>
	private void SetTimeToApplyShieldOnStart()
	{
		switch (enemyType)
		{
		case Enemy.Type.Regular:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		case Enemy.Type.Running:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		case Enemy.Type.Armor:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		case Enemy.Type.ZigZag:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		case Enemy.Type.Liquid:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		case Enemy.Type.Driver:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		case Enemy.Type.Levitate:
			timeToApplyShieldOnStart = GlobalVariables.removeAdsBought ? 1.25f : 2f; break;
		}
	}
	
	private void NoEarlyForShield()
	{
		stillEarlyForShield = false;

	}
	
	/// <summary>
	/// Reads the shared protector count once, at the scheduled moment. If no protector has cast by
	/// then, nothing happens here.
	/// </summary>
	private void ApplyShieldOnStart()
	{
		if (EnemyManager.numberOfProtectorsInGame > 0)
		{
			shieldOn = true;
			shield.gameObject.SetActive(true);
		}
	}

	public void RegulateInvokeZigZagForTutorial(bool cancel) // gets false from EnemyManager during tutorial 
	{
		// true drops a pending start of horizontal movement; false starts it 0.5 seconds later.
		if (cancel)
		{
			CancelInvoke("StartMovingHorizontal");
		}
		else
		{
			Invoke("StartMovingHorizontal", 0.5f);
		}
	}

	public void RegulateLevitatingEnemyForTutorial() // cycle of indestructible
	{
		// Cancelling first leaves only one pending SetIndestructible, which then fires almost
		// immediately.
		CancelInvoke("SetIndestructible");
		Invoke("SetIndestructible", 0.1f);
	}
	
	/// <summary>
	/// Types not listed keep the current colliderReenableTime, which is 5 by default.
	/// </summary>
	void SetColliderReenableTime()
	{
		switch (enemyType)
		{
		case Enemy.Type.Regular:
			colliderReenableTime = 7f; break;
		case Enemy.Type.Running:
			colliderReenableTime = 5f; break;
		case Enemy.Type.Armor:
			colliderReenableTime = 8f; break;
		case Enemy.Type.ZigZag:
			colliderReenableTime = 5f; break;
		case Enemy.Type.Liquid:
			colliderReenableTime = 5f; break;
		case Enemy.Type.Driver:
			colliderReenableTime = 5f; break;
		case Enemy.Type.Levitate:
			colliderReenableTime = 8f; break;
		case Enemy.Type.Protector:
			colliderReenableTime = 8f; break;
		}
	}
	
	private void StartMovingHorizontal()
	{

		// For ZigZag, the side holder shown matches the sign of speedX. With speedX 0 the front
		// holder stays and zigZagDirection stays 0.
		speedX = startSpeedX;
		if (enemyType == Enemy.Type.ZigZag)
		{
			if (speedX > 0)
			{
				zigZagDirection = 1;
				transform.Find ("ObjectToDisable/FrontHolder").gameObject.SetActive(false);
				transform.Find ("ObjectToDisable/RightSideHolder").gameObject.SetActive(true);
			}
			else if (speedX < 0)
			{
				zigZagDirection = -1;
				transform.Find ("ObjectToDisable/FrontHolder").gameObject.SetActive(false);
				transform.Find ("ObjectToDisable/LeftSideHolder").gameObject.SetActive(true);
			}
			// Started by name so that StopCoroutine("ChangeDirectionX") in ClickedOnEnemy can stop
			// it, since Unity's string-based stop only matches string-started coroutines.
			if (changeDirection) StartCoroutine("ChangeDirectionX"); 
		}
		else if (enemyType == Enemy.Type.FlyAround)
		{
			// Started by name for the same reason: RegulateFlyAroundEnemy stops it by name.
			StartCoroutine("FlyAroundEnemyMovingAndLeaving");

			if (changeDirection)
			{

			}

			if (changeDirectionY)
			{

				// The first vertical change comes 1 second after horizontal movement starts.
				StartCoroutine(ChangeDirectionY(1f));
			}
			
		}

	}

	IEnumerator FlyAroundEnemyMovingAndLeaving()
	{
		// Slow time rescales both values, which stretches the remaining stay. For example, with 4
		// of 10 seconds gone, a factor of 0.5 gives 8 of 20, so the 6 seconds left become 12.
		while (flyAroundEnemyCurrentDuration < flyAroundEnemyTotalDuration)
		{
			flyAroundEnemyCurrentDuration += Time.deltaTime;
			yield return null;
		}
		speed = 0;
		flyAroundLeaving = true;
	}
	
	public void RegulateFlyAroundEnemy(bool condition) // when tutorial starts and enemy shouldn't leave
	{
		// false stops the leave timer so the enemy stays. true makes it leave 3 seconds later
		// through FlyAroundLeaveInstantly.
		if (!condition)
		{
			StopCoroutine("FlyAroundEnemyMovingAndLeaving");
		}
		else
		{
			Invoke("FlyAroundLeaveInstantly", 3f);
		}
	}
	
	/// <summary>
	/// Produces the same end state as the leave timer: no vertical speed, and the leaving flag set.
	/// </summary>
	void FlyAroundLeaveInstantly()
	{
		speed = 0;
		flyAroundLeaving = true;
	}

	IEnumerator ChangeDirectionX()
	{
		// Each frame the enemy is clamped 0.1 inside a side bound it reached, and speedX is
		// reversed. The reset count keeps a timed reversal from following right after a bounce.
		// The count still runs while stopMoving is set or startSpeedX is 0, but then no bounce is
		// checked.
		while (timeForChangeDirectionX < startTimeForChangeDirectionX)
		{
			if (!stopMoving && startSpeedX != 0)
			{
				if (transform.position.x >= EnemyManager.rightBoundForEnemy)
				{
					transform.position = new Vector3(EnemyManager.rightBoundForEnemy - 0.1f, transform.position.y, transform.position.z);
					timeForChangeDirectionX = 0;
					speedX = -speedX;
					SetAnimationsBasedOnSpeedX();
				}

				else if (transform.position.x <= EnemyManager.leftBoundForEnemy)
				{
					transform.position = new Vector3(EnemyManager.leftBoundForEnemy + 0.1f, transform.position.y, transform.position.z);
					timeForChangeDirectionX = 0;
					speedX = -speedX;
					SetAnimationsBasedOnSpeedX();
				}
			}
			timeForChangeDirectionX += Time.deltaTime;
			yield return null;
		}
		// After a full period without a bounce the direction is forced to flip. For example,
		// speedX 2 becomes -2 at 1.5 seconds and 2 again at 3 seconds. The coroutine then restarts
		// itself by name so it stays stoppable by name.
		yield return new WaitForEndOfFrame();
		timeForChangeDirectionX = 0f;
		speedX = -speedX;
		SetAnimationsBasedOnSpeedX();
		StartCoroutine("ChangeDirectionX");
	}

	IEnumerator ChangeDirectionY(float initialDelay)
	{
		// If the enemy is already leaving, the chain ends here, which is how vertical wandering
		// stops.
		if (!flyAroundLeaving)
		{
			yield return new WaitForSeconds(initialDelay);
			while (timeForChangeDirectionY < startTimeForChangeDirectionY)
			{

				if (!stopMoving && startSpeedY != 0)
				{

					// Positive speed moves down, because Update moves by -speed. The enemy is
					// clamped to 8.75 or -8.75 and turned back at 9 or -9. The top check acts only
					// after the first period, once flyAroundSummonned is set.
					if (transform.position.y >= 9f)
					{
						if (flyAroundSummonned)
						{
							transform.position = new Vector3(transform.position.x, 8.75f, transform.position.z);
							speed = -speed;
							timeForChangeDirectionY = 0f;
						}
					}
					else if (transform.position.y <= -9f)
					{
						transform.position = new Vector3(transform.position.x, -8.75f, transform.position.z);
						speed = -speed;
						timeForChangeDirectionY = 0;
					}
				}
				timeForChangeDirectionY += Time.deltaTime;
				yield return null;
			}
			yield return new WaitForEndOfFrame();
			if (!flyAroundSummonned)
			{
				flyAroundSummonned = true;
			}
			timeForChangeDirectionY = 0f;
			// Random.Range with ints excludes its upper bound, so indices 0 to 7 are all possible.
			// The two zeros make the enemy hover, and three entries of 1 favour moving down. For
			// example, with startSpeedY 2, index 2 gives speed 2.7.
			float[] directions = {0f, 1f, 1.35f, 0f, -1f, -1.35f, 1f, 1f}; // for more Y motionless
			int chosenDirectionIndex = Random.Range(0, directions.Length);
			if (!flyAroundLeaving)
			{
				speed = directions[chosenDirectionIndex] * startSpeedY;
			}

			// Chains the next period with no initial wait.
			StartCoroutine(ChangeDirectionY(0f));

		}
		yield return null;
	}
	
	/// <summary>
	/// Shows the side holder that matches the sign of speedX and hides the other. It is skipped
	/// once the enemy is destroyed, so the Burn or Destroy animation stays on the holder that was
	/// showing.
	/// </summary>
	void SetAnimationsBasedOnSpeedX()
	{
		if (enemyType == Enemy.Type.ZigZag && !enemyDestroyed)
		{
			if (speedX > 0)
			{
				zigZagDirection = 1;
				transform.Find ("ObjectToDisable/LeftSideHolder").gameObject.SetActive(false);
				transform.Find ("ObjectToDisable/RightSideHolder").gameObject.SetActive(true);
			}
			else if (speedX < 0)
			{
				zigZagDirection = -1;
				transform.Find ("ObjectToDisable/RightSideHolder").gameObject.SetActive(false);
				transform.Find ("ObjectToDisable/LeftSideHolder").gameObject.SetActive(true);
			}
		}
		else if (enemyType == Enemy.Type.FlyAround)
		{ 
		}
		
	}
	

	private void CastShield()
	{
		// The increment and shieldCast are set together, so each later decrement that tests
		// shieldCast pairs with exactly this increment.
		if (!protectorNoLonger)
		{
			EnemyManager.numberOfProtectorsInGame++;
			shieldCast = true;
			EnemyManager.Instance.CastShield();
			SoundManager.Instance.Play_CastShield();
		}
	}

	void SetIndestructible()
	{
		// The animator bool and the looping AudioSource follow the flag. The sound starts only
		// when soundOn is 1 and the object is active and not destroyed.
		indestructible = true;
		Invoke("SetNormal", 4f);
		transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().SetBool("Indestructible", true);
		if (!enemyDestroyed && transform.gameObject.activeSelf && SoundManager.soundOn == 1)
		{
			GetComponent<AudioSource>().Play();
		}
	}
	
	void SetNormal()
	{
		// Schedules the next invulnerable phase, closing the 4-seconds-on, 4-seconds-off loop.
		indestructible = false;
		Invoke("SetIndestructible", 4f);
		transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().SetBool("Indestructible", false);
		if (SoundManager.soundOn == 1)
		{
			GetComponent<AudioSource>().Stop();	
		}
	}

	void Update ()
	{
		// FlyAround uses speedX directly in units per second. The other types multiply it by
		// speed, so for them it is a ratio: speedX 0.5 with speed 4 gives 2 units per second
		// sideways.
		if (!stopMoving) 
		{
			if (enemyType == Enemy.Type.FlyAround) // to prevent touching left and right bounds
			{
				// These side bounces work only while the enemy is not leaving. A leaving enemy
				// crosses the bounds, and its moving sound starts fading once it is outside.
				if (transform.position.x >= EnemyManager.rightBoundForEnemy && !flyAroundLeaving)
				{
					transform.position = new Vector3(EnemyManager.rightBoundForEnemy - 0.1f, transform.position.y, transform.position.z);
					timeForChangeDirectionX = 0;
					speedX = -speedX;
				}
				else if (transform.position.x <= EnemyManager.leftBoundForEnemy && !flyAroundLeaving)
				{
					transform.position = new Vector3(EnemyManager.leftBoundForEnemy + 0.1f, transform.position.y, transform.position.z);
					timeForChangeDirectionX = 0;
					speedX = -speedX;
				}
				else if (flyAroundLeaving)
				{
					if (transform.position.x < EnemyManager.leftBoundForEnemy || transform.position.x > EnemyManager.rightBoundForEnemy)
					{
						if (!flyAroundFadeOutSound) 
						{
							flyAroundFadeOutSound = true;
							StartCoroutine(SoundManager.Instance.FadeOut(SoundManager.Instance.flyAroundZombieMoving, 0.01f));
						}
					}
				}
				if (allowZMoving) transform.Translate(new Vector3(speedX, -speed, -.1f) * Time.deltaTime);
				else transform.Translate(new Vector3(speedX, -speed, 0) * Time.deltaTime);
			}

			else if (allowZMoving) transform.Translate (new Vector3 (speedX * speed, -speed,-2f) * Time.deltaTime);
			else transform.Translate(new Vector3(speedX * speed, -speed, 0) * Time.deltaTime);
		}
	}

	/// <summary>
	/// Re-enables the collider after the delay; the Bound contact that starts this does not disable
	/// anything itself.
	/// </summary>
	IEnumerator TurnOnColliderAgain()
	{
		yield return new WaitForSeconds(colliderReenableTime);
		GetComponent<Collider2D>().enabled = true;
	}
	
	void OnTriggerEnter2D(Collider2D col)
    {
        // The MainCamera trigger removes the enemy: the object is deactivated and then the manager
        // recounts. Protectors first leave the shared count using the same rule as the other death
        // paths.
        if (col.CompareTag("MainCamera"))
        {
			if (enemyType == Enemy.Type.Protector)
			{
				// A protector at health 2 or more that has cast its shield is still in the count, so
				// it is removed here. At health 1 the tap in ClickedOnEnemy has already taken it out
				// of the count, and taking it out again would drop the count twice.
				if (health > 1 && shieldCast) EnemyManager.numberOfProtectorsInGame--;
				if (EnemyManager.numberOfProtectorsInGame < 1)
				{
					EnemyManager.Instance.RemoveShield();
				} 
				protectorNoLonger = true;
			}
            underFire = false;
            gameObject.SetActive(false);
			EnemyManager.Instance.CheckSlainEnemies();
        }

		else if (col.CompareTag("Bound"))
		{
			StartCoroutine(TurnOnColliderAgain());
		}

        else if (col.CompareTag("Fire") && !preventFromKillingOnTrigger)
        {
            // Fire on contact burns at once through EnemySetOnFire, which still applies its own
            // indestructible and passedBound checks.
            underFire = true;
            EnemySetOnFire();
        }
       	else if (col.CompareTag("Player") && !preventFromKillingOnTrigger)
        {
			underFire = false;
			// Child and FlyAround react to swipes even when fireTouchBought is set. In
			// ClickedOnEnemy, hitting them costs the game or a life.
			if (enemyType == Enemy.Type.Child || enemyType == Enemy.Type.FlyAround)
			{
				if (Player.Instance.swiped && !enemyDestroyed)
				{
					// Clearing hitWithSwipe makes this contact a fresh hit; triggerEntered then
					// keeps OnTriggerExit2D from repeating it.
					hitWithSwipe = false;
					triggerEntered = true;
					ClickedOnEnemy();
				}
			}
			else
			{
				if (Player.Instance.swiped && !enemyDestroyed && !GlobalVariables.fireTouchBought) // !GlobalVariables.fireTouchBought - to prevent swipe killing if ft is bought
				{
					hitWithSwipe = false;
					triggerEntered = true;
					ClickedOnEnemy();
				} 
			}
		} 
		else if (col.CompareTag("Bomb") || col.CompareTag("Laser"))
		{
			// Bombs and lasers kill every type except Child in one hit, whatever its health,
			// shield or indestructible state. The shield object is hidden as well.
			if (!preventFromKillingOnTrigger && enemyType != Enemy.Type.Child && !passedBound)
			{
				GetComponent<Collider2D> ().enabled = false;
				stopMoving = true;
				enemyDestroyed = true;
				coinsCounter++;
				// For example, with coinsSpawnRate 2 the counter goes 0 to 1 with no coin, then 1
				// to 2, which spawns a coin and resets the counter to 0.
				if (coinsCounter == coinsSpawnRate)
				{
					Instantiate(coinPrefab, new Vector3(transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
					coinsCounter = 0;
				}
				EnemyManager.Instance.CheckSlainEnemies ();
				if (shield.gameObject.activeSelf)
				{
					shield.gameObject.SetActive(false);
				}
				if (enemyType == Enemy.Type.ZigZag)
				{
					// A ZigZag enemy that has not turned yet still has a pending
					// StartMovingHorizontal. Cancelling it keeps the dying enemy from switching
					// holders mid-animation.
					if (zigZagDirection == 0)
					{
						CancelInvoke("StartMovingHorizontal");
						transform.Find ("ObjectToDisable/FrontHolder/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
					}
					else if (zigZagDirection == 1)
					{
						transform.Find ("ObjectToDisable/RightSideHolder/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
					}
					else if (zigZagDirection == -1)
					{
						transform.Find ("ObjectToDisable/LeftSideHolder/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
					}
					SoundManager.Instance.Play_ZombieBurning();
				}
				else if(enemyType == Enemy.Type.FlyAround)
				{
					transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Destroy");
					SoundManager.Instance.Stop_FlyAroundZombieMoving();
				}
				else
				{
					if (enemyType == Enemy.Type.Liquid || enemyType == Enemy.Type.TutorialLiquid) SoundManager.Instance.Stop_SkaterZombieMoving();
					transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
					SoundManager.Instance.Play_ZombieBurning();
					if (enemyType == Enemy.Type.Protector)
					{
						// Same count rule as the camera path: only a protector above health 1 that
						// has cast its shield is still counted.
						if (health > 1 && shieldCast) EnemyManager.numberOfProtectorsInGame--;
						if (EnemyManager.numberOfProtectorsInGame < 1)
						{
							EnemyManager.Instance.RemoveShield();
						} 
						protectorNoLonger = true;
					}
				}
			}
		}

    }

	void OnTriggerExit2D(Collider2D col)
	{
		// Catches swipes that are flagged only while the finger leaves the enemy. It skips
		// contacts the enter path already handled and enemies that already lost a layer to this
		// swipe.
		if (col.tag.Equals("Player") && !triggerEntered && !preventFromKillingOnTrigger)
		{
			underFire = false;
			if (enemyType == Enemy.Type.Child || enemyType == Enemy.Type.FlyAround)
			{
				if (Player.Instance.swiped && !hitWithSwipe)
				{
					ClickedOnEnemy();
				}
			}
			else
			{
				if (Player.Instance.swiped && !GlobalVariables.fireTouchBought && !hitWithSwipe)
				{
					ClickedOnEnemy();
				} 
			}
		}
		
	}
	
	void OnTriggerStay2D(Collider2D col)
	{
		// Multi-layer enemies lose one layer per recognised gesture while the finger stays on
		// them. A gesture counts either by Player's swipe distances or by a quick move within 0.75
		// seconds of timeClicked. At health 1, mere contact kills.
		if (!GlobalVariables.fireTouchBought) // the idea is to stop enemy when swiping on touch him
		{
			if (col.CompareTag ("Player") && !preventFromKillingOnTrigger && !hitWithSwipe && !indestructible && !shieldOn && !passedBound) { // to avoid repeated call
				// Levitate does nothing here, and types without a case, such as Regular, are left
				// to the enter and exit paths.
				switch (enemyType) {
				case (Enemy.Type.Levitate):
					break;
				case (Enemy.Type.Driver):
					if (health == 1) {
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate) {
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies ();
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D> ().enabled = false;
					} else if ((Player.Instance.swipingDistanceY >= 0.16f && Player.Instance.swipingDistanceX <= 0.25f && Player.Instance.swipingDistanceX >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posY - Player.Instance.beginningPosY > 0.90f && Mathf.Abs (Player.Instance.posX - Player.Instance.beginningPosX) <= 0.6f)) {
						stopMoving = true;
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("EnemyTrashRemove");
						SoundManager.Instance.Play_RemoveTrashcan();
						health--;
						hitWithSwipe = true;
					}
					break;
				case (Enemy.Type.Liquid):
					if (health == 1) {
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate) {
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies ();
						
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D> ().enabled = false;
					} else if ((Player.Instance.swipingDistanceX >= 0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posX - Player.Instance.beginningPosX >= 0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f)) {
						stopMoving = true;
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("EnemySkateLeftToRightRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
					} else if ((Player.Instance.swipingDistanceX <= -0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posX - Player.Instance.beginningPosX <= -0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f)) {
						stopMoving = true;
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("EnemySkateRightToLeftRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
					}
					break;
				case (Enemy.Type.TutorialRegular):
					// Accepts a horizontal gesture in either direction and kills in one step,
					// since TutorialRegular has no layers.
					if ((Player.Instance.swipingDistanceX >= 0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || ((Player.Instance.swipingDistanceX <= -0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Mathf.Abs(Player.Instance.posX - Player.Instance.beginningPosX) >= 0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f))) {
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate) {
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies ();
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D> ().enabled = false;
					}
					break;
				case (Enemy.Type.TutorialLiquid):
					if (health == 1) {
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate) {
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies ();
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D> ().enabled = false;
					} else if ((Player.Instance.swipingDistanceX >= 0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posX - Player.Instance.beginningPosX >= 0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f)) {
						stopMoving = true;
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("EnemySkateLeftToRightRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
						// After each layer is stripped, the tutorial's hand hint switches to its
						// tap animation.
						EnemyManager.Instance.GetComponent<Tutorial>().ChangeHandAnimation("TutorialHandClick");
					} else if ((Player.Instance.swipingDistanceX <= -0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posX - Player.Instance.beginningPosX <= -0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f)) {
						stopMoving = true;
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("EnemySkateRightToLeftRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
						EnemyManager.Instance.GetComponent<Tutorial>().ChangeHandAnimation("TutorialHandClick");
					}
					break;
				case (Enemy.Type.TutorialDriver):
					if (health == 1) {
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate) {
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies ();
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D> ().enabled = false;
					} else if ((Player.Instance.swipingDistanceY >= 0.16f && Player.Instance.swipingDistanceX <= 0.25f && Player.Instance.swipingDistanceX >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posY - Player.Instance.beginningPosY > 0.90f && Mathf.Abs (Player.Instance.posX - Player.Instance.beginningPosX) <= 0.6f)) {
						stopMoving = true;
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("EnemyTrashRemove");
						SoundManager.Instance.Play_RemoveTrashcan();
						health--;
						hitWithSwipe = true;
						EnemyManager.Instance.GetComponent<Tutorial>().ChangeHandAnimation("TutorialHandClick");
					}
					break;
				}
			}
		}
		else if (col.CompareTag("Fire") && !indestructible && enemyType == Enemy.Type.Levitate && !underFire && !passedBound)
		{
			underFire = true;
			EnemySetOnFire();
		}
	}

	private void ClickedMouseDown()
	{
		// Clears hitWithSwipe so the press counts as a fresh hit even after an earlier swipe
		// strip.
		hitWithSwipe = false;
		ClickedOnEnemy();
	}
	
	private void ClickedOnEnemy()
	{
		// A hit does nothing unless the player can kill, play is active, and the enemy is alive,
		// vulnerable, unshielded and not past the bound.
		if (Player.Instance.canKill && Player.playingActive && !enemyDestroyed && !indestructible && !shieldOn && !passedBound)
		{
			switch (enemyType)
			{
				case (Enemy.Type.Regular) :
					stopMoving = true;
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3(transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager.Instance.CheckSlainEnemies();
					transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
					SoundManager.Instance.Play_ZombieKilled();
					GetComponent<Collider2D>().enabled = false;
					break;
					
				case (Enemy.Type.Running) :
					stopMoving = true;
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager.Instance.CheckSlainEnemies();
					transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
					SoundManager.Instance.Play_ZombieKilled();
					GetComponent<Collider2D>().enabled = false;
					break;
					
				case (Enemy.Type.ZigZag) :
					stopMoving = true;
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager.Instance.CheckSlainEnemies();
					// Works because ChangeDirectionX was started by name. Without this stop, the
					// coroutine's timed reversal could still flip speedX and the holders on a dead
					// enemy.
					StopCoroutine("ChangeDirectionX");
					if (zigZagDirection == 0)
					{
						CancelInvoke("StartMovingHorizontal");
						transform.Find ("ObjectToDisable/FrontHolder/AnimationHolder").GetComponent<Animator>().Play("Destroy");
					}
					else if (zigZagDirection == 1)
					{
						transform.Find ("ObjectToDisable/RightSideHolder/AnimationHolder").GetComponent<Animator>().Play("Destroy");
					}
					else if (zigZagDirection == -1)
					{
						transform.Find ("ObjectToDisable/LeftSideHolder/AnimationHolder").GetComponent<Animator>().Play("Destroy");
					}
					SoundManager.Instance.Play_ZombieKilled();
					GetComponent<Collider2D>().enabled = false;
					break;

				case (Enemy.Type.Armor) :
					// Armor loses a layer only when Player.swiped is false.
					if (!Player.Instance.swiped)
					{
						if (health == 1)
						{
							stopMoving = true;
							enemyDestroyed = true;
							coinsCounter++;
							if (coinsCounter == coinsSpawnRate)
							{
								Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
								coinsCounter = 0;
							}
							EnemyManager.Instance.CheckSlainEnemies();
							transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
							SoundManager.Instance.Play_ZombieKilled();
							GetComponent<Collider2D>().enabled = false;
						} 
						else
						{
							stopMoving = true;
							transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyArmoredRemove");
							SoundManager.Instance.Play_RemoveArmor();
							health--;
						}
					}
					break;

				case (Enemy.Type.Liquid) :
					if (health == 1)
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();

						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					else if ((Player.Instance.swipingDistanceX >= 0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posX - Player.Instance.beginningPosX > 0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f))
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemySkateLeftToRightRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
					}
					else if ((Player.Instance.swipingDistanceX <= -0.16f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posX - Player.Instance.beginningPosX < -0.7f && Mathf.Abs(Player.Instance.posY - Player.Instance.beginningPosY) <= 0.6f))
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemySkateRightToLeftRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
					}
					break;

				case (Enemy.Type.Levitate) :
					stopMoving = true;
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager.Instance.CheckSlainEnemies();
					transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
					SoundManager.Instance.Play_ZombieKilled();
					GetComponent<Collider2D>().enabled = false;
					break;
				
				case (Enemy.Type.Driver) :
					if (health == 1)
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					else if ((Player.Instance.swipingDistanceY >= 0.16f && Player.Instance.swipingDistanceX <= 0.25f && Player.Instance.swipingDistanceX >= -0.25f) || (Time.time - Player.Instance.timeClicked < 0.75f && Player.Instance.posY - Player.Instance.beginningPosY > 1f && Mathf.Abs(Player.Instance.posX - Player.Instance.beginningPosX) <= 0.6f))
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyTrashRemove");
						SoundManager.Instance.Play_RemoveTrashcan();
						health--;
						hitWithSwipe = true;
					}
					break;
				
				// For example, with health 3 the first hit plays Remove1 and drops health to 2.
				// The second hit leaves the protector count if the shield was cast, removes the
				// manager shield when the count falls below one, and drops health to 1. The third
				// hit kills.
				case (Enemy.Type.Protector) :
					if (health == 1)
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					else if (health == 2)
					{
						if (shieldCast) EnemyManager.numberOfProtectorsInGame--;
						if (EnemyManager.numberOfProtectorsInGame < 1)
						{
							EnemyManager.Instance.RemoveShield();
						} 
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyProtectorRemove2");
						SoundManager.Instance.Play_ZombieProtectorHit();
						health--;
						protectorNoLonger = true;
					}
					else
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyProtectorRemove1");
						SoundManager.Instance.Play_ZombieProtectorHit();
						health--;
					}
					break;
				
				// Hitting a child ends the game. Nothing here stops the child or marks it
				// destroyed.
				case (Enemy.Type.Child) :
					SoundManager.Instance.Play_ChildKilled();
					Player.Instance.GameOver();
					break;
				
				// Nothing here marks the enemy destroyed, so each qualifying hit costs another
				// life.
				case (Enemy.Type.FlyAround) :
					Player.Instance.LoseLife();
					break;
				
				case (Enemy.Type.TutorialRegular) :
					// Needs a horizontal swipe: |X| of at least 0.05 with |Y| of at most 0.05.
					// With both distances 0 neither side holds, so a still press does nothing.
					if ((Player.Instance.swipingDistanceX >= 0.05f && Player.Instance.swipingDistanceY <= 0.05f && Player.Instance.swipingDistanceY >= -0.05f) || (Player.Instance.swipingDistanceX <= -0.05f && Player.Instance.swipingDistanceY <= 0.05f && Player.Instance.swipingDistanceY >= -0.05f))
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					break;
				
				case (Enemy.Type.TutorialLiquid) :
					if (health == 1)
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					else if ((Player.Instance.swipingDistanceX >= 0.2f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f))
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemySkateLeftToRightRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
						EnemyManager.Instance.GetComponent<Tutorial>().ChangeHandAnimation("TutorialHandClick");
					}
					else if ((Player.Instance.swipingDistanceX <= -0.2f && Player.Instance.swipingDistanceY <= 0.25f && Player.Instance.swipingDistanceY >= -0.25f))
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemySkateRightToLeftRemove");
						SoundManager.Instance.Stop_SkaterZombieMoving();
						SoundManager.Instance.Play_RemoveSkate();
						speed = speed * 0.5f;
						health--;
						hitWithSwipe = true;
						EnemyManager.Instance.GetComponent<Tutorial>().ChangeHandAnimation("TutorialHandClick");
					}
					break;
				
				case (Enemy.Type.TutorialDriver) :
					if (health == 1)
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					else if ((Player.Instance.swipingDistanceY >= 0.2f && Player.Instance.swipingDistanceX <= 0.25f && Player.Instance.swipingDistanceX >= -0.25f))
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyTrashRemove");
						SoundManager.Instance.Play_RemoveTrashcan();
						health--;
						hitWithSwipe = true;
						EnemyManager.Instance.GetComponent<Tutorial>().ChangeHandAnimation("TutorialHandClick");
					}
					break;
				
				case (Enemy.Type.TutorialProtector) :
					if (health == 1)
					{
						stopMoving = true;
						enemyDestroyed = true;
						coinsCounter++;
						if (coinsCounter == coinsSpawnRate)
						{
							Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
							coinsCounter = 0;
						}
						EnemyManager.Instance.CheckSlainEnemies();
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Destroy");
						SoundManager.Instance.Play_ZombieKilled();
						GetComponent<Collider2D>().enabled = false;
					}
					else if (health == 2)
					{
						if (shieldCast) EnemyManager.numberOfProtectorsInGame--;
						if (EnemyManager.numberOfProtectorsInGame < 1)
						{
							EnemyManager.Instance.RemoveShield();
						} 
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyProtectorRemove2");
						SoundManager.Instance.Play_ZombieProtectorHit();
						health--;
						// The tutorial's requiredToKill goes down at the shield stage, not at the
						// kill.
						EnemyManager.Instance.GetComponent<Tutorial>().requiredToKill--;
						protectorNoLonger = true;
					}
					else
					{
						stopMoving = true;
						transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("EnemyProtectorRemove1");
						SoundManager.Instance.Play_ZombieProtectorHit();
						health--;
					}
					break;
			}
		}
	}
	
	void EnemySetOnFire()
	{
		// Only during active play. Child, FlyAround and the tutorial types other than
		// TutorialProtector have no case, so fire does not harm them here.
		if (Player.playingActive)
		{
			if (!indestructible && !passedBound)
			{
				switch (enemyType) 
				{
				// Burns the protector in one step at any health, then applies the same count rule
				// as the other death paths.
				case(Enemy.Type.Protector) :
					protectorActive = false;
					GetComponent<Collider2D> ().enabled = false;
					stopMoving = true;
					transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Burn");
					SoundManager.Instance.Play_ZombieBurning();
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3(transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager. Instance.CheckSlainEnemies ();
					// The count is only decremented above health 1, because a protector at health
					// 1 was already removed by the tap that dropped it there, and once the shield
					// was cast, because the count grows only then.
					if (health > 1 && shieldCast) EnemyManager.numberOfProtectorsInGame--;
					if (EnemyManager.numberOfProtectorsInGame < 1)
					{
					EnemyManager.Instance.RemoveShield();
					}
					protectorNoLonger = true;
						break;
				
				case(Enemy.Type.TutorialProtector) :
					protectorActive = false;
					GetComponent<Collider2D> ().enabled = false;
					stopMoving = true;
					transform.Find("ObjectToDisable/AnimationHolder").GetComponent<Animator>().Play("Burn");
					SoundManager.Instance.Play_ZombieBurning();
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3(transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager. Instance.CheckSlainEnemies ();
					if (health > 1 && shieldCast) EnemyManager.numberOfProtectorsInGame--;
					if (EnemyManager.numberOfProtectorsInGame < 1)
					{
					EnemyManager.Instance.RemoveShield();
					} 
					protectorNoLonger = true;
						break;
				
				case(Enemy.Type.Regular) : 
				case(Enemy.Type.Running) : 
				case(Enemy.Type.ZigZag) :
				case(Enemy.Type.Armor) :
				case(Enemy.Type.Liquid) :
				case(Enemy.Type.Levitate) :
				case(Enemy.Type.Driver) :
					GetComponent<Collider2D> ().enabled = false;
					stopMoving = true;
					if (enemyType == Enemy.Type.ZigZag)
					{
						if (zigZagDirection == 0)
						{
							CancelInvoke("StartMovingHorizontal");
							transform.Find ("ObjectToDisable/FrontHolder/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
						}
						else if (zigZagDirection == 1)
						{
							transform.Find ("ObjectToDisable/RightSideHolder/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
						}
						else if (zigZagDirection == -1)
						{
							transform.Find ("ObjectToDisable/LeftSideHolder/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
						}
						SoundManager.Instance.Play_ZombieBurning();
					}
					else
					{
						if (enemyType == Enemy.Type.Liquid || enemyType == Enemy.Type.TutorialLiquid) SoundManager.Instance.Stop_SkaterZombieMoving();
						if (enemyType == Enemy.Type.FlyAround) SoundManager.Instance.Stop_FlyAroundZombieMoving();
						transform.Find ("ObjectToDisable/AnimationHolder").GetComponent<Animator> ().Play ("Burn");
						SoundManager.Instance.Play_ZombieBurning();
					}
					enemyDestroyed = true;
					coinsCounter++;
					if (coinsCounter == coinsSpawnRate)
					{
						Instantiate (coinPrefab, new Vector3 (transform.position.x, transform.position.y, coinPrefab.transform.position.z), Quaternion.identity);
						coinsCounter = 0;
					}
					EnemyManager.Instance.CheckSlainEnemies ();
					break;
				}
			}
			// This runs even when the burn was skipped: an active shield object is hidden and
			// indestructible is cleared, so a later Fire contact can burn the enemy.
			if (shield.gameObject.activeSelf)
			{
				shield.gameObject.SetActive(false);
				indestructible = false;
			} 

		}

	}
	
	public void SpeedBoostDetected()
	{
		StartCoroutine(ChangeSpeedBySpeedBoost());
	}
	
	/// <summary>
	/// Multiplies speed by a factor set per type, keeps it for boostSpeedDuration seconds, then
	/// divides it back. Types without a case keep factor 1 but still play the sound and block other
	/// boosts.
	/// </summary>
	IEnumerator ChangeSpeedBySpeedBoost()
	{
		float boostSpeedFactor = 1f;
		if (!boostActivated) 
		{
			switch (enemyType)
			{
			case Enemy.Type.Regular: 
				boostSpeedFactor = 2.5f;
				break;
			case Enemy.Type.Armor: 
				boostSpeedFactor = 3f;
				break;
			case Enemy.Type.Driver: 
				boostSpeedFactor = 2.5f;
				break;
			case Enemy.Type.Liquid:
				boostSpeedFactor = 2f;
				break;
			case Enemy.Type.ZigZag: 
				boostSpeedFactor = 2f;
				break;
			case Enemy.Type.Levitate:
				boostSpeedFactor = 3f;
				break;
			case Enemy.Type.Protector:
				boostSpeedFactor = 4.5f;
				break;
			case Enemy.Type.Running: 
				boostSpeedFactor = 2f;
				break;
			}
			boostActivated = true;
			// For example, Armor at speed 2 runs at 6 for 1 second. Dividing instead of restoring
			// a saved value keeps slow-time changes made during the boost: 6 slowed by 0.5 becomes
			// 3, and 3 divided by 3 ends at 1, which is 2 times 0.5.
			speed *= boostSpeedFactor;
			SoundManager.Instance.Play_SpeedBoostActivated();
			float t = 0f;
			while (t <= boostSpeedDuration)
			{
				t += Time.deltaTime;
				yield return null;
			}
			speed /= boostSpeedFactor;
			boostActivated = false;
		}
	}
	
	/// <summary>
	/// Scales speeds by the factor and divides durations by it. For example, 0.5 turns speed 4 into
	/// 2, the boost into 2 seconds and the FlyAround stay from 10 into 20 seconds. Calling again
	/// with 2 undoes 0.5. A factor of 0 sets the speeds to 0 and makes the divided durations
	/// infinite in float math.
	/// </summary>
	public void ChangeSpeedBySlowTime(float speedValue)
	{
		speed *= speedValue;
		startSpeedY *= speedValue;
		boostSpeedDuration /= speedValue;
		startTimeForChangeDirectionX /= speedValue;
		flyAroundEnemyCurrentDuration /= speedValue;
		flyAroundEnemyTotalDuration /= speedValue;
	}
}
