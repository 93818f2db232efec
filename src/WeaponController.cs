/*
 * Gun that, after delay and then every fireRate seconds, turns its spawn toward the player found
 * at Start and fires one shot with a sound.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{

	public GameObject shot;
	public Transform shotSpawn;
	public float fireRate;
	public float delay;
	private AudioSource audioSource;

	private PlayerController playerController;

	void Start()
	{
		GameObject playerControllerObject = GameObject.FindGameObjectWithTag ("Player");
		if (playerControllerObject != null) {
			playerController = playerControllerObject.GetComponent<PlayerController> ();
		}
		audioSource = GetComponent<AudioSource> ();
		InvokeRepeating ("Fire", delay, fireRate);
	}
	
	void Fire ()
	{
		if (playerController != null) {
			Vector2 pos = new Vector2(playerController.transform.position.x - shotSpawn.transform.position.x, playerController.transform.position.y - shotSpawn.transform.position.y - 0.05f);
			float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
			// Adding 90 gives rotation 0 for a target straight below, since (0,-1) has an atan2 of
			// -90 degrees; the 0.05 aims slightly below the player's centre.
			shotSpawn.transform.eulerAngles = new Vector3(0, 0, angle + 90);

			Instantiate (shot, shotSpawn.position, shotSpawn.rotation);
			audioSource.Play ();
		}
	}

	
}
