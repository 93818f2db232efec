/*
 * Settles contact between the object this script is on (enemies, enemy bullets, boss parts) and
 * whatever touches it. Three early-return filters skip pairs that should pass through each other.
 * Boss damage is left to Boss and BossCanon. Player contact either ends the game or costs a level.
 * Otherwise a player-bullet kill shows an explosion, may drop a power-up or raise the multiplier,
 * adds score and destroys both objects.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{
    public GameObject enemyExplosion;
    public GameObject playerExplosion;
    public GameObject playerHitSound;
    public GameObject powerUp;
    public int scorevalue;
    private GameController gameController;
    private PlayerController playerController;

    void Start()
    {
        GameObject gameControllerObject = GameObject.FindWithTag("GameController");
        GameObject playerControllerObject = GameObject.FindWithTag("Player");
        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
        }

        if (playerControllerObject != null) {
            playerController = playerControllerObject.GetComponent<PlayerController>();
        }
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        // Boundaries, wave containers, other enemies, enemy bullets and power-ups never trigger
        // destruction here. Player bullets ignore enemy bullets and each other.
        if (other.tag == "Boundary" || other.tag == "WaveBox A"|| other.tag == "WaveBox B" || other.tag == "Enemy A" || other.tag == "Enemy B" || other.tag == "Enemy Bullet" || other.tag == "PowerUP" || (other.tag == "Player Bullet" && gameObject.tag == "Enemy Bullet") || (other.tag == "Player Bullet" && gameObject.tag == "Player Bullet"))
        {
            return;
        }

        // Player bullets and boss parts pass through here, because Boss and BossCanon apply that
        // damage themselves.
        if ((other.tag == "Player Bullet" && (gameObject.tag == "Boss" || gameObject.tag == "BossLeftCanon" || gameObject.tag == "BossRightCanon")) || (gameObject.tag == "Player Bullet" && (other.tag == "Boss" || other.tag == "BossRightCanon" || other.tag == "BossLeftCanon")))
        {
            return;
        }

        // Enemy bullets never affect the boss's own parts.
        if ((other.tag == "Enemy Bullet" && (gameObject.tag == "Boss" || gameObject.tag == "BossLeftCanon" || gameObject.tag == "BossRightCanon")) || (gameObject.tag == "Enemy Bullet" && (other.tag == "Boss" || other.tag == "BossRightCanon" || other.tag == "BossLeftCanon")))
        {
            return;
        }

        if (other.tag == "Player") // Player ship was destroyed
        {
            // Touching any boss part kills the player at every level. The boss part survives
            // because of the return.
            if (gameObject.tag == "Boss" || gameObject.tag == "BossLeftCanon" || gameObject.tag == "BossRightCanon")
            {
                Instantiate(playerExplosion, other.transform.position, other.transform.rotation);
                Destroy(other.gameObject);
                gameController.GameOver();
                return;
            }
            else {
                // At level 1 any hit ends the game. The ship object itself is destroyed below,
                // together with this object.
                if (playerController.GetPlayerLevel() == 1)
                {
                    // The explosion appears at this object's position, not the ship's.
                    Instantiate(playerExplosion, transform.position, transform.rotation);
                    gameController.GameOver();
                }
                else {
                    // While temporarily invincible the hit does nothing. Either way the return
                    // keeps this enemy or bullet alive, so it can keep touching the player.
                    if (playerController.GetTempInvicibleValue()==false)
                    {
                        Instantiate(playerHitSound, transform.position, transform.rotation);
                        playerController.LevelDown();
                        gameController.LoseMultiplier();
                    }
                    return;
                }
            }
        }
        else if (enemyExplosion != null && other.tag == "Player Bullet") // Enemy ship was destroyed
        {
            // An enemy killed by a player bullet explodes only if an explosion prefab is assigned.
            Instantiate(enemyExplosion, transform.position, transform.rotation);
        }

        // Power Up Dropping
        if (other.tag == "Player Bullet" && gameObject.tag != "Enemy Bullet")
        {
            // A child count of 1 means this is the last surviving member of its wave container, so
            // the power-up drops where the final enemy dies.
            if (gameObject.transform.parent.childCount == 1)
            {
                if (gameObject.transform.parent.tag == "WaveBox A" || gameObject.transform.parent.tag == "WaveBox B")
                {
                    Instantiate(powerUp, gameObject.transform.position, gameObject.transform.rotation);
                }
            }
        }

        // Increasing multiplier value if wave of enemies reduced to 0 (only for enemy circle formation)
        if (gameObject.tag == "Enemy B")
        {
            // Clearing an entire Enemy B formation doubles the multiplier before this kill's score
            // is added, so the last kill already scores at the new rate.
            if (gameObject.transform.parent.childCount == 1)
            {
                gameController.UpMultiplier();
            }
        }

        // Destroy shooter and bullet and update score
        gameController.AddScore(scorevalue * gameController.GetMultiplier());
        // Score is scorevalue × multiplier, e.g. 100 × 2 = 200, and both objects are removed,
        // including the player ship in the level-1 case.
        Destroy(other.gameObject);
        Destroy(gameObject);
    }
}
