/*
 * Acts on every collider that leaves the play-area trigger. Normally the object is destroyed. In
 * bullet hell mode, player bullets instead reappear on the opposite side, up to three times each;
 * the count is kept on their StraightMovement.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
    private StraightMovement straightMovement;
    private GameController gameController;

    void OnTriggerExit2D(Collider2D other) {
        
        // Find GameController
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        // The controller is fetched on every exit, and the code below uses it without a null
        // check.
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }

        // Wrap player bullets in bullet hell mode, otherwise destroy
        if ((gameController.GetBulletHellModeValue() == true) && (other.tag == "Player Bullet"))
        {
            // Increment Wrapping Value and allow wrapping
            if (other.gameObject.GetComponent<StraightMovement>().GetTimesWrapped() < 3)
            {
                // Bullets leaving near a side edge (|x| ≥ 2.6) are mirrored in x as well, so they
                // come back on the opposite side.
                if (other.gameObject.transform.position.x >= 2.6f || other.gameObject.transform.position.x <= -2.6f)
                {
                    // y is reflected about 2.5 (y' = 5 − y): a bullet leaving at y = 6 reappears
                    // at y = −1, and one at x = 2.7 reappears at x = −2.7.
                    other.gameObject.transform.position = new Vector3(-1.0f * other.gameObject.transform.position.x, -1.0f * other.gameObject.transform.position.y + 5.0f, other.gameObject.transform.position.z);
                }
                else
                {
                    other.gameObject.transform.position = new Vector3(other.gameObject.transform.position.x, -1.0f * other.gameObject.transform.position.y + 5.0f, other.gameObject.transform.position.z);
                }
                // Counted after each wrap, so with counts 0, 1 and 2 a bullet wraps three times
                // and is destroyed on its fourth exit.
                other.gameObject.GetComponent<StraightMovement>().IncrementTimesWrapped();
            }
            else
            {
                Destroy(other.gameObject);
            }
        }
        else
        {
            Destroy(other.gameObject);
        }
    }
}
