/*
 * Moves the player ship inside a rectangle, fires one shot per live spawn point while the fire
 * button is held, and keeps a weapon level from 1 to 3. The level decides how many shotSpawns
 * slots are live: Start and LevelUp add clones of slot 0, LevelDown destroys the top one, and
 * LevelCheck repositions them before each volley. A hit starts a blinking coroutine that sets a
 * temporary invincibility flag, which LevelDown checks.
 */
using System.Collections;
using UnityEngine;

public partial class PlayerController : MonoBehaviour
{
	public Boundary boundary;
	public float speed;
	public int playerLevel;

	/// <summary>
	/// While true, LevelDown ignores hits.
	/// </summary>
	private bool tempInvicible;
   
	private Rigidbody2D rb2D;
	private AudioSource audioSource;

	public GameObject shot;
	/// <summary>
	/// Slot i belongs to level i+1; slot 0 is the template the other slots are cloned from.
	/// </summary>
	public Transform[] shotSpawns;
	public float fireRate;
	private float nextFire;

	private GameController gameController;

	void Start()
	{
		tempInvicible = false;

		rb2D = GetComponent<Rigidbody2D>();
		audioSource = GetComponent<AudioSource>();

		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		if (gameControllerObject != null)
		{
			gameController = gameControllerObject.GetComponent<GameController>();
		}

		if (playerLevel > 3)
		{
			playerLevel = 3;
		}

		// At level 3 this calls CreateNewShotSpawn(2) and (3), filling slots 1 and 2.
		for(int i = 0; i < playerLevel; i++)
		{
			if(i != 0)
		      CreateNewShotSpawn(i + 1);
		}
	}

	void Update()
	{
		if (Input.GetButton("Fire1") && Time.time > nextFire)
		{
			// Spawns are re-placed on every volley so they follow the ship and match the level's
			// pattern.
			LevelCheck(playerLevel);
			nextFire = Time.time + fireRate;

			for(int i = 0; i < playerLevel; i++)
			{
				if(shotSpawns[i] != null)
				  Instantiate(shot, shotSpawns[i].position, shotSpawns[i].rotation);
			}				

			audioSource.Play ();
		}
	}

	// Updates the shotSpawn Object positions based on player level
	void LevelCheck(int playerLevel)
    {
		switch (playerLevel) {
		case 1: //Straight shot

			shotSpawns [0].position = transform.position + new Vector3 (0.0f, 0.3f, 0.0f);

			break;
		case 2: // Dual shot

			shotSpawns [0].position = transform.position + new Vector3 (-0.15f, 0.3f, 0.0f);
			shotSpawns [1].position = transform.position + new Vector3 (0.15f, 0.3f, 0.0f);
            shotSpawns [1].transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);

			break;
		case 3: // Triple Shot

			shotSpawns [0].position = transform.position + new Vector3 (0.0f, 0.3f, 0.0f);
			shotSpawns [0].transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);

			// Level 3 tilts the side spawns by 25 degrees each way so the volley fans out; level 2
			// keeps them parallel.
			shotSpawns [1].position = transform.position + new Vector3 (-0.15f, 0.3f, 0.0f);

			shotSpawns [1].transform.eulerAngles = new Vector3 (0.0f, 0.0f, 25.0f);

			shotSpawns [2].position = transform.position + new Vector3 (0.15f, 0.3f, 0.0f);
			shotSpawns [2].transform.eulerAngles = new Vector3 (0.0f, 0.0f, -25.0f);

			break;

		}
	}

    void FixedUpdate()
    {
		float moveHorizontal = Input.GetAxis ("Horizontal");
		float moveVertical = Input.GetAxis ("Vertical");

		Vector2 movement = new Vector2 (moveHorizontal, moveVertical);
		// Axis values lie in -1..1; the clamp afterwards keeps the ship inside boundary on every
		// physics step.
		rb2D.velocity = movement * speed;

		rb2D.position = new Vector2
		(
			Mathf.Clamp (rb2D.position.x, boundary.xMin, boundary.xMax),
			Mathf.Clamp (rb2D.position.y, boundary.yMin, boundary.yMax)
		);
    }

   public int GetPlayerLevel()
   {
       return playerLevel;
   }

	public void LevelUp()
	{
		if (playerLevel < 3)
		{
			playerLevel++;
			CreateNewShotSpawn(playerLevel);
			gameController.PlayerLevelUp();
		}
	}

	public void LevelDown()
	{
		if(!tempInvicible)
		{
		
			StartCoroutine(playerHitFlash());

			// The slot is nulled after the destroy so that Update's null check skips it.
			Destroy(shotSpawns[playerLevel - 1].gameObject);
			shotSpawns[playerLevel - 1] = null;
			playerLevel--;
			LevelCheck(playerLevel);
			
			gameController.PlayerLevelDown();
		}
	}

	void CreateNewShotSpawn(int pLevel)
	{
		Transform newShotSpawn = Instantiate (shotSpawns [0], shotSpawns [0].transform.position, shotSpawns [0].transform.rotation);
		newShotSpawn.parent = transform;
		// Parented to the ship so it moves with it.
		shotSpawns [pLevel - 1] = newShotSpawn;
	}
	
	private IEnumerator playerHitFlash()
	{
		// Five cycles of 0.3 s on and 0.3 s off give 3 s; the flag is set again with no yield
		// between cycles, so it stays true until the loop ends.
		for(int i = 0; i < 5; i++)
		{
			tempInvicible = true;
			GameObject.FindGameObjectWithTag("PlayerIcon").GetComponent<SpriteRenderer>().enabled = true;
			yield return new WaitForSeconds(0.3f); 
			GameObject.FindGameObjectWithTag("PlayerIcon").GetComponent<SpriteRenderer>().enabled = false;
			yield return new WaitForSeconds(0.3f);
			tempInvicible = false;
		}
		GameObject.FindGameObjectWithTag("PlayerIcon").GetComponent<SpriteRenderer>().enabled = true;
	}
   
   public bool GetTempInvicibleValue()
   {
       return tempInvicible;
   }
}
