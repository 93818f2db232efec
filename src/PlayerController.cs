using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boundary
{
    public float xMin, xMax, yMin, yMax;
}

public class PlayerController : MonoBehaviour
{
    private AudioSource audioSource;
    public GameObject powerUpSound;
    private bool isInvincible;
    public float tiltValue = 5.0f;
    public float speed;
    private int playerLevel;
    private GameController gameController;
    public ParticleSystem playerEngine;
    public Boundary boundary;

    public GameObject shot;
    public Transform[] shotSpawns;
    public Transform[] powerUpShotSpawns;
    public Transform[] maxLevelShotSpawns;
    public float fireRate;

    private float nextFire;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        playerLevel = 1;
        isInvincible = false;
        // This local shadows the playerEngine field, which keeps its inspector value.
        GameObject playerEngine = GameObject.FindWithTag("PlayerEngine");
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }
    }

    void Update()
    {
        // Shooting
        if (Input.GetButton("Fire1") && Time.time > nextFire)
        {
            // Shots fire at most once per fireRate seconds while Fire1 is held.
            nextFire = Time.time + fireRate;
            if (playerLevel == 1)
            {
                NormalTypeShot();
            }
            if (playerLevel == 2)
            {
                PowerUpTypeShot();
            }
            if (playerLevel == 3)
            {
                MaxTypeShot();
            }
            audioSource.Play();
        }
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        // Enemy bullets and the boss body destroy the ship at any level. Level loss applies only
        // to contacts handled by DestroyByContact.
        if (other.tag == "Enemy Bullet" || other.tag == "Boss")
        {
            // takine one life only
            playerEngine.Stop();
            Destroy(gameObject, 0f);
        }
    }

    // Method for normal shot (single shot)
    void NormalTypeShot() {
        Instantiate(shot, shotSpawns[0].position, shotSpawns[0].rotation);
    }

    // Method for power up shot (double shot)
    void PowerUpTypeShot()
    {
        for (int i = 0; i < powerUpShotSpawns.Length; i++)
        {
            Instantiate(shot, powerUpShotSpawns[i].position, powerUpShotSpawns[i].rotation);
        }
    }

    // Method for max power shot (triple shot)
    void MaxTypeShot()
    {
        for (int i = 0; i < maxLevelShotSpawns.Length; i++)
        {
            Instantiate(shot, maxLevelShotSpawns[i].position, maxLevelShotSpawns[i].rotation);
        }
    }

    public int GetPlayerLevel() {
        return playerLevel;
    }

    public void LevelUp() {
        playerLevel += 1;
        // Level is clamped to 1 to 3, matching the three shot types.
        if (playerLevel > 3) {
            playerLevel = 3;
        }
    }

    public void LevelDown()
    {
        playerLevel -= 1;
        if (playerLevel < 1)
        {
            playerLevel = 1;
        }
    }

    public void FirstPowerUp(Collider2D powerUp){
        // An odd level (1 or 3) takes the first power-up kind; even takes the second. At level 3
        // this pickup still fires PlayerLevelUp even though the level stays 3.
        if (playerLevel % 2 != 0)
        {
            Instantiate(powerUpSound, transform.position, transform.rotation);
            Destroy(powerUp.gameObject);
            gameController.PlayerLevelUp();
        }
        else
        {
            return;
        }
    }

    public void SecondPowerUp(Collider2D powerUp)
    {
        if (playerLevel % 2 == 0)
        {
            Instantiate(powerUpSound, transform.position, transform.rotation);
            Destroy(powerUp.gameObject);
            gameController.PlayerLevelUp();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Each call starts its own 1 s timer. Overlapping calls can clear the flag before the newest
    /// window has run its full second.
    /// </summary>
    public void GetTempInvicible() {
        StartCoroutine(CountDownTempInvincibility());
    }

    public bool GetTempInvicibleValue() {
        return isInvincible;
    }

    IEnumerator CountDownTempInvincibility() {
        isInvincible = true;
        yield return new WaitForSeconds(1.0f);
        isInvincible = false;
    }
}
