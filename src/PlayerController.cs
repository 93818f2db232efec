using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boundary
{
    public float xMin, xMax, yMin, yMax;
}

public partial class PlayerController : MonoBehaviour
{
    public GameObject powerUpSound;
    private bool isInvincible;
    public float tiltValue = 5.0f;
    public ParticleSystem playerEngine;

    public Transform[] powerUpShotSpawns;
    public Transform[] maxLevelShotSpawns;

    void OnTriggerEnter2D (Collider2D other)
    {
        // The boss body destroys the ship at any level. Enemy bullets and ships are handled by
        // DestroyByContact, which costs a level above level 1.
        if (other.tag == "Boss")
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

    IEnumerator CountDownTempInvincibility() {
        isInvincible = true;
        yield return new WaitForSeconds(1.0f);
        isInvincible = false;
    }
}
