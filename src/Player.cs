using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	/// <summary>
	/// True only while a level is played: Play pressed, not paused and not over.
	/// </summary>
	public static bool playingActive = false;
	[HideInInspector]
	public bool playPressed_gameStarted;
	[HideInInspector]
	public bool canKill;
	[HideInInspector]
	public bool creatingFire;
	[HideInInspector]
	public int lives = 3;
	[HideInInspector]
	public bool swiped;
	// This frame's move of the finger while it is held.
	[HideInInspector]
	public float swipingDistanceX;
	[HideInInspector]
	public float swipingDistanceY;
	[HideInInspector]
	public float posX;
	[HideInInspector]
	public float posY;
	[HideInInspector]
	public float beginningPosX;
	[HideInInspector]
	public float beginningPosY;
	[HideInInspector]
	public float timeClicked;

	private static Player instance;

	public static Player Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(Player)) as Player;
			return instance;
		}
	}

	void Update()
	{
		// The finger touches enemies and spikes only while it is down in play.
		GetComponent<Collider2D>().enabled = playingActive && Input.GetMouseButton(0);
		if (!playingActive)
			return;

		Vector3 finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			transform.position = new Vector3(finger.x, finger.y, transform.position.z);
			beginningPosX = posX = finger.x;
			beginningPosY = posY = finger.y;
			timeClicked = Time.time;
			swiped = false;
			swipingDistanceX = swipingDistanceY = 0;
			if (GlobalVariables.fireTouchBought)
			{
				creatingFire = true;
				FireTouch fireTouch = transform.Find("FireTouch").GetComponent<FireTouch>();
				fireTouch.ResetInstance();
				fireTouch.InitializeInstance();
			}
			Tap(finger);
		}
		else if (Input.GetMouseButton(0))
		{
			swipingDistanceX = finger.x - posX;
			swipingDistanceY = finger.y - posY;
			if (swipingDistanceX != 0 || swipingDistanceY != 0)
				swiped = true;
			posX = finger.x;
			posY = finger.y;
			transform.position = new Vector3(finger.x, finger.y, transform.position.z);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			creatingFire = false;
		}
	}

	/// <summary>
	/// A lesson's ColliderClick takes the tap first, then an EnemiesBlocker; otherwise the enemies,
	/// friends and coins under the finger get it.
	/// </summary>
	void Tap(Vector2 point)
	{
		Collider2D[] touched = Physics2D.OverlapPointAll(point);
		if (System.Array.Exists(touched, c => c.name == "ColliderClick"))
		{
			EnemyManager.Instance.GetComponent<Tutorial>().expectingColliderClick = true;
			return;
		}
		if (System.Array.Exists(touched, c => c.name == "EnemiesBlocker"))
			return;
		foreach (Collider2D col in touched)
		{
			if (col.CompareTag("Enemy") || col.CompareTag("Friend"))
				col.SendMessage("ClickedMouseDown");
			else if (col.GetComponent<Coin>() != null)
				col.SendMessage("CoinClicked");
		}
	}

	public void LoseLife()
	{
		if (!playingActive)
			return;
		lives--;
		SoundManager.Instance.Play_LoseLife();
		// The display's clip calls AnimEvents.ReduceLife, which shows the new count.
		CanvasButtons.Instance.transform.Find("Header/Lives").GetComponent<Animator>().Play("LivesReduce");
		if (lives <= 0)
			GameOver();
	}

	public void GameOver()
	{
		playingActive = false;
		CanvasButtons.Instance.transform.Find("Popups/LevelFailedPopup").gameObject.SetActive(true);
		SoundManager.Instance.Play_LevelFailed();
	}
}
