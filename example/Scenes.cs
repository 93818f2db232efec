// The host's part of the game: the scenes' objects and prefabs, set up as the scenes' inspectors
// would set them, and the menu buttons' onClick wiring.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Menu buttons by label, with the prompt they stand on and what a click calls.
    public static readonly Dictionary<string, (Button button, Canvas prompt, Action onClick)> buttons =
        new Dictionary<string, (Button, Canvas, Action)>();

    // The prefabs that several objects point at, one of each a scene.
    static GameObject playerExplosion, playerHitSound, enemyExplosion, powerUp;

    /// <summary>
    /// Register must run before Engine.Load, which looks scene names up in Engine.Scenes.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Main Menu"] = MainMenu;
        // The lambda drops Game's return value so it fits Action; Bullet Hell Mode builds the same
        // scene and then calls BulletHellModeActivated on its controller.
        Engine.Scenes["Normal Mode"] = () => Game();
        Engine.Scenes["Bullet Hell Mode"] = () => Game().BulletHellModeActivated();
    }

    // A disabled button, or one on a hidden prompt, does nothing; false for an unknown label.
    public static bool Click(string label)
    {
        // Any known label returns true even when nothing runs, so the caller reports only unknown
        // labels.
        if (!buttons.TryGetValue(label, out var entry))
            return false;
        if (entry.button.enabled && (entry.prompt == null || entry.prompt.enabled))
            entry.onClick();
        return true;
    }

    static void MainMenu()
    {
        // Drops the previous scene's buttons so their labels can't be clicked here.
        buttons.Clear();
        Menu menu = Make("Menu").AddComponent<Menu>();
        // Yes and No are children of this canvas and list it as their prompt, so Click and Screen
        // treat them as usable only while it is enabled.
        menu.quitMenu = Make("Quit Menu").AddComponent<Canvas>();
        menu.startNormalText = MenuButton("Start Normal Mode", null, menu.StartNormalMode);
        menu.startHellText = MenuButton("Start Bullet Hell Mode", null, menu.StartBulletHellMode);
        menu.exitText = MenuButton("Exit", null, menu.ExitPress);
        // Yes and No are kept only in buttons, not on the menu.
        MenuButton("Yes", menu.quitMenu, menu.ExitGame);
        MenuButton("No", menu.quitMenu, menu.NoPress);
    }

    static Button MenuButton(string label, Canvas prompt, Action onClick)
    {
        // With no prompt, the button is a top-level object at the origin.
        Button button = Make(label, parent: prompt?.transform).AddComponent<Button>();
        buttons[label] = (button, prompt, onClick);
        return button;
    }

    static GameController Game()
    {
        // With buttons empty, Program.Screen shows the game view instead of the menu.
        buttons.Clear();
        GameObject background = Make("Background");
        background.AddComponent<Renderer>();
        background.AddComponent<BGScroller>().scrollSpeed = 0.1f;
        // These prefabs must exist before any Contact call, which copies them from the static
        // fields when it runs; powerUp is needed before the enemies too.
        playerExplosion = Effect("Player Explosion");
        playerHitSound = Effect("Player Hit Sound");
        enemyExplosion = Effect("Enemy Explosion");
        powerUp = Body("Power-up", "PowerUP", 0.4f, 0.4f);
        powerUp.AddComponent<PowerUP>().pickUpSound = Effect("Pick Up Sound");
        powerUp.AddComponent<StraightMovement>().speed = -1.0f;
        Engine.Prefab(powerUp);

        // Score value 0 gives the bullet only the player's explosion and hit sound through
        // Contact.
        GameObject enemyBullet = Body("Enemy Bullet", "Enemy Bullet", 0.1f, 0.2f);
        enemyBullet.AddComponent<StraightMovement>().speed = -4.0f;
        Contact(enemyBullet, 0);
        Engine.Prefab(enemyBullet);

        // Three ships at x = 0.6 * i for i = -1, 0, 1, that is -0.6, 0 and 0.6, as children of the
        // wave box at the origin.
        GameObject waveA = Make("WaveBox A", "WaveBox A");
        for (int i = -1; i <= 1; i++)
        {
            GameObject ship = Body("Enemy A", "Enemy A", 0.5f, 0.5f, 0.6f * i, 0.0f, waveA.transform);
            ship.AddComponent<StraightMovement>().speed = -1.5f;
            Contact(ship, 10);
            WeaponController weapon = ship.AddComponent<WeaponController>();
            ship.AddComponent<AudioSource>();
            weapon.shot = enemyBullet;
            // The spawn point sits 0.3 below its ship, at (0.6, -0.3) for the right-hand ship.
            weapon.shotSpawn = Make("Shot Spawn", y: -0.3f, parent: ship.transform).transform;
            weapon.fireRate = 3.0f;
            weapon.delay = 1.0f;
        }
        // Enemy B is not part of a wave box; it is handed to the controller as its own prefab
        // below.
        GameObject enemyB = Body("Enemy B", "Enemy B", 0.5f, 0.5f);
        enemyB.AddComponent<CurveMovement>().speed = -1.5f;
        Contact(enemyB, 20);

        // The player is the only body left in the scene, at (0, -1); its icon, engine and shot
        // spawn children follow its moves.
        GameObject player = Body("Player", "Player", 0.5f, 0.5f, 0.0f, -1.0f);
        PlayerController playerController = player.AddComponent<PlayerController>();
        player.AddComponent<AudioSource>();
        Make("PlayerIcon", "PlayerIcon", parent: player.transform).AddComponent<SpriteRenderer>();
        playerController.playerEngine = Make("PlayerEngine", "PlayerEngine", parent: player.transform).AddComponent<ParticleSystem>();
        playerController.boundary = new Boundary { xMin = -2.2f, xMax = 2.2f, yMin = -1.5f, yMax = 4.0f };
        playerController.speed = 5.0f;
        playerController.playerLevel = 1;
        playerController.fireRate = 0.25f;
        // Three slots: the first is a point 0.3 above the player, at (0, -0.7); the other two are
        // null.
        playerController.shotSpawns = new[] { Make("Shot Spawn", y: 0.3f, parent: player.transform).transform, null, null };
        playerController.shot = Body("Player Bullet", "Player Bullet", 0.1f, 0.3f);
        playerController.shot.AddComponent<StraightMovement>().speed = 10.0f;
        playerController.powerUpSound = Effect("Power Up Sound");
        Engine.Prefab(playerController.shot);

        // A 5.2 by 9 box centred at (0, 2.5) covers x from -2.6 to 2.6 and y from -2 to 7, around
        // the player's limits; it has no body, so the engine tests it only against objects that
        // have one.
        GameObject boundary = Make("Boundary", "Boundary", 0.0f, 2.5f);
        boundary.AddComponent<DestroyByBoundary>();
        boundary.AddComponent<BoxCollider2D>().size = new Vector2(5.2f, 9.0f);

        // The GameController tag is what Program.Screen looks up to show the music.
        GameObject gameControllerObject = Make("Game Controller", "GameController");
        GameController gameController = gameControllerObject.AddComponent<GameController>();
        gameControllerObject.AddComponent<AudioSource>();
        // These clip names are what Screen prints as the music.
        gameController.backgroundMusic = new[] { new AudioClip { name = "Waves" }, new AudioClip { name = "Boss" } };
        // All texts but the multiplier start empty, and Screen lists a text only once it holds
        // something.
        gameController.scoreText = Text("Score Text");
        gameController.multiplierText = Text("Multiplier Text", "Multiplier: x1");
        gameController.bigMultiplierCenterText = Text("Big Multiplier Center Text");
        gameController.youGotHitText = Text("You Got Hit Text");
        gameController.goBackToMenuText = Text("Go Back To Menu Text");
        gameController.gameOverText = Text("Game Over Text");
        gameController.playerLevelText = Text("Player Level Text");
        gameController.weaponsUpgradedText = Text("Weapons Upgraded Text");
        // Prefab here also takes out wave A's ships and their spawn points; wave B is an empty
        // object with no ships.
        gameController.enemyShips = new[] { Engine.Prefab(waveA), Engine.Prefab(Make("WaveBox B", "WaveBox B")) };
        gameController.enemyB = Engine.Prefab(enemyB);
        gameController.boss = Boss(enemyBullet);
        // Fifteen segments at x = 0.2 * i - 1.4, from -1.4 for i = 0 to 1.4 for i = 14.
        gameController.bossLifeBar = Make("Boss Life Bar", "BossLifeBar");
        for (int i = 0; i < 15; i++)
            Make("Life Segment", x: 0.2f * i - 1.4f, parent: gameController.bossLifeBar.transform);
        Engine.Prefab(gameController.bossLifeBar);
        gameController.survivalTimer = 40.0f;
        gameController.spawnAValues = new Vector2(1.8f, 8.0f);
        gameController.spawnBValues = new Vector2(1.5f, 8.0f);
        gameController.waveCount = 3;
        gameController.spawnAWait = 2.0f;
        gameController.spawnBWait = 0.6f;
        gameController.startWait = 2.0f;
        gameController.roundWait = 4.0f;
        return gameController;
    }

    static GameObject Boss(GameObject enemyBullet)
    {
        GameObject root = Make("Boss");
        root.AddComponent<BossMovement>();
        GameObject body = Make("Boss Body", parent: root.transform);
        GameObject core = Make("Boss Core", "Boss", parent: body.transform);
        Boss boss = core.AddComponent<Boss>();
        // enemyExplosion is already set, since Game calls Boss after making the effects.
        boss.enemyExplosion = enemyExplosion;
        boss.bigFinalExplosion = Effect("Big Final Explosion");
        core.AddComponent<SpriteRenderer>();
        core.AddComponent<BoxCollider2D>();
        // With score value 0 the core gets only the player's explosion and hit sound.
        Contact(core, 0);
        Make("Boss Shield", "BossShield", parent: body.transform).AddComponent<SpriteRenderer>();
        foreach (string side in new[] { "Left", "Right" })
        {
            // Canons sit 1 to either side of the body and 0.3 below it, the left one at (-1,
            // -0.3).
            GameObject canon = Make("Boss " + side + " Canon", "Boss" + side + "Canon", side == "Left" ? -1.0f : 1.0f, -0.3f, body.transform);
            canon.AddComponent<BossCanon>().enemyExplosion = enemyExplosion;
            canon.AddComponent<SpriteRenderer>();
            canon.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            Contact(canon, 0);
            Make("Boss " + side + " Canon Shield", "Boss" + side + "CanonShield", parent: canon.transform).AddComponent<SpriteRenderer>();
        }
        GameObject gun = Make("Boss Gun", y: -0.5f, parent: body.transform);
        BossWeaponController weapon = gun.AddComponent<BossWeaponController>();
        gun.AddComponent<AudioSource>();
        weapon.shot = enemyBullet;
        // Eight spawn points at x = 0.2 * i - 0.7, from -0.7 to 0.7, under a gun 0.5 below the
        // body.
        weapon.shotSpawns = Enumerable.Range(0, 8).Select(i => Make("Shot Spawn", x: 0.2f * i - 0.7f, parent: gun.transform).transform).ToArray();
        weapon.fireRate = 1.5f;
        weapon.delay = 4.0f;
        // Prefab takes the root and its whole tree out of the scene, so none of the boss parts run
        // or can be found.
        return Engine.Prefab(root);
    }

    // A child's position is given from its parent's.
    static GameObject Make(string name, string tag = "Untagged", float x = 0.0f, float y = 0.0f, Transform parent = null)
    {
        // The tag defaults to "Untagged", which Screen leaves out of its counts.
        var obj = new GameObject(name) { tag = tag };
        // The position is worked out in world terms, because setting the parent afterwards doesn't
        // move the object.
        obj.transform.position = (parent == null ? new Vector3() : parent.position) + new Vector3(x, y, 0.0f);
        obj.transform.parent = parent;
        return obj;
    }

    static GameObject Body(string name, string tag, float width, float height, float x = 0.0f, float y = 0.0f, Transform parent = null)
    {
        GameObject obj = Make(name, tag, x, y, parent);
        // Each body starts with zero velocity; the engine tests collider pairs only when at least
        // one side has a Rigidbody2D.
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return obj;
    }

    static void Contact(GameObject obj, int scoreValue)
    {
        // The prefab fields are read now, so they must already be set.
        DestroyByContact contact = obj.AddComponent<DestroyByContact>();
        contact.scorevalue = scoreValue;
        contact.playerExplosion = playerExplosion;
        contact.playerHitSound = playerHitSound;
        // Score value 0 is used for the enemy bullet and the boss parts; these get no enemy
        // explosion or power-up.
        if (scoreValue == 0)
            return;
        contact.enemyExplosion = enemyExplosion;
        contact.powerUp = powerUp;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Make(name);
        effect.AddComponent<DestroyByTime>().lifeTime = 1.5f;
        effect.AddComponent<AudioSource>();
        return Engine.Prefab(effect);
    }

    static GUIText Text(string name, string text = "")
    {
        GUIText guiText = Make(name).AddComponent<GUIText>();
        guiText.text = text;
        return guiText;
    }
}
