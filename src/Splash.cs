/*
 * Counts app launches in PlayerPrefs, then fills a progress bar over about four seconds before
 * loading the MainMenu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{

    Image progressBar;
    int appStartedNumber;
    float myProgress;
    float time;
    float step;
    float timeout = 4f;

    // Use this for initialization
    void Start()
    {
        // The fill per frame assumes 60 frames a second: 1/60/4 = 1/240, so 240 frames fill the
        // bar. At other frame rates the fill differs, and the closing assignment of 1 completes
        // it.
        step = 1f / 60f / timeout;

        if (PlayerPrefs.HasKey("appStartedNumber"))
        {
            appStartedNumber = PlayerPrefs.GetInt("appStartedNumber");
        }
        else
        {
            appStartedNumber = 0;
        }

        appStartedNumber++;
        PlayerPrefs.SetInt("appStartedNumber", appStartedNumber);

        progressBar = GameObject.Find("ProgressBarFill").GetComponent<Image>();
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {

        yield return new WaitForSeconds(0.2f);

        while (time <= timeout)
        {
            progressBar.fillAmount += step;
            yield return null;
            time += Time.deltaTime;
        }

        progressBar.fillAmount = 1;

        Application.LoadLevel("MainMenu");
    }
}
