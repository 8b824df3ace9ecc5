using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a collider's role and records each collision its object takes part in, for
/// GameManager.handleCollisions to handle between beginProcessing and endProcessing.
/// </summary>
public class CollisionRule : MonoBehaviour {

	public class Pair {
		public GameObject first;
		public GameObject second;
		public Vector3 normal;
		public string type;
	}

	public bool canKill;
	public bool isPressurePlate;
	public bool isTarget;

	public static Pair[] pairs = new Pair[0];
	public static int pairCount;

	private static List<Pair> recorded = new List<Pair>();

	/// <summary>
	/// Hands the pairs recorded so far to the pass; pairs recorded during it wait for the next one.
	/// </summary>
	public static void beginProcessing(){
		pairs = recorded.ToArray();
		pairCount = pairs.Length;
		recorded.Clear();
	}

	public static void endProcessing(){
		pairs = new Pair[0];
		pairCount = 0;
	}

	// Both objects of a trigger hear of it, so a pair already recorded from the other side is skipped.
	private void record(GameObject other, Vector3 normal, string type){
		foreach(Pair pair in recorded){
			if(pair.type == type && (pair.first == other && pair.second == gameObject || pair.first == gameObject && pair.second == other)){ return; }
		}

		recorded.Add(new Pair{ first = gameObject, second = other, normal = normal, type = type });
	}

	void OnControllerColliderHit(ControllerColliderHit hit){
		record(hit.gameObject, hit.normal, "OnControllerColliderHit");
	}

	void OnTriggerEnter(Collider other){
		record(other.gameObject, Vector3.zero, "OnTriggerEnter");
	}

	void OnTriggerExit(Collider other){
		record(other.gameObject, Vector3.zero, "OnTriggerExit");
	}
}
