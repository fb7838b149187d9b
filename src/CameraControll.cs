/*
 * Fits the orthographic camera to screens narrower than 16:9, either by enlarging its size in
 * Start or, in StartTemp, by letterboxing the viewport rect.
 */
using UnityEngine;

public class CameraControll : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float targetWDivHR = 1.77777778f;
		float currentWDivHR = (float)Screen.width/Screen.height;
		Debug.Log("w:"+Screen.width+"-H:"+Screen.height + "-rate:"+currentWDivHR);

		// The 0.11 margin spares screens close to 16:9; 4:3 gives 1.33 + 0.11 = 1.44, which is
		// below 1.78, so the size becomes 5.3.
		if (currentWDivHR + 0.11f < targetWDivHR) {
			Camera camera = GetComponent<Camera> ();
			camera.orthographicSize = 5.3f;
		}
	}

	void StartTemp () {
		float targetWDivHR = 1.77777778f;
		
		float currentWDivHR = (float)Screen.width/Screen.height;
		
		float fhr = currentWDivHR / targetWDivHR;
		
		Camera camera = GetComponent<Camera>();
		if (fhr < 1.0f)
		{
			
			
			Rect r = camera.rect;
			
			r.width = 1.0f;
			
			r.height = fhr;
			
			r.x = 0;
			
			r.y = (1.0f - fhr) / 2;
			
			camera.rect = r;
			
		}
		else
		{
			
			float wr = 1.0f / fhr;
			
			Rect r = camera.rect;
			
			r.width = wr;
			
			r.height = 1.0f;
			
			r.x = (1.0f - wr) / 2;
			
			r.y = 0;
			
			camera.rect = r;
			
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
