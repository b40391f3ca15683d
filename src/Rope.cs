using UnityEngine;

/// <summary>
/// Holds ray and touch fields; its callbacks here take no action on touch or collision.
/// </summary>
public class Rope : MonoBehaviour {

    Ray ray;
    RaycastHit2D hit;
    Vector2 wp;
    Vector2 touchPos;
    Vector2 worldTouch;
    Vector2 phoneTouch;

	// Use this for initialization
	void Start ()
    {
        
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
    }
    
}
