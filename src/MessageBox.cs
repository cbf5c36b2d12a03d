/*
 * Builds and runs a modal popup. ShowMessageBox instantiates the MessageBox prefab from Resources,
 * and SetMessageBox wraps the texts and routes the accept and cancel buttons through tk2dUIItem's
 * SendMessage target and method name. AnimateItems slides the four edge item lists in from off
 * screen to positions recorded by SaveInitPos. Cancelled disables the child colliders, slides the
 * items out and lifts the panel. Update then drops the box below the camera and destroys or
 * deactivates it. OnEnable undoes the lift and the collider changes when a deactivated box is
 * shown again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBox : MonoBehaviour
{
    public tk2dTextMesh textMessage;
    public tk2dTextMesh textTitle;
    public tk2dUIItem buttonAccept;
    public tk2dUIItem buttonCancel;

	public AudioClip acSuccess;
	public AudioClip acFail;
	public AudioClip acGameOver;
	
	[HideInInspector] public Transform thisTransform;
	private bool isDestroying = false;
	
	public bool bDisableDuringDestroy;

	public tk2dSprite spritePic;
	
	private BoxCollider[] allColliders;
	
	public Transform panelTransform;
	
	public List<GameObject> listLeftItems;
	public List<GameObject> listRightItems;
	public List<GameObject> listTopItems;
	public List<GameObject> listBottomItems;
	
	private List<Vector3> listLeftItemInitPos = new List<Vector3>();
	private List<Vector3> listRightItemInitPos = new List<Vector3>();
	private List<Vector3> listTopItemInitPos = new List<Vector3>();
	private List<Vector3> listBottomItemInitPos = new List<Vector3>();
	private bool bInitPosSaved = false;
	
	public GameObject goRay;

	/// <summary>
	/// Shared stack of popup z values: PopupMenu pushes one when enabled, starting at -5 and then
	/// one less than the last entry, and removes its own value when disabled.
	/// </summary>
	public static List<int> listPopupZs = new List<int>();
	
	void Awake() {
		thisTransform = transform;
		//적응형 모잘 팝업 
		float devOrtho = Camera.main.orthographicSize/5f;
		Vector3 vecScale = thisTransform.localScale;
		vecScale *= devOrtho;
		thisTransform.localScale = vecScale;
		
		if (null != spritePic) {
			spritePic.gameObject.SetActive(false);
		}
		
		if (null != goRay) {
			goRay.SetActive(false);
		}
		
		if (null != buttonCancel) {
			//처음은 디폴트로 Cancel로 넣어줌.
			if (null == buttonCancel.sendMessageTarget || string.IsNullOrEmpty(buttonCancel.SendMessageOnClickMethodName)) {
				buttonCancel.sendMessageTarget = this.gameObject;
				buttonCancel.SendMessageOnClickMethodName = "Cancelled";
				
			}
		}
	}
	
	
	/// <summary>
	/// The picture sprite must be activated before SetMessageBox, which checks activeSelf to shift
	/// content down. Each clip plays only when the AudioSource and the clip exist and sound is
	/// enabled.
	/// </summary>
	public static MessageBox ShowMessageBox(MessageBoxEvent mbEvent, string title, string msg, string acceptButtonText="", GameObject target=null, string acceptMethod="", string cancelMethod="", Texture texPic=null) {
		GameObject go = GameObject.Instantiate(Resources.Load("MessageBox")) as GameObject;
		MessageBox mb = go.GetComponent<MessageBox>();
		
		if (null != texPic) {
			mb.spritePic.gameObject.SetActive(true);
		}
		
		mb.SetMessageBox(title, msg, acceptButtonText, target, acceptMethod, cancelMethod);
		
		switch (mbEvent) {
			case MessageBoxEvent.Success:
				if (null != mb.audio && null != mb.acSuccess && MenuHandler.soundEnabled) {
					mb.audio.PlayOneShot(mb.acSuccess);	
				}
				break;
			
			case MessageBoxEvent.Failed:
				if (null != mb.audio && null != mb.acFail && MenuHandler.soundEnabled) {
					mb.audio.PlayOneShot(mb.acFail);	
				}			
				break;
			
			case MessageBoxEvent.GameOver:
				if (null != mb.audio && null != mb.acGameOver && MenuHandler.soundEnabled) {
					mb.audio.PlayOneShot(mb.acGameOver);	
				}			
				break;
		}
		
		return mb;
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Records every edge item's world position once, and later calls return at once. AnimateItems
	/// indexes these lists in step with the item lists, so the item lists must not change size
	/// after this call.
	/// </summary>
	private void SaveInitPos() {
		if (bInitPosSaved) {
			return;
		}
		
		bInitPosSaved = true;
		
		for (int i=0; i<listLeftItems.Count; i++) {
			Vector3 pos = listLeftItems[i].transform.position;
			listLeftItemInitPos.Add(pos);
		}
		for (int i=0; i<listRightItems.Count; i++) {
			Vector3 pos = listRightItems[i].transform.position;
			listRightItemInitPos.Add(pos);
		}
		for (int i=0; i<listTopItems.Count; i++) {
			Vector3 pos = listTopItems[i].transform.position;
			listTopItemInitPos.Add(pos);
		}
		for (int i=0; i<listBottomItems.Count; i++) {
			Vector3 pos = listBottomItems[i].transform.position;
			listBottomItemInitPos.Add(pos);
		}
	}
	
	void Update () {
		//디스트로이 때에는 일단 제자리에 + 0.1이후로 기다렸다가 Destroy합니다.
		if (isDestroying && !LeanTween.isTweening(gameObject)) {
			Vector3 pos = (null == panelTransform) ? thisTransform.position : panelTransform.position;
			// While the panel is above the camera centre, the whole box tweens to 1.5 orthographic
			// sizes below the camera: camera y 0 with size 5 gives y -7.5. Once no tween runs, the
			// else branch finishes the removal.
			if (pos.y > Camera.main.transform.position.y + 0.01f) {
				LeanTween.moveY(gameObject, Camera.main.transform.position.y - Camera.main.orthographicSize*3/2f, 0.2f);
			} else {
				isDestroying = false;
				
				// With bDisableDuringDestroy the box is only deactivated, so it can be shown again
				// and OnEnable resets it.
				if (bDisableDuringDestroy) {
					gameObject.SetActive(false);
				} else {
					Destroy(gameObject);
				}
			}
		}	
	}

	#region 에셋스토어 양식 라인타입에 맞추어서..
	/// <summary>
	/// Greedy word wrap on spaces: when adding a word would exceed maxCharPerLine, a newline is
	/// appended and the same word is retried. With max 5, "aa bb cc" becomes "aa bb" plus a newline
	/// plus " cc". A single over-long word is still accepted because strPrev is empty, so the loop
	/// always advances.
	/// </summary>
	public static string GetLinedMsg(string msg, int maxCharPerLine) {
		int i=0;
		string[] words = msg.Split(new char[]{' '});
		string retMsg=string.Empty;
		string strTmp=string.Empty;
		
		while (i<words.Length) {
			string strPrev = strTmp;
			strTmp += (i != 0 ? " ":string.Empty) + words[i];

			if (strTmp.Length > maxCharPerLine && strPrev.Length > 0) {
				strTmp = string.Empty;
				retMsg += "\n";
			} else {
				retMsg += (i != 0 ? " ":string.Empty) + words[i];
				
				//전체 길이에서 \n이있는 경우에는 앞 문장은 더하지 않고..
				if (words[i].Contains("\n")) {
					string[] strAfterCR = words[i].Split(new char[]{'\n'});
					if (strAfterCR.Length > 1) {
						strTmp = strAfterCR[1];
					}
				}
				
				//줄개행으로 넣은 경우에만 그 다음 문장으로 넘어간다.. 단어 갯수를 체크해서 뒷문장으로 이동..
				i++;
			}
		}
		
		return retMsg;
	}
	#endregion
	
	/// <summary>
	/// Replaces the accept button with the FbLoginButton prefab at the same position and parent,
	/// copying its current click target and method, so it belongs after SetMessageBox has wired the
	/// accept button.
	/// </summary>
	public void SetFbLoginButton() {
		Vector3 vecPos = buttonAccept.transform.position;
		GameObject goButton= GameObject.Instantiate(Resources.Load("FbLoginButton"), vecPos, Quaternion.identity) as GameObject;
		tk2dUIItem btn = goButton.GetComponent<tk2dUIItem>();
		btn.transform.parent = buttonAccept.transform.parent;
		btn.sendMessageTarget = buttonAccept.sendMessageTarget; 
		btn.SendMessageOnClickMethodName = buttonAccept.SendMessageOnClickMethodName;
		Destroy(buttonAccept.gameObject);
		buttonAccept = btn;
		
	}
	
	public void SetMessageBox(string title, string msg, string acceptButtonText="", GameObject target=null, string acceptMethod="", string cancelMethod="") {
		textTitle.text = GetLinedMsg(title, 32);
		textTitle.Commit();
		
		textMessage.text = GetLinedMsg(msg, 32);
		textMessage.Commit();
		
		//사진이 있는 경우에는 버튼과 텍스트의 Y포지션을 1유닛씩 내려준당..
		if (spritePic.gameObject.activeSelf) {
			Vector3 vecPos = textMessage.transform.position;
			vecPos.y = thisTransform.position.y - 0.28f;
			textMessage.transform.position = vecPos;
			vecPos = buttonAccept.transform.position;
			vecPos.y -= 1;
			buttonAccept.transform.position = vecPos;
		}
		
		tk2dTextMesh textLabel = buttonAccept.GetComponentInChildren<tk2dTextMesh>();
		if (null != textLabel && null != acceptButtonText && 0 < acceptButtonText.Length) {
			textLabel.text = acceptButtonText;
			textLabel.Commit();
		}
		
		// The accept button calls the caller only when both target and acceptMethod are given;
		// otherwise it just closes the box through Cancelled. The cancel button below follows the
		// same rule.
		if (null != target && null != acceptMethod && 0 < acceptMethod.Length) {
			buttonAccept.sendMessageTarget = target;
			buttonAccept.SendMessageOnClickMethodName = acceptMethod;
		} else {
			buttonAccept.sendMessageTarget = this.gameObject;
			buttonAccept.SendMessageOnClickMethodName = "Cancelled";
		}
		
		if (null == cancelMethod || cancelMethod.Length == 0 || null == target) {
			buttonCancel.sendMessageTarget = this.gameObject;
			buttonCancel.SendMessageOnClickMethodName = "Cancelled";
		} else {
			buttonCancel.sendMessageTarget = target;
			buttonCancel.SendMessageOnClickMethodName = cancelMethod;
		}
		SaveInitPos();
	}
	
	
	
	void OnEnable() {
		// Cancelled lifts the panel, and resetting local y to 0 puts it back. allColliders stays
		// null until the first Cancelled.
		if (null != panelTransform) {
			Vector3 pos = panelTransform.localPosition;
			pos.y = 0;
			panelTransform.localPosition = pos;
		}
		
		if (allColliders != null) {
			foreach (BoxCollider bc in allColliders) {
				bc.enabled = true;
			}
		}
	}
	
	public void AnimateItems() {
		SaveInitPos();
		
		// This is half the visible world width of the orthographic camera. At 1280 by 720 with
		// size 5 it is about 8.89, so left items start near x -17.8.
		float width = Screen.width * Camera.main.orthographicSize/Screen.height;
		
		for (int i=0; i<listLeftItems.Count; i++) {
			Vector3 pos = listLeftItems[i].transform.position;
			pos.x = -width * 2;
			listLeftItems[i].transform.position = pos;
			
			LeanTween.moveX(listLeftItems[i], listLeftItemInitPos[i].x, 0.5f);
		}
		for (int i=0; i<listRightItems.Count; i++) {
			Vector3 pos = listRightItems[i].transform.position;
			pos.x = width * 2;
			listRightItems[i].transform.position = pos;

			LeanTween.moveX(listRightItems[i], listRightItemInitPos[i].x, 0.5f);
		}
		for (int i=0; i<listTopItems.Count; i++) {
			Vector3 pos = listTopItems[i].transform.position;
			pos.y = Camera.main.orthographicSize * 2;
			listTopItems[i].transform.position = pos;			

			LeanTween.moveY(listTopItems[i], listTopItemInitPos[i].y, 0.5f);
		}
		for (int i=0; i<listBottomItems.Count; i++) {
			Vector3 pos = listBottomItems[i].transform.position;
			pos.y = -Camera.main.orthographicSize * 2;
			listBottomItems[i].transform.position = pos;

			LeanTween.moveY(listBottomItems[i], listBottomItemInitPos[i].y, 0.5f);
		}
	}
	
	private void AnimateBack() {
		float width = Screen.width * Camera.main.orthographicSize/Screen.height;
		
		for (int i=0; i<listLeftItems.Count; i++) {
			LeanTween.moveX(listLeftItems[i], -width * 2, 0.3f);
		}
		for (int i=0; i<listRightItems.Count; i++) {
			LeanTween.moveX(listRightItems[i], width * 2, 0.3f);
		}
		for (int i=0; i<listTopItems.Count; i++) {
			LeanTween.moveY(listTopItems[i], Camera.main.orthographicSize * 2, 0.3f);
		}
		for (int i=0; i<listBottomItems.Count; i++) {
			LeanTween.moveY(listBottomItems[i], -Camera.main.orthographicSize * 2, 0.3f);
		}
	}

	public void Cancelled()
	{
		if (!gameObject.activeSelf) 
			return;
		
		// The colliders are stored so OnEnable can re-enable the same ones, and disabling them
		// blocks repeated clicks during the exit.
		allColliders = gameObject.GetComponentsInChildren<BoxCollider>();
		
		if (allColliders != null) {
			foreach (BoxCollider bc in allColliders) {
				bc.enabled = false;
			}
		}
		
		AnimateBack();
		
		isDestroying = true;
		
		// The panel, or the whole box if no panel is set, rises 2 units above the box origin in
		// 0.2 seconds. Update proceeds once gameObject itself has no running tween.
		LeanTween.moveY((panelTransform == null) ? gameObject : panelTransform.gameObject, thisTransform.position.y + 2f, 0.2f);
	}
	
	public void HideAllButtons() {
		buttonAccept.gameObject.SetActive(false);
		buttonCancel.gameObject.SetActive(false);
	}
}
