/*
 * Switches to the _Splash scene whenever its public method is called.
 */
using UnityEngine;

public class IntroLoading : MonoBehaviour {

	public void LoadSpashScreen () {
	
		Application.LoadLevel("_Splash");
	}
}
