/*
 * A pickup that, when the player's collider enters its trigger, raises the player's weapon level,
 * adds points and removes itself; the player and game controller are looked up by tag once in
 * Start.
 */
using UnityEngine;

public class PowerUP : MonoBehaviour
{

	private GameController gameController;
	private PlayerController playerController;
	private AudioSource audioSource;
	public GameObject pickUpSound;


	void Start()
	{
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		GameObject playerObject = GameObject.FindWithTag ("Player");

		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController> ();

		}
		if (playerObject != null) {
			playerController = playerObject.GetComponent<PlayerController> ();

		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
        // Ignore triggers from objects that should not collect the power-up.
		if (other.tag == "Boundary" || other.tag == "WaveBox A" || other.tag == "WaveBox B" || other.tag == "Enemy A" || other.tag == "Enemy B" || other.tag == "Enemy Bullet" || other.tag == "Player Bullet") {
			return;
		}

		if (other.tag == "Player") {

			// Spawned as its own object, so it outlives this pickup's Destroy.
			Instantiate (pickUpSound, transform.position, transform.rotation);
			playerController.LevelUp ();
			// For example, a multiplier of 3 adds 150 points.
			gameController.AddScore (50 * gameController.GetMultiplier ());
			Destroy (gameObject);
		}
	}

}
