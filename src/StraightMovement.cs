using UnityEngine;

public class StraightMovement : MonoBehaviour
{
    public float speed;
    private Rigidbody2D rb2D;
    private int timesWrapped;

    // Use this for initialization
    void Start ()
    {
        rb2D = GetComponent<Rigidbody2D> ();
        // Velocity is set once. Wrapping moves the position without changing it, so the bullet
        // keeps its heading.
        rb2D.velocity = transform.up * speed;
        timesWrapped = 0;
	}

    public void IncrementTimesWrapped() {
        // Starts at 0 per bullet. DestroyByBoundary allows wraps while this is below 3.
        // Only player bullets keep a wrap count.
        if(tag == "Player Bullet")
        timesWrapped++;
    }

    public int GetTimesWrapped() {
        return timesWrapped;
    }
}
