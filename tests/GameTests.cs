/*
 * Drives each scene that Scenes.Register sets up through Engine.Load, Engine.Step and Engine.Run,
 * then asserts on live objects, UI text, scene names and the quit flag. Play starts every test: it
 * resets the seeded randomness, the quit flag and the input, loads a scene, caches its
 * GameController and Player-tagged object in static fields, and runs one frame. Ship, EnemyA and
 * PowerUp read those fields, so they refer to whichever scene was loaded last. Place creates a
 * prefab and lets game time pass so that collisions and scripts act before the checks, and Shoot
 * and ClearCircleWave build on it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each feature played through the scenes as example/ builds them, on the engine stand-in's loop.
public class GameTests
{
    /// <summary>
    /// Null after a scene with no GameController-tagged object, such as the main menu, because of
    /// the ?. in Play.
    /// </summary>
    static GameController game;
    static GameObject player;

    /// <summary>
    /// Runs once before the first test touches the class, so every scene is registered before any
    /// Play.
    /// </summary>
    static GameTests() => Scenes.Register();

    // Loads a scene and runs its first frame; without waves, the game's wave spawning waits.
    static void Play(string scene, bool waves = true)
    {
        // Reseeding with the same value repeats the Random.Range sequence in each test, which
        // keeps spawn timing reproducible.
        Random.InitState(7);
        Engine.QuitRequested = false;
        Input.buttonsHeld.Clear();
        Input.axes.Clear();
        Engine.Load(scene);
        game = GameObject.FindWithTag("GameController")?.GetComponent<GameController>();
        if (game != null && !waves)
            game.startWait = 1000.0f;
        player = GameObject.FindWithTag("Player");
        Engine.Step();
    }

    /// <summary>
    /// Copied into an array, so objects destroyed later do not change a result already taken.
    /// </summary>
    static GameObject[] Live(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();
    static PlayerController Ship => player.GetComponent<PlayerController>();
    /// <summary>
    /// The first child of the first wave prefab, a template ship rather than one in play.
    /// </summary>
    static GameObject EnemyA => game.enemyShips[0].transform.GetChild(0).gameObject;
    static GameObject PowerUp => EnemyA.GetComponent<DestroyByContact>().powerUp;

    /// <summary>
    /// The returned reference compares equal to null once the engine destroys the object, which
    /// several tests check.
    /// </summary>
    static GameObject Place(GameObject prefab, Vector3 position, float seconds = 0.1f)
    {
        GameObject placed = Object.Instantiate(prefab, position, Quaternion.identity);
        Engine.Run(seconds);
        return placed;
    }

    // A player shot from just below the target.
    static GameObject Shoot(Transform target) => Place(Ship.shot, target.position + new Vector3(0.0f, -0.7f, 0.0f));

    /// <summary>
    /// Builds a circle wave from enemyShips[1] at y 4, holding two enemyB ships at x -1.2 and 1.2
    /// (2.4 * 0 - 1.2 and 2.4 * 1 - 1.2). It then shoots both, which the tests show leaves
    /// multiplier x2, score 60 and one power-up.
    /// </summary>
    static void ClearCircleWave()
    {
        GameObject wave = Object.Instantiate(game.enemyShips[1], new Vector3(0.0f, 4.0f, 0.0f), Quaternion.identity);
        GameObject[] ships = { Object.Instantiate(game.enemyB), Object.Instantiate(game.enemyB) };
        for (int i = 0; i < ships.Length; i++)
        {
            ships[i].transform.position = new Vector3(2.4f * i - 1.2f, 4.0f, 0.0f);
            ships[i].transform.parent = wave.transform;
        }
        // One frame runs with the ships in place before the first shot arrives.
        Engine.Step();
        foreach (GameObject ship in ships)
            Shoot(ship.transform);
    }

    [Fact]
    public void MenuOpensTheQuitPromptAndStartsEachMode()
    {
        Play("Main Menu");
        // The quit prompt starts hidden, and pressing Yes while it is hidden must not quit.
        var prompt = Scenes.buttons["Yes"].prompt;
        Assert.False(prompt.enabled);
        Assert.True(Scenes.Click("Yes"));
        Engine.Step();
        Assert.False(Engine.QuitRequested);

        // Exit shows the prompt and disables the other buttons, so the Start Normal Mode click
        // below leaves the scene as it was.
        Scenes.Click("Exit");
        Engine.Step();
        Assert.True(prompt.enabled);
        Assert.False(Scenes.buttons["Start Normal Mode"].button.enabled);
        Assert.False(Scenes.buttons["Exit"].button.enabled);
        Scenes.Click("Start Normal Mode");
        Engine.Step();
        Assert.Equal("Main Menu", Engine.Scene);
        Scenes.Click("No");
        Assert.False(prompt.enabled);
        Assert.True(Scenes.buttons["Exit"].button.enabled);

        Scenes.Click("Start Normal Mode");
        Engine.Step();
        Assert.Equal("Normal Mode", Engine.Scene);
        // The menu is loaded again because the scene has moved on to Normal Mode.
        Play("Main Menu");
        Scenes.Click("Start Bullet Hell Mode");
        Engine.Run(0.04f);
        Assert.Equal("Bullet Hell Mode", Engine.Scene);
        Assert.True(GameObject.FindWithTag("GameController").GetComponent<GameController>().GetBulletHellModeValue());

        Play("Main Menu");
        Scenes.Click("Exit");
        // Yes quits at once after Exit, with no frame in between.
        Scenes.Click("Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PlayerMovesWithinItsBoundaryAndFiresByLevel()
    {
        Play("Normal Mode", waves: false);
        // Each level fires that many bullets per volley. A power-up placed on the ship raises the
        // level before the next pass.
        for (int level = 1; level <= 3; level++)
        {
            // Held for less than the fire rate: one volley.
            GameObject[] before = Live("Player Bullet");
            Input.buttonsHeld.Add("Fire1");
            Engine.Run(0.2f);
            Input.buttonsHeld.Clear();
            GameObject[] volley = Live("Player Bullet").Except(before).ToArray();
            Assert.Equal(level, volley.Length);
            if (level < 3)
                Place(PowerUp, player.transform.position);
            else
            {
                // At level three the x velocities, once sorted, must be one left, one straight and
                // one right.
                float[] headings = volley.Select(b => b.GetComponent<Rigidbody2D>().velocity.x).OrderBy(x => x).ToArray();
                Assert.True(headings[0] < -1.0f && System.Math.Abs(headings[1]) < 0.01f && headings[2] > 1.0f);
            }
        }

        // Up and left are held for 1.5 s, which is enough to reach the corner, and the ship must
        // stop at the boundary's xMin and yMax to three decimals.
        Input.axes["Horizontal"] = -1.0f;
        Input.axes["Vertical"] = 1.0f;
        Engine.Run(1.5f);
        Input.axes.Clear();
        Engine.Step();
        Assert.Equal(Ship.boundary.xMin, player.transform.position.x, 3);
        Assert.Equal(Ship.boundary.yMax, player.transform.position.y, 3);
    }

    [Fact]
    public void WavesComeDuringTheSurvivalTimeThenTheBoss()
    {
        Play("Normal Mode");
        float start = Time.time;
        // Steps for up to 20 s of game time until some enemy fires.
        while (Live("Enemy Bullet").Length == 0 && Time.time < start + 20.0f)
            Engine.Step();
        Engine.Step();
        GameObject shot = Live("Enemy Bullet")[0];
        // The first enemy shot must start within 0.5 of an Enemy A ship.
        Assert.Contains(Live("Enemy A"), ship => Vector3.Distance(ship.transform.position, shot.transform.position) < 0.5f);
        Vector3 toPlayer = player.transform.position - shot.transform.position;
        Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
        // The cosine between the shot's velocity and the direction to the player must exceed 0.99,
        // so the shot is aimed within about 8 degrees.
        Assert.True((toPlayer.x * velocity.x + toPlayer.y * velocity.y) / (toPlayer.magnitude * ((Vector3)velocity).magnitude) > 0.99f);
        // With the player gone, no hit can end the run before the boss comes.
        Object.Destroy(player);

        var singles = new System.Collections.Generic.HashSet<GameObject>();
        var circles = new System.Collections.Generic.HashSet<GameObject>();
        bool fiveShips = false;
        while (GameObject.FindWithTag("Boss") == null && Time.time < start + 90.0f)
        {
            Engine.Step();
            singles.UnionWith(Live("WaveBox A"));
            circles.UnionWith(Live("WaveBox B"));
            // Records whether any circle wave held five ships in some frame.
            fiveShips |= Live("WaveBox B").Any(w => w.transform.childCount == 5);
        }
        Assert.True(singles.Count > 1 && circles.Count > 1 && fiveShips);
        // The boss must come between 42 and 60 s after the scene starts, and the music must switch
        // to the second clip.
        Assert.InRange(Time.time - start, 42.0f, 60.0f);
        AudioSource music = game.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.clip == game.backgroundMusic[1]);
    }

    [Fact]
    public void ShotsLeavingThePlayAreaGoOrWrapInBulletHellMode()
    {
        Play("Normal Mode", waves: false);
        // In Normal Mode a shot starting at y 6.5 is gone within 0.2 s.
        GameObject shot = Place(Ship.shot, new Vector3(0.0f, 6.5f, 0.0f), 0.2f);
        Assert.True(shot == null);

        Play("Bullet Hell Mode", waves: false);
        shot = Place(Ship.shot, new Vector3(0.0f, 6.5f, 0.0f), 0.0f);
        int wraps = 0;
        // Shots move up, so a frame where y falls counts as a wrap. The shot must wrap exactly
        // three times and then be destroyed, and the loop stops at 10 wraps.
        for (float y = 6.5f; shot != null && wraps < 10; Engine.Step())
        {
            wraps += shot.transform.position.y < y ? 1 : 0;
            y = shot.transform.position.y;
        }
        Assert.Equal(3, wraps);
    }

    [Fact]
    public void ShotsDestroyEnemiesForScoreAndTheLastDropsAPowerUp()
    {
        Play("Normal Mode", waves: false);
        ClearCircleWave();
        Assert.Equal("Multiplier: x2", game.multiplierText.text);
        Assert.Equal("Score: 60", game.scoreText.text);
        Assert.Single(Live("PowerUP"));

        // Of the three ships in this wave, only the last kill drops a power-up. The score then
        // rises by 60 to 120.
        GameObject wave = Place(game.enemyShips[0], new Vector3(0.0f, 4.0f, 0.0f));
        Transform[] ships = Enumerable.Range(0, 3).Select(wave.transform.GetChild).ToArray();
        Shoot(ships[0]);
        Shoot(ships[1]);
        Assert.True(ships[0] == null && ships[1] == null);
        Assert.Single(Live("PowerUP"));
        Shoot(ships[2]);
        Assert.Equal(2, Live("PowerUP").Length);
        Assert.Equal("Score: 120", game.scoreText.text);
    }

    [Fact]
    public void PowerUpRaisesTheLevelToThree()
    {
        Play("Normal Mode", waves: false);
        for (int pickUp = 1; pickUp <= 3; pickUp++)
        {
            GameObject powerUp = Place(PowerUp, player.transform.position);
            Assert.True(powerUp == null);
            // The level goes 2, 3, 3 over the three pickups, while the score still rises by 50 on
            // each one.
            Assert.Equal(System.Math.Min(pickUp + 1, 3), Ship.GetPlayerLevel());
            Assert.Equal("Score: " + 50 * pickUp, game.scoreText.text);
            if (pickUp == 1)
                Assert.True(game.weaponsUpgradedText.enabled && game.weaponsUpgradedText.text == "Weapons Upgraded");
        }
        Assert.Equal("Player Level: 3", game.playerLevelText.text);
    }

    [Fact]
    public void HitsCostALevelThenEndTheGameAtLevelOne()
    {
        Play("Normal Mode", waves: false);
        // The circle wave first raises the multiplier to x2, so the reset to x1 after a hit can be
        // seen.
        ClearCircleWave();
        Place(PowerUp, player.transform.position);
        Place(PowerUp, player.transform.position);
        GameObject enemyBullet = EnemyA.GetComponent<WeaponController>().shot;

        Place(enemyBullet, player.transform.position);
        Assert.Equal(2, Ship.GetPlayerLevel());
        Assert.Equal("Multiplier: x1", game.multiplierText.text);
        Assert.True(game.youGotHitText.enabled && game.youGotHitText.text == "YOU GOT HIT !");
        // A second bullet right after the first hit costs no level. The 3 s that follow let that
        // window pass before the enemy ship touches the player.
        Place(enemyBullet, player.transform.position, 3.0f);
        Assert.Equal(2, Ship.GetPlayerLevel());
        Place(EnemyA, player.transform.position);
        Assert.Equal(1, Ship.GetPlayerLevel());

        // A hit at level one destroys the player and ends the game, and R then returns to the main
        // menu.
        Place(enemyBullet, player.transform.position, 3.5f);
        Assert.True(player == null);
        Assert.Equal("Game Over!", game.gameOverText.text);
        Input.keysPressed.Add(KeyCode.R);
        Engine.Step();
        Assert.Equal("Main Menu", Engine.Scene);
    }

    [Fact]
    public void BossFallsAfterItsCannonsAndFifteenHits()
    {
        Play("Normal Mode", waves: false);
        // With the player removed, the boss's shots have nothing to hit.
        Object.Destroy(player);
        Place(game.boss, new Vector3(0.0f, 4.5f, 0.0f));
        GameObject lifeBar = Place(game.bossLifeBar, new Vector3(0.0f, 6.3f, 0.0f));
        // The cannon and shield tags are found only after the boss is placed.
        Transform left = GameObject.FindWithTag("BossLeftCanon").transform, right = GameObject.FindWithTag("BossRightCanon").transform;
        Transform core = GameObject.FindWithTag("Boss").transform;
        SpriteRenderer shield = GameObject.FindWithTag("BossShield").GetComponent<SpriteRenderer>();

        Shoot(left);
        Assert.Equal(2, left.GetComponent<BossCanon>().GetCanonLife());
        Engine.Run(3.5f);
        // Each round takes two hits on each cannon, which drops the shield, and then core hits: 3
        // in the first round and 12 in the second, 15 in all. After 3 hits the life bar holds 12
        // segments and the score is 1500.
        for (int round = 0; round < 2; round++)
        {
            foreach (Transform canon in new[] { left, right, left, right })
                Shoot(canon);
            Assert.Equal(0, right.GetComponent<BossCanon>().GetCanonLife());
            Assert.False(shield.enabled);
            for (int hit = 0; hit < (round == 0 ? 3 : 12); hit++)
                Shoot(core);
            if (round == 0)
            {
                Assert.Equal(12, lifeBar.transform.childCount);
                Assert.Equal("Score: 1500", game.scoreText.text);
                Assert.NotEmpty(Live("Enemy Bullet"));
                // While its shield is down, the boss's shots all stay within 3 units of its core.
                Assert.All(Live("Enemy Bullet"), shot => Assert.InRange(Vector3.Distance(shot.transform.position, core.position), 0.0f, 3.0f));
                // After 5 s the shield returns and a core hit no longer shortens the life bar, so
                // the second round must bring the cannons down again.
                Engine.Run(5.0f);
                Assert.True(shield.enabled);
                Shoot(core);
                Assert.Equal(12, lifeBar.transform.childCount);
            }
        }
        Assert.True(core == null && lifeBar == null);
        Assert.StartsWith("Game Over!\nCongratulation!", game.gameOverText.text);
    }

    [Fact]
    public void TouchingTheBossEndsTheGame()
    {
        Play("Normal Mode", waves: false);
        // Placing the boss on the player destroys the player and ends the game.
        Place(game.boss, player.transform.position);
        Assert.True(player == null);
        Assert.Equal("Game Over!", game.gameOverText.text);
    }

    [Fact]
    public void BackgroundScrollsWithGameTimeAndEffectsGoAfterTheirLifetime()
    {
        Play("Normal Mode", waves: false);
        // The pickup effect still exists after 1.4 s and is gone 0.2 s later.
        GameObject explosion = Place(PowerUp.GetComponent<PowerUP>().pickUpSound, new Vector3(), 1.4f);
        Assert.False(explosion == null);
        Engine.Run(0.2f);
        Assert.True(explosion == null);
        GameObject background = Engine.Objects.First(o => o.GetComponent<BGScroller>() != null);
        Vector2 offset = background.GetComponent<Renderer>().material.mainTextureOffset;
        // The texture's y offset must equal game time times scrollSpeed, to four decimals.
        Assert.Equal(Time.time * background.GetComponent<BGScroller>().scrollSpeed, offset.y, 4);
    }
}
