/*
 * Handles the home button on the final scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastScene : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Queues MainMenu with location 4 for the loading screen, hides the tip text and image, then
	/// plays the arriving transition; the scene itself is not loaded here.
	/// </summary>
	public void BtnHome_Click()
	{
		SoundManager.Instance.Play_DoorClose();

		LoadingScene.sceneToLoad = "MainMenu";
		GlobalVariables.mainMenuLocation = 4;
		
		transform.Find("LoadingHolder/AnimationHolder/Text").GetComponent<Text>().text = string.Empty;
		transform.Find("LoadingHolder/AnimationHolder/Image").gameObject.SetActive(false);
		transform.Find("LoadingHolder").gameObject.SetActive(true);
		transform.Find("LoadingHolder/AnimationHolder").GetComponent<Animator>().Play("LoadingTransitionArriving");
	}
}
