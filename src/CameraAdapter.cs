using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fits a height of the canvas reference onto the width of the screen.
/// </summary>
public class CameraAdapter : MonoBehaviour {

    public CanvasScaler canvasScaler;

	void Start ()
    {
        float heightOri = canvasScaler.referenceResolution.y;        
        float aspect = 1.0f * Screen.width / Screen.height;
        float halfHeightOri = GetComponent<Camera>().orthographicSize;
        float halfWidthOri = halfHeightOri * 2 * aspect;

        // If the view is narrower than that, the orthographic size grows. With reference height
        // 1920 and aspect 0.5 the size becomes 1920.
        if (halfWidthOri < heightOri)
        {
            halfHeightOri = heightOri / (aspect * 2);
            GetComponent<Camera>().orthographicSize = halfHeightOri;
        }
	}
}
