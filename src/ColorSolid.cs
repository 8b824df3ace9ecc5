/*
 * Keeps this object visible and solid only while the selected split of the Character's
 * FPSInputController has the same colorId. At any other time it hides the MeshRenderer and turns
 * off every mesh, box or capsule collider. Start looks up the Character by name once, and Update
 * reads the controller again on every frame.
 */
using UnityEngine;

public class ColorSolid : MonoBehaviour {

	GameObject character;
	public int colorId = -1;

	// Use this for initialization
	void Start () {
		character = GameObject.Find("Character");
	}
	
	// Update is called once per frame
	void Update () {		
		FPSInputController controller = character.GetComponent<FPSInputController>();

		// With the default colorId of -1, the object stays hidden and passable unless the selected
		// split also has -1. Each collider type is null-checked on its own because an object may
		// carry only some of them.
		if(controller.splits[controller.selectedSplit].colorId != colorId){
			
			if(GetComponent<MeshCollider>() != null){ GetComponent<MeshCollider>().enabled = false; }
			if(GetComponent<BoxCollider>() != null){ GetComponent<BoxCollider>().enabled = false; }
			if(GetComponent<CapsuleCollider>() != null){ GetComponent<CapsuleCollider>().enabled = false; }

			if(GetComponent<MeshRenderer>() != null){ GetComponent<MeshRenderer>().enabled = false; }

		}else{

			if(GetComponent<MeshCollider>() != null){ GetComponent<MeshCollider>().enabled = true; }
			if(GetComponent<BoxCollider>() != null){ GetComponent<BoxCollider>().enabled = true; }
			if(GetComponent<CapsuleCollider>() != null){ GetComponent<CapsuleCollider>().enabled = true; }

			if(GetComponent<MeshRenderer>() != null){ GetComponent<MeshRenderer>().enabled = true; }
		}

	}
}
