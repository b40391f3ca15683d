/*
 * While canMove is true, moves the object back and forth along its local x axis by speed units per
 * frame. It reverses after travelling maxMovingDistance and switches which of the two fire objects
 * is shown at each turn.
 */
using UnityEngine;

public class MovingPad : MonoBehaviour {

    public float speed;
    public float maxMovingDistance;
    public GameObject fireLeft;
    public GameObject fireRight;
    float currentMovingDistance;
    bool isMoveRight;

    public bool canMove;

	// Use this for initialization
	void Start () {
        isMoveRight = true;
        currentMovingDistance = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Steps are per frame and not scaled by Time.deltaTime, so the pace follows the frame
		// rate.
		if (canMove)
        {
            if (isMoveRight)
            {
                transform.Translate(speed, 0, 0);
                // The distance counts up in both directions and resets at each turn. With speed
                // 0.25 and maxMovingDistance 1, the pad turns after 4 frames, 1 unit from where it
                // started, because the check runs after the move.
                currentMovingDistance += speed;
                if (currentMovingDistance >= maxMovingDistance)
                {
                    isMoveRight = false;
                    currentMovingDistance = 0;
                    fireLeft.SetActive(false);
                    fireRight.SetActive(true);
                }
            }
            else
            {
                transform.Translate(-speed, 0, 0);
                currentMovingDistance += speed;
                if (currentMovingDistance >= maxMovingDistance)
                {
                    isMoveRight = true;
                    currentMovingDistance = 0;
                    fireLeft.SetActive(true);
                    fireRight.SetActive(false);
                }
            }
        }
	}
}
