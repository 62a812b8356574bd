/*
 * Turns the object toward the main camera every frame and scales it with its depth, so it keeps
 * about the same size on screen.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	private Camera cam;
	public float size = 1f;
	void Start()
	{
		cam = Camera.main;
	}

	void LateUpdate () {
	    if(cam == null) {
	    	cam = Camera.main;
	    }
	        transform.LookAt(cam.transform,cam.transform.up);
	       transform.localScale = Vector3.one*CalculateGizmoScale(transform.position) * size;
	       Vector3 rotation = transform.localRotation.eulerAngles;
	       transform.localRotation = Quaternion.Euler(rotation);
	}


	float CalculateGizmoScale( Vector3 pos )
	{
	   //Zoom based on position and camera zoom
	   float height = Vector3.Dot( pos - cam.transform.position, cam.transform.forward );
	   float width = cam.pixelWidth;
	   float pixelHeight = cam.pixelHeight;
	   float pixelWidthHeight = Mathf.Sqrt( width * width + pixelHeight * pixelHeight ) * Mathf.Tan( cam.fieldOfView * Mathf.Deg2Rad );
	   // Depth along the camera's forward axis is divided by the screen diagonal in pixels times
	   // tan of the field of view, then multiplied by 100; the 0.0001 floor keeps the scale
	   // positive at or behind the camera.
	   return Mathf.Max( 0.0001f, height / pixelWidthHeight * 100 );
	}


}
