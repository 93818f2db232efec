/*
 * Moves an enemy forward with a constant rigidbody velocity along its up axis. Each frame it also
 * adds a sideways sine sway. The sway's starting direction comes from GameController's shared
 * startingDirection, read once when the ship starts.
 */
using UnityEngine;

public class CurveMovement : MonoBehaviour
{
    public float speed;
    private float xPos;
    private float modifier;
    private bool goLeftFirst;
    private Rigidbody2D rb2D;
    private GameController gameController;

    // Use this for initialization
    void Start ()
    {
        rb2D = GetComponent<Rigidbody2D> ();
        rb2D.velocity = transform.up * speed;
        xPos = 0;
        modifier = 0;
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        if (gameControllerObject != null) {
            gameController = gameControllerObject.GetComponent<GameController>();
            // If no GameController is found, goLeftFirst stays false and the sway runs with a
            // decreasing phase.
            goLeftFirst = gameController.GetStartingDirection();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // The phase changes by 0.05 per frame, not per second, so one full sway takes about 126
        // frames (2π / 0.05) and its timing depends on frame rate.
        xPos = Mathf.Sin (modifier);
        // Check which direction to curve
        if (goLeftFirst) {
            modifier += 0.05f;
        } else {
            modifier -= 0.05f;
        }
        // Translate is in local space, so the sway follows the ship's own right axis.
        transform.Translate (new Vector3 (xPos, 0, 0) * speed * Time.deltaTime);
    }
}
