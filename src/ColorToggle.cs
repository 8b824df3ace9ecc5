/*
 * Does the opposite of ColorSolid, but only for collision. When the selected split's colorId
 * matches this object's colorId, its mesh, box and capsule colliders turn off so the split can
 * pass through. For any other color they turn back on. Rendering is never touched.
 */
using UnityEngine;

public class ColorToggle : MonoBehaviour {

	GameObject character;
	public int colorId = -1;

	// Use this for initialization
	void Start () {
		character = GameObject.Find("Character");
	}
	
	// Update is called once per frame
	void Update () {		
		FPSInputController controller = character.GetComponent<FPSInputController>();

		// Example: a toggle with colorId 2 blocks every split except one whose colorId is 2.
		if(controller.splits[controller.selectedSplit].colorId == colorId){
			
			if(GetComponent<MeshCollider>() != null){ GetComponent<MeshCollider>().enabled = false; }
			if(GetComponent<BoxCollider>() != null){ GetComponent<BoxCollider>().enabled = false; }
			if(GetComponent<CapsuleCollider>() != null){ GetComponent<CapsuleCollider>().enabled = false; }

		}else{

			if(GetComponent<MeshCollider>() != null){ GetComponent<MeshCollider>().enabled = true; }
			if(GetComponent<BoxCollider>() != null){ GetComponent<BoxCollider>().enabled = true; }
			if(GetComponent<CapsuleCollider>() != null){ GetComponent<CapsuleCollider>().enabled = true; }
			
		}

	}
}
