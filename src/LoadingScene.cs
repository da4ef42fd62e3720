/*
 * Runs the loading screen. It shows a random gameplay tip with its matching image, plays the text
 * animation, and after 2.75 s loads whatever scene other code last stored in sceneToLoad. The
 * chosen message and sprite stay in statics for the next scene to read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {

	/// <summary>
	/// Other scenes set this before switching here; LastScene sets it to MainMenu.
	/// </summary>
	public static string sceneToLoad = "GameScene";
	public static string selectedMessageForNextScene;
	public static Sprite selectedImageForNextScene;

	/// <summary>
	/// Indexed in parallel with messages, so it needs at least as many sprites, in the same order.
	/// </summary>
	public Sprite [] sprites;

	private string [] messages = new string[]{
		"Tap on the zombie to kill it. Slide over multiple zombies to kill them all at the same time",
		"First destroy Armor Zombie's armor, then tap to kill it.",
		"Zombie Runner is very fast. Quickly tap or slide to kill it!",
		"Beware, Zig-Zag Zombie changes direction.",
		"Slide to remove Skater Zombie from the skate, then tap or slide to kill it.",
		"Slide upwards to remove the trash can, then tap or slide to kill it.",
		"Kill the Levitating Zombie while on the ground.",
		"Zombie Protector casts shields on others, tap it repeatedly to weaken it and remove the shields.",
		"The child is your friend, don't tap on it because you'll lose.",
		"Don't touch the Flying Zombie, it'll go away.",
		"Don't tap on spikes, they will harm you.",
		"Speed Boost field speeds up zombies for a short period of time.",
		"Portal teleports zombies near you.",
		"Mighty finger protects you from the spikes.",
		"Slide with fire touch activated to burn everything.",
		"Get Extra Lives powerup for 2 extra lives on that level.",
		"Use Laser superpower to burn zombies when they are near you.",
		"Use bomb superpower to destroy all zombies on the screen.",
		"Use Slow Time superpower to slow down all zombies temporarily.",
		"Tap on the coin to collect it before it disappears."
	};
	
	void Awake ()
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to 19 for the 20
		// messages.
		int currentRandom = UnityEngine.Random.Range(0,messages.Length);
		selectedMessageForNextScene = messages[currentRandom];
		selectedImageForNextScene = sprites[currentRandom];
		transform.Find("LoadingHolder/AnimationHolder/Text").GetComponent<Text>().text = selectedMessageForNextScene;
		transform.Find("LoadingHolder/AnimationHolder/Image").GetComponent<Image>().sprite = selectedImageForNextScene;

	}
	
	void Start () {
		transform.Find("LoadingHolder/AnimationHolder").GetComponent<Animator>().Play("LoadingTransitionTextArriving",0,0f);
		StartCoroutine(LoadGameScene());
	}
	
	private IEnumerator LoadGameScene()
	{
		// The fixed delay gives the transition and the tip time to be read before the scene
		// changes.
		yield return new WaitForSeconds(2.75f);
		
		Application.LoadLevel(sceneToLoad);
	}
}
