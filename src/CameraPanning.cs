/*
 * Pans an orthographic camera by touch or mouse drag and keeps its view inside the bounds of a
 * tk2d sprite layer. Each frame, the pointer movement since the last frame is scaled, capped and
 * applied opposite to the drag. CameraPosRecheck then clamps the position. At start, the camera
 * centres on the checkpoint of the saved running level. The static panning flag lets other scripts
 * switch dragging off.
 */
using UnityEngine;

public class CameraPanning : MonoBehaviour {

	Vector3 lastPosition;
	public float mouseSensitivity = 5f;
	float orthoSizeX;
	float orthoSizeY;
	float layerMinX;
	float layerMaxX;
	float layerMinY;
	float layerMaxY;
	public tk2dSprite spriteLayer;
	bool wasMousePressed;
	
	void Start()
	{
		panning = true;
		StartingCamPos();
		
	}

	void Update () 
	{
		if(panning)
		{
	        Vector3 tempDelta = Vector3.zero;

	        if (Application.platform == RuntimePlatform.Android|| Application.platform == RuntimePlatform.IPhonePlayer)
	        {
	            if (Input.touchCount > 0)
	            {
	                if(Input.GetTouch(0).phase == TouchPhase.Began)
	                    lastPosition = Input.GetTouch(0).position;
	                else
	                    tempDelta = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - lastPosition;
	            }
	        }
	        else
	        {
			    if (Input.GetMouseButton (0)) {
				    if (!wasMousePressed) 
					    lastPosition = Input.mousePosition;
				    else 
					    tempDelta = Input.mousePosition - lastPosition;
			    }
	        }
	        tempDelta.z = 0;

		    // Pixel deltas are divided by 1000 and capped at ±0.05 before sensitivity is applied.
		    // A 30 px drag moves the camera 0.15 units at sensitivity 5, and any drag of 50 px or
		    // more moves it 0.25.
		    if (tempDelta.sqrMagnitude > 0.0f) 
		    {
			        tempDelta.x = Mathf.Clamp(tempDelta.x / 1000.0f, -0.05f, 0.05f);
			        tempDelta.y = Mathf.Clamp(tempDelta.y / 1000.0f, -0.05f, 0.05f);

			        if (tempDelta.x != 0 || tempDelta.y != 0) 
			        {
				        Vector3 newPos = new Vector3(-tempDelta.x * mouseSensitivity, -tempDelta.y * mouseSensitivity, 0);
				        transform.Translate(newPos, Space.Self);

				        lastPosition = Input.mousePosition;
				        CameraPosRecheck();
			        }
			    }
		    }
		    // These run even while panning is off, so turning it back on measures from the current
		    // pointer rather than an old one.
		    lastPosition = Input.mousePosition;
		    wasMousePressed = Input.GetMouseButton (0);

	}
	public void CameraPosRecheck()
	{
		// Half the visible width and half the visible height in world units; the height term
		// reduces to orthographicSize.
		orthoSizeX = Screen.width * Camera.main.orthographicSize / Screen.height;
		orthoSizeY = Screen.height * Camera.main.orthographicSize / Screen.height;
		
		
		
		
		layerMinX = (spriteLayer.transform.position.x - spriteLayer.GetBounds().size.x * spriteLayer.transform.root.localScale.x / 2);
		layerMaxX = (spriteLayer.transform.position.x + (spriteLayer.GetBounds().size.x * spriteLayer.transform.root.localScale.x) / 2);
		
		layerMinY = (spriteLayer.transform.position.y - spriteLayer.GetBounds().size.y * spriteLayer.transform.root.localScale.y / 2);
		layerMaxY = (spriteLayer.transform.position.y + (spriteLayer.GetBounds().size.y * spriteLayer.transform.root.localScale.y) / 2);
		
		// Keeps the camera centre at least half a view inside the layer's edges. For example,
		// 1920x1080 at size 5 with a 40-unit-wide layer centred at 0 limits x to about
		// -11.11..11.11.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, (layerMinX + orthoSizeX ), (layerMaxX - orthoSizeX  )),
		                                      Mathf.Clamp(transform.position.y, (layerMinY + orthoSizeY ), (layerMaxY - orthoSizeY )),
			 								  -10);
	}
	
	void StartingCamPos()
	{
		int currentLevel = PlayerPrefs.GetInt("RunningLevel");
		GameObject camposObj = GameObject.Find("CheckPoint" + currentLevel);
		
		// If no checkpoint with that name exists, the camera keeps its position but is still
		// clamped.
		if(null != camposObj)
		{
			transform.position = new Vector3(camposObj.transform.position.x,camposObj.transform.position.y,transform.position.z);
		}
		
		CameraPosRecheck();
	}

	public static bool _panning;

	public static bool panning
	{
		set{_panning = value;}
		get{return _panning;}
	}
}
