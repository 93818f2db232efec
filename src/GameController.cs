/*
 * Holds the round's shared state (score, multiplier, game-over flag and survival timer) and drives
 * the HUD text and music. Start resets the state and launches SpawnWaves. SpawnWaves spawns random
 * enemies in rounds until the timer runs out or the game ends, then brings in the boss. Enemies,
 * bullets and the boss report back through AddScore, UpMultiplier, LoseMultiplier, GameOver and
 * GameOverBoss. Player level changes are read from PlayerController. After either game-over call,
 * pressing R reloads the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameController : MonoBehaviour
{
    public GameObject[] enemyShips;
    public GameObject enemyB;
    public GameObject boss;
    public GameObject bossLifeBar;

    private AudioSource audioSource;
    public AudioClip[] backgroundMusic;

    /// <summary>
    /// Counts down in Update. Wave spawning keeps starting new rounds only while it is zero or
    /// above.
    /// </summary>
    public float survivalTimer;
    public Vector2 spawnAValues;
    public Vector2 spawnBValues;
    public int waveCount;
    public float spawnAWait;
    public float spawnBWait;
    public float startWait;
    public float roundWait;
    /// <summary>
    /// Shared with CurveMovement, which reads it once when each formation ship starts.
    /// </summary>
    private bool startingDirection;

    public GUIText scoreText;
    public GUIText multiplierText;
    public GUIText bigMultiplierCenterText;
    public GUIText youGotHitText;
    public GUIText goBackToMenuText;
    public GUIText gameOverText;
    public GUIText playerLevelText;
    public GUIText weaponsUpgradedText;

    public bool bulletHellMode;

    private bool gameOver;
    private bool goToMenu;
    private int playerLevel;
    private int score;
    /// <summary>
    /// Starts at 1, doubles through UpMultiplier and resets to 1 through LoseMultiplier.
    /// </summary>
    private int multi;
    private PlayerController playerController;


    void Start()
    {   
        // Play sound
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = backgroundMusic[0];
        audioSource.loop = true;
        audioSource.Play();

        gameOver = false;
        goToMenu = false;
        goBackToMenuText.text = string.Empty;
        gameOverText.text = string.Empty;
        bigMultiplierCenterText.text = string.Empty;
        youGotHitText.text = string.Empty;
        weaponsUpgradedText.text = string.Empty;
        score = 0;
        multi = 1;
        GameObject playerControllerObject = GameObject.FindWithTag("Player");
        if (playerControllerObject != null)
        {
            playerController = playerControllerObject.GetComponent<PlayerController>();
        }
        // Used without a null guard, so the scene needs a tagged Player with a PlayerController.
        playerLevel = playerController.GetPlayerLevel();
        UpdateScore();
        UpdateLevelText();
        // SpawnWaves waits startWait before the first wave, so this extension makes the timer
        // measure time from the first wave. For example, 60 + 2 gives 60 seconds of waves after a
        // 2-second start.
        survivalTimer += startWait;
        StartCoroutine (SpawnWaves ());
    }

    void Update()
    {
        // Stops decrementing once negative, so the timer settles just below zero.
        if (survivalTimer >= 0.0f)
        {
            survivalTimer -= Time.deltaTime;
        }

        if (goToMenu) {
            // R only works after GameOver or GameOverBoss has set goToMenu.
            if (Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene("Main Menu");
            }
        }
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(startWait);
        // The condition is only checked after a full round of waveCount spawns, so spawning can
        // run past the timer by up to one round.
        while (survivalTimer >= 0 && gameOver == false)
        {
            for (int i = 0; i < waveCount; i++)
            {
                // Assumes at least two prefabs, because index 1 is read below.
                GameObject shipType = enemyShips[Random.Range(0, enemyShips.Length)];
                // Index 1 is treated as the formation container, and this is a reference
                // comparison against that prefab.
                if (shipType == enemyShips[1])
                {
                    // The formation spawns in its own coroutine, so this loop only waits roundWait
                    // while the formation's ships keep appearing.
                    StartCoroutine (SpawnEnemyB(shipType, enemyB));
                    yield return new WaitForSeconds(roundWait);
                }
                else
                {
                    // x is random within ±spawnAValues.x, while y is fixed at spawnAValues.y.
                    Vector2 spawnPosition = new Vector2(Random.Range(-spawnAValues.x, spawnAValues.x), spawnAValues.y);
                    Quaternion spawnRotation = Quaternion.identity;
                    Instantiate(shipType, spawnPosition, spawnRotation);
                    yield return new WaitForSeconds(spawnAWait);
                }   
            }
            yield return new WaitForSeconds(roundWait);
        }

        // GameOver forces the timer to 0 and sets the flag, so after a loss the loop ends and the
        // check below skips the boss.
        yield return new WaitForSeconds(startWait);
        if (gameOver == false)
        {
            StartCoroutine(SpawnBoss());
        }
    }

    IEnumerator SpawnEnemyB(GameObject shipType, GameObject ship)
    {
        Vector2 spawnPosition = new Vector2(Random.Range(-spawnBValues.x, spawnBValues.x), spawnBValues.y);
        Quaternion spawnRotation = Quaternion.identity;
        float randomNum = Random.Range(0f, 1f);
        // Below 0.5 gives true and 0.5 or more gives false, so the odds are even. A formation that
        // starts while another is still spawning overwrites the value for the remaining ships of
        // both.
        if (randomNum >= 0.5f)
        {
            startingDirection = false;
        }
        if (randomNum < 0.5f)
        {
            startingDirection = true;
        }
        GameObject WaveEnemyB = Instantiate(shipType, spawnPosition, spawnRotation);
        // The five ships are parented under the container, which is what lets DestroyByContact
        // detect the last survivor through its child count.
        for (int i = 0; i < 5; i++)
        {
            GameObject childObject = Instantiate(ship, spawnPosition, spawnRotation);
            childObject.transform.parent = WaveEnemyB.transform;
            yield return new WaitForSeconds(spawnBWait);
        }
    }

    IEnumerator SpawnBoss()
    {
        audioSource.clip = backgroundMusic[1];
        audioSource.Play();
        // The boss enters from y = 8. Its life bar appears 3 seconds later, and Boss finds it by
        // tag when it is first hit.
        Instantiate(boss, new Vector3(0.0f, 8.0f, 0.0f), Quaternion.identity);
        yield return new WaitForSeconds(3.0f);
        Instantiate(bossLifeBar, new Vector3(0.0f, 6.3f, 0.0f), Quaternion.identity);
    }

    public bool GetStartingDirection() {
        return startingDirection;
    }

    public void AddScore (int newScoreValue)
    {
        score += newScoreValue;
        UpdateScore ();
    }
    
    void UpdateScore()
    {
        scoreText.text = "Score: " + score;
    }

    public int GetMultiplier() {
        return multi;
    }

    void UpdateMultiplier() {
        StartCoroutine(showMultiplierCenter());
        multiplierText.text = "Multiplier: x" + multi;
    }

    public void UpMultiplier() {
        // Doubles each time: 1, 2, 4, 8.
        multi *= 2;
        UpdateMultiplier();
    }

    public void LoseMultiplier() {
        multi = 1;
        // After game over only the multiplier label resets, without the centre pop-up or the hit
        // message.
        if (gameOver == false)
        {
            StartCoroutine(showMultiplierCenter());
            StartCoroutine(playerHit());
        }
        multiplierText.text = "Multiplier: x" + multi;
    }

    IEnumerator showMultiplierCenter() {
        bigMultiplierCenterText.text = "x" + multi;
        bigMultiplierCenterText.enabled = true;
        yield return new WaitForSeconds(1.5f);
        bigMultiplierCenterText.enabled = false;
    }

    IEnumerator playerHit()
    {
        youGotHitText.text = "YOU GOT HIT !";
        youGotHitText.enabled = true;
        yield return new WaitForSeconds(1.5f);
        youGotHitText.enabled = false;
    }

    public void UpdateLevelText() {
        playerLevel = playerController.GetPlayerLevel();
        playerLevelText.text = "Player Level: " + playerLevel;
    }

    public void PlayerLevelUp() {
        playerLevel = playerController.GetPlayerLevel();
        UpdateLevelText();
        StartCoroutine(WeaponUpgrade(playerLevel));
    }

    public void PlayerLevelDown()
    {
        playerLevel = playerController.GetPlayerLevel();
        UpdateLevelText();
    }

    IEnumerator WeaponUpgrade(int playerLevel)
    {
        // Levels below 3 show the normal upgrade text and level 3 shows the max-level text. Any
        // higher level keeps whatever text was set before.
        if (playerLevel < 3)
        {
            weaponsUpgradedText.text = "Weapons Upgraded";
        }
        if (playerLevel == 3)
        {
            weaponsUpgradedText.text = "Weapon Upgraded To Max Level";
        }
        weaponsUpgradedText.enabled = true;
        yield return new WaitForSeconds(2.0f);
        weaponsUpgradedText.enabled = false;
    }

    public void BulletHellModeActivated() {
        bulletHellMode = true;
    }

    public bool GetBulletHellModeValue()
    {
        return bulletHellMode;
    }

    public void GameOver()
    {
        gameOverText.text = "Game Over!";
        gameOver = true;
        // Zeroing the timer together with the flag ends wave spawning after the current round and
        // prevents the boss from spawning.
        survivalTimer = 0.0f;
        if (gameOver)
        {
            goBackToMenuText.text = "Press 'R' to go back to the Main Menu";
            goToMenu = true;
        }
    }

    public void GameOverBoss()
    {
        // Unlike GameOver, this leaves survivalTimer alone, because spawning has already ended by
        // the time the boss can be defeated.
        gameOverText.color = Color.green;
        gameOverText.text = "Game Over!\nCongratulation!\nYou defeated\nthe boss !";
        gameOver = true;
        if (gameOver)
        {
            goBackToMenuText.color = Color.green;
            goBackToMenuText.text = "Press 'R' to go back to the Main Menu";
            goToMenu = true;
        }
    }
}
