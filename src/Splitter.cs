using UnityEngine;


/// <summary>
/// Use this to exactly port an object between levels that are being split apart.
/// </summary>
public class Splitter : MonoBehaviour {

    /// <summary>
    /// Each entry records one player's pose and camera so the player can be placed exactly in the
    /// split-off level.
    /// </summary>
    [System.Serializable]
    public class Player
    {
        public Vector3 position;
        public Quaternion rotation;
        public GameObject camera;
    }

    void Start()
    {

    }

    void Update()
    {
  
    }

    public Player[] players;
}
