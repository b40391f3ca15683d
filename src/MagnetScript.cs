/*
 * Turns activeLighting on when a 2D collider tagged "dart" or "blade" enters this object's
 * trigger, and turns it off when one leaves.
 */
using UnityEngine;

public class MagnetScript : MonoBehaviour {

    public GameObject activeLighting;

	// Use this for initialization
	void Start () {
		
	}

    void Update()
    {
        
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "dart" || other.gameObject.tag == "blade")
        {
            activeLighting.SetActive(true);
        }            
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Any tagged collider leaving turns the light off, even if another tagged one is still
        // inside.
        if (other.gameObject.tag == "dart" || other.gameObject.tag == "blade")
        {
            activeLighting.SetActive(false);
        }
    }

}
