/*
 * Controls one boss cannon. It has 2 life and a shield that stays up for 3.5 seconds after it
 * spawns. Once the shield drops, the cannon flashes and takes damage from player bullets. At zero
 * life its own shield returns and it stays inert. Boss polls GetCanonLife on both cannons and
 * calls RefreshCanonLife on each when its own vulnerable window ends, which restores life and
 * drops both shields again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossCanon : MonoBehaviour {

    private int canonLife;
    private bool canonVulnerable;
    public GameObject enemyExplosion;

	void Start () {
        canonLife = 2;
        canonVulnerable = false;
        // Each cannon instance switches both shield sprites, so either cannon alone sets up the
        // pair.
        GameObject.FindWithTag("BossRightCanonShield").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.FindWithTag("BossLeftCanonShield").GetComponent<SpriteRenderer>().enabled = true;
        StartCoroutine(ShieldUpAtEntrance());
    }
	
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player Bullet") {
            if (canonLife > 0) {
                // Bullets that arrive while the cannon is shielded, or after it reaches zero, are
                // neither destroyed nor counted here.
                if (canonVulnerable) {
                    canonLife -= 1;
                    Instantiate(enemyExplosion, other.transform.position, other.transform.rotation);
                    Destroy(other.gameObject);
                    if (canonLife == 0) {
                        canonVulnerable = false;
                        // The shield to restore is chosen by this cannon's own tag, so only the
                        // destroyed side gets shielded.
                        if (gameObject.tag == "BossRightCanon")
                            GameObject.FindWithTag("BossRightCanonShield").GetComponent<SpriteRenderer>().enabled = true;
                        if (gameObject.tag == "BossLeftCanon")
                            GameObject.FindWithTag("BossLeftCanonShield").GetComponent<SpriteRenderer>().enabled = true;
                    }
                }
            }
        }
    }

    private IEnumerator ShieldUpAtEntrance() {
        yield return new WaitForSeconds(3.5f);
        GameObject.FindWithTag("BossRightCanonShield").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.FindWithTag("BossLeftCanonShield").GetComponent<SpriteRenderer>().enabled = false;
        canonVulnerable = true;
        // Guards against the cannon having no life left when the entrance delay ends.
        if (canonLife > 0) {
            StartCoroutine (FlashVulnerablePart ());
        }
    }

    private IEnumerator FlashVulnerablePart() {
        // The loop ends once life reaches 0 and leaves the sprite white, which is why
        // RefreshCanonLife must start a new one.
        while (canonLife > 0)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(1.0f);
            GetComponent<SpriteRenderer>().color = Color.red;
            yield return new WaitForSeconds(1.0f);
        }
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    public int GetCanonLife() {
        return canonLife;
    }

    /// <summary>
    /// Boss only calls this after both cannons reach zero, so the earlier flashing loops have
    /// already ended and are not doubled up.
    /// </summary>
    public void RefreshCanonLife() {
        canonLife = 2;
        canonVulnerable = true;
        StartCoroutine(FlashVulnerablePart());
        GameObject.FindWithTag("BossRightCanonShield").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.FindWithTag("BossLeftCanonShield").GetComponent<SpriteRenderer>().enabled = false;
    }
}
