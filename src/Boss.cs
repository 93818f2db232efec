/*
 * Runs the boss's life and vulnerability cycle. The boss starts with 15 life and can only be hurt
 * while both cannons are at zero life. That opens a 5-second window in which the shield sprite is
 * hidden and the body flashes red and white. When the window ends, the shield comes back and both
 * cannons are restored through RefreshCanonLife, which closes the window until they are destroyed
 * again. While vulnerable, each player bullet removes one life, removes one life-bar segment and
 * adds score. The last hit destroys the boss hierarchy and reports the win to GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Boss : MonoBehaviour {

    private int bossLife;
    private bool vulnerable;
    private bool flashingRedStarted;
    private float vulnerableTimer;
    private GameController gameController;
    private BossCanon leftCanon;
    private BossCanon rightCanon;
    private GameObject lifeBar;
    public GameObject enemyExplosion;
    public GameObject bigFinalExplosion;

    void Start () {
        bossLife = 15;
        vulnerable = false;
        flashingRedStarted = false;
        // Counts down only while both cannons are at zero and is reset to 5 when the window
        // closes.
        vulnerableTimer = 5.0f;
        GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
        GameObject leftCanonObject = GameObject.FindWithTag ("BossLeftCanon");
        GameObject rightCanonObject = GameObject.FindWithTag ("BossRightCanon");
        if (gameControllerObject != null) {
            gameController = gameControllerObject.GetComponent<GameController> ();
        }

        if (leftCanonObject != null) {
            leftCanon = leftCanonObject.GetComponent<BossCanon> ();
        }

        if (rightCanonObject != null) {
            rightCanon = rightCanonObject.GetComponent<BossCanon> ();
        }
    }

	void Update ()
    {
        // The cannons are used here without a null check, so both tagged cannon objects must exist
        // when the boss starts.
        if (leftCanon.GetCanonLife () == 0 && rightCanon.GetCanonLife () == 0) {
            vulnerableTimer -= Time.deltaTime;
            // With both cannons down, the timer goes 5 → 0 over five seconds. On the first frame
            // below zero the else branch resets everything, and the refreshed cannons (life 2)
            // stop further countdown.
            if (vulnerableTimer > 0.0f) {
                GameObject.FindWithTag("BossShield").GetComponent<SpriteRenderer>().enabled = false;
                vulnerable = true;
                // Guard keeps the flashing coroutine from being started again every frame. The
                // coroutine clears it when it ends, so later vulnerable windows flash again.
                if (!flashingRedStarted) {
                    StartCoroutine(FlashVulnerablePart());
                }
            }
            else {
                GameObject.FindWithTag("BossShield").GetComponent<SpriteRenderer>().enabled = true;
                vulnerable = false;
                vulnerableTimer = 5.0f;
                leftCanon.RefreshCanonLife();
                rightCanon.RefreshCanonLife();
            }
        }
	}

    void OnTriggerEnter2D(Collider2D other) {
        // Looked up on every hit rather than in Start, because GameController creates the life bar
        // 3 seconds after the boss.
        lifeBar = GameObject.FindWithTag ("BossLifeBar");

        if (vulnerable && other.tag == "Player Bullet") {
            Instantiate (enemyExplosion, other.transform.position, other.transform.rotation);
            Destroy (other.gameObject);
            bossLife -= 1;
            DecrementLifeBar ();
            // The reward scales with the current multiplier, e.g. 500 × 4 = 2000 points per hit.
            gameController.AddScore (500 * gameController.GetMultiplier());
            if (bossLife == 0) {
                Instantiate(bigFinalExplosion, transform.position, transform.rotation);
                // Destroys the grandparent, which removes the whole boss hierarchy, cannons
                // included.
                Destroy(transform.parent.transform.parent.gameObject);
                Destroy (lifeBar.gameObject);
                gameController.GameOverBoss ();
            }
        }
    }

    private IEnumerator FlashVulnerablePart() {
        flashingRedStarted = true;
        // vulnerable is only checked between full red/white cycles, so the colour may keep
        // flashing for up to two seconds after the window closes.
        while (vulnerable)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(1.0f);
            GetComponent<SpriteRenderer>().color = Color.red;
            yield return new WaitForSeconds(1.0f);
        }
        GetComponent<SpriteRenderer>().color = Color.white;
        flashingRedStarted = false;
    }

    private void DecrementLifeBar () {
        // Removes the last remaining child of the bar, so segments disappear from the end one hit
        // at a time.
        Destroy (lifeBar.transform.GetChild (lifeBar.transform.childCount - 1).gameObject);
    }
}
