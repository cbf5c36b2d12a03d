/*
 * Makes a popup modal. On enable it disables the BoxCollider of every tk2dUIItem outside itself,
 * except those in listItemCanBeClicked, and turns them back on when disabled. It also takes a z
 * slot in MessageBox.listPopupZs and centres itself on the first orthographic camera with that
 * camera's rotation. Disable(sec) deactivates it after a delay through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMenu : MonoBehaviour {
	private List<BoxCollider> listButtons = new List<BoxCollider>();
	public List<Collider> listItemCanBeClicked;

	void Awake() {
		transform.parent = Camera.main.transform;

		Vector3 pos = transform.localPosition;
		pos.x = 0;
		pos.y = 0;
		transform.localPosition = pos;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
		tk2dUIItem[] itemsFound = FindObjectsOfType(typeof(tk2dUIItem)) as tk2dUIItem[];
		Transform parentPop = transform;
		
		listButtons.Clear();
		
		foreach (tk2dUIItem item in itemsFound) {
			if (item.transform.IsChildOf(parentPop)) {
				continue;
			}
			
			BoxCollider bc = item.GetComponent<BoxCollider>();
			
			//포함된 아이템은 넘아가야지.
			if (null == bc || listItemCanBeClicked.Contains(bc)) {
				continue;
			}
		
			listButtons.Add(bc);
			
			bc.enabled = false;
		}
		
		int newPopupZ;
		// Each newly enabled popup sits one unit lower in z than the latest entry, giving -5, then
		// -6, then -7. OnDisable removes its own value by the int of its z.
		if (MessageBox.listPopupZs.Count == 0) {
			newPopupZ = -5;
		} else {
			newPopupZ = MessageBox.listPopupZs[MessageBox.listPopupZs.Count-1] - 1;
		}
		
		MessageBox.listPopupZs.Add(newPopupZ);
		Vector3 newPos = transform.position; newPos.z = newPopupZ;
		transform.position = newPos;

		if (MenuHandler.soundEnabled && null != audio && audio.enabled ) {
			audio.Play();
		}
		
		Camera camera = Camera.main;
		// The first orthographic camera found replaces Camera.main; its x, y and rotation are
		// copied while the popup keeps its new z.
		Camera[] cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
		foreach (Camera c in cameras) {
			if (c.isOrthoGraphic) {
				camera = c;
				break;
			}
		}
		//버튼의 위치가 카메라를 향하도록
		Vector3 vecCamPos = camera.transform.position;
		vecCamPos.z = parentPop.position.z;
		parentPop.position = vecCamPos;
		parentPop.eulerAngles = camera.transform.eulerAngles;
	}
	
	void OnDisable() {
		//refresh all buttons..
		foreach (BoxCollider bc in listButtons) {
			if (null != bc) bc.enabled = true;
		}
		
		listButtons.Clear();
		
		Vector3 newPos = transform.position; 
		MessageBox.listPopupZs.Remove((int)newPos.z);
		newPos.z = -5;
		transform.position = newPos;
	}
	
	private IEnumerator DisableAfterSec(float sec) {
		yield return new WaitForSeconds(sec);
		gameObject.SetActive(false);
	}
	
	public void Disable(float sec) {
		StartCoroutine(DisableAfterSec(sec));
	}
}
