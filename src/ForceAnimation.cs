using UnityEngine;

public class ForceAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls the texture by -0.2 units a second along v. Calling material makes a per-object
		// copy of the material.
		GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0f, Time.time * -0.2f);
	}
}
