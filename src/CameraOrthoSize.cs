/*
 * Every frame sets the camera's orthographic size from the screen's shape. Wider than tall uses
 * landscapeOrthoSize; otherwise portraitOrthoSize is used, so a square screen counts as portrait.
 */
using UnityEngine;

public class CameraOrthoSize : MonoBehaviour {

    private Camera camera;

    public float landscapeOrthoSize;
    public float portraitOrthoSize;

	void Start () {

        camera = this.gameObject.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

        if (Screen.width > Screen.height)
        {
            camera.orthographicSize = landscapeOrthoSize;
        }
        else
        {
            camera.orthographicSize = portraitOrthoSize;
        }
	
	}
}
