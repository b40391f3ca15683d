using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it adds no start-up or frame work.
/// </summary>
public class GameScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
