/*
 * Shows a character's instruction card in front of the camera while play is held. ShowInstruction
 * loads the prefab, parents it to the camera, fills in the message and sprite for the given
 * character, calls GameControlGui(false) on the motorcycle controller and hides the pause button.
 * OkayClicked reverses both and destroys the card. The static showing flag is true from the card's
 * Awake until OkayClicked.
 */
using UnityEngine;

public class LevelInstruction : MonoBehaviour {

    public tk2dSprite spriteCharacter;
    public tk2dTextMesh txtMessage;

    private Motorcycle_Controller mController;

    public static bool showing = false;
    /// <summary>
    /// Indexed by the GameCharacter value, so entries must follow the enum's order and cover every
    /// member; sprites are looked up by the member's name.
    /// </summary>
    public static string[] characterMessages =
    {
        "I need to go to HAAT today. Can you please take me there quickly?",
        "Patients in hospital are in critical condition. Please take me there.",
        "I have to attend a village meeting. But I am late. Take me there?",
        "Hey mama, I am late for school. Please take to school as fast as you can.",
        "Hey mama, I am late for school. Please take to school as fast as you can.",
        "There is an exam today at school. Can you please take me to school quickly?"
    };
	
	void Awake () {
        mController = FindObjectOfType(typeof(Motorcycle_Controller)) as Motorcycle_Controller;
        showing = true;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void OkayClicked()
    {
        mController.GameControlGui(true);
        InGameMenu iGameMenu = FindObjectOfType(typeof(InGameMenu)) as InGameMenu;
        iGameMenu.pauseButton.SetActive(true);
        showing = false;
        Destroy(gameObject);
    }

    public static void ShowInstruction(GameCharacter gChar)
    {
        // Placed 2 units along world z from the camera, then parented to it so it moves with the
        // view.
        GameObject instructionObj = Instantiate(Resources.Load("LevelInstruction"), Camera.main.transform.position + new Vector3(0f, 0f, 2f), Quaternion.identity) as GameObject;
        instructionObj.transform.parent = Camera.main.transform;

        LevelInstruction levelInstruction = instructionObj.GetComponent<LevelInstruction>();
        levelInstruction.txtMessage.text = MessageBox.GetLinedMsg( characterMessages[(int)gChar], 20);
        levelInstruction.spriteCharacter.SetSprite(gChar.ToString());

        Motorcycle_Controller mController = FindObjectOfType(typeof(Motorcycle_Controller)) as Motorcycle_Controller;
        mController.GameControlGui(false);
        mController.spriteSitting.SetSprite(gChar.ToString());

        InGameMenu iGameMenu = FindObjectOfType(typeof(InGameMenu)) as InGameMenu;
        iGameMenu.pauseButton.SetActive(false);
    }
}
