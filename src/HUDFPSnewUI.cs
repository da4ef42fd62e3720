/*
 * Shows a frame-rate readout on a UI Text. Each frame adds the instantaneous rate scaled by
 * timeScale, and every updateInterval seconds the average is displayed and colour-coded.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPSnewUI : MonoBehaviour {
	
	public float updateInterval = 0.5F;
	
	private float accum = 0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private Text guiText1 ;

	void Start()
	{
		timeleft = updateInterval;
		guiText1 = transform.GetComponent<Text>();
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// For example, 30 frames of 1/60 s at timeScale 1 give an accum of 1800, and 1800 / 30 =
		// 60 FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			guiText1.text = format;
			
			// Below 15 the text is red, below 25 it is yellow, and otherwise it is green.
			if(fps < 15)
					guiText1.color = Color.red;
			else if(fps < 25)
					guiText1.color = Color.yellow;
			else
				guiText1.color = Color.green;

			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
