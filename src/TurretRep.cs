/*
 * Rotates this UI element to follow a connected body's yaw each frame, and parents it under either
 * a body transform or a canvas depending on the turn flag.
 */
using UnityEngine;

public class TurretRep : MonoBehaviour
{
    public Transform bodyRep, canvas, connectedBody;
    private Transform prevTrans;
    public bool turn;
	// Use this for initialization
	void Start ()
    {
        if(turn == false)
        {
            this.transform.parent = bodyRep;
        }
        else
        {
            this.transform.parent = canvas;
        }
        prevTrans = connectedBody;
	}
	
	// Update is called once per frame
	void Update ()
    {

        // Negating the local yaw makes a clockwise turn seen from above show as a clockwise turn
        // on screen.
        GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -connectedBody.localEulerAngles.y);
	}

    /// <summary>
    /// Flips turn and reapplies the same parenting choice made in Start.
    /// </summary>
    public void changeState()
    {
        turn = !turn;
        if(turn == false)
        {
            this.transform.parent = bodyRep;
        }
        else
        {
            this.transform.parent = canvas;

        }
    }
}
