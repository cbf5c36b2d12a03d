/*
 * Collectible star. Awake restyles it as a glowing, rotating sprite on the "Star" layer and
 * removes its own AudioSource. Sound goes through one shared StarSoundMaker, which the first star
 * creates if none exists.
 */
using UnityEngine;

public class StarCollect : MonoBehaviour {
	public BoxCollider[] boxColliders;
	public CapsuleCollider[] capsuleColliders;
	public SphereCollider[] sphereColliders;
	
	void Awake () {
		
		gameObject.renderer.sortingLayerName = "Star";
		gameObject.renderer.sortingOrder = 5;
		
		GetComponent<tk2dSprite>().SetSprite("star -glowing");		
		GetComponent<tk2dSprite>().scale = new Vector3(0.67f, 0.67f, 1);
		
		//Animate the star
		gameObject.AddComponent<AutoRotate>();
		
		if(null != audio) {
			Destroy(audio);
		}
		
		StarSoundMaker ssm = FindObjectOfType(typeof(StarSoundMaker)) as StarSoundMaker;
		// Awake of the new instance sets StarSoundMaker.instance, so later stars find it and do
		// not create another.
		if(null == ssm) {
			Instantiate(Resources.Load("StarSoundMaker"));
		}
	}

	void Start () {
		boxColliders = GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<BoxCollider>();
		capsuleColliders = GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<CapsuleCollider>();
		sphereColliders = GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<SphereCollider>();
	}

	void OnTriggerEnter(Collider player) {
		// Only colliders with these bike or rider part names count; anything else passing through
		// is ignored.
		if(player.name == "front wheel" || player.name == "rear wheel" || player.name == "Box002" || player.name == "body" || player.name == "body trigger" || player.name == "Spine" || player.name == "LeftArm" || player.name == "LeftForeArm" || player.name == "RightArm" || player.name == "RightForeArm" || player.name == "Head" || player.name == "Hips" || player.name == "LeftUpLeg" || player.name == "LeftLeg" || player.name == "RightUpLeg" || player.name == "RightLeg" || player.name == "Sprite7") {

			// Each pickup adds 10 to the static score.
			Motorcycle_Controller.score += 10;
			StarSoundMaker.MakeSound();
			
			// The effect is removed after 0.5 s; the star itself is destroyed.
			Destroy(Instantiate(Resources.Load("EffectStarCollect"), transform.position, Quaternion.identity), 0.5f);
			Destroy(gameObject);
		}
	}
}
