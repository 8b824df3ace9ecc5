using UnityEngine;

public class KillTrail : MonoBehaviour {

	public float timestamp;
	public Vector3 direction;

	// Use this for initialization
	void Start () {
		timestamp = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Lives for just over 2 seconds, moving 30 units a second along direction, which is not
		// normalised here.
		if(Time.time - timestamp > 2){
			Destroy(gameObject);
		}

		transform.position += direction * Time.deltaTime * 30;
	}
}
