// The start's scenes: it builds each scene's objects in code and sets the scripts' inspector fields, as a scene file
// would, with the stand-in for Unity's engine in stubs/.
using System;
using UnityEngine;

/// <summary>
/// Each public method builds one scene for Host, which registers it in Engine.Scenes; Engine.Frame
/// calls it right after removing the previous scene's root objects, so everything made here belongs
/// to the new scene and gets Start on that same frame.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// The layer of the walls, which the player's whatStopsMovement names.
    /// </summary>
    private const int wallLayer = 8;

    /// <summary>
    /// The menu is a hidden four-page tutorial, the start, fast-mode and quit buttons, shown music
    /// and a camera; StartButton.tutorial and FastModeToggle.start are what tie the buttons
    /// together.
    /// </summary>
    public static void BuildMenu()
    {
        GameObject tutorial = new GameObject("Tutorial");
        // Only Page1 starts active, so the tutorial opens on its first page when it is shown.
        for (int page = 0; page < 4; page++)
        {
            GameObject child = new GameObject("Page" + (page + 1));
            child.transform.parent = tutorial.transform;
            child.SetActive(page == 0);
        }
        TutorialButtons buttons = tutorial.AddComponent<TutorialButtons>();
        buttons.tutorialObj = tutorial;
        buttons.tutCounter = tutorial.AddComponent<TutorialCounter>();
        // The tutorial is hidden after its components are added, so its TutorialButtons and
        // TutorialCounter neither Start nor Update, and its pages are not active in the hierarchy,
        // until something sets it active.
        tutorial.SetActive(false);
        StartButton start = new GameObject("Start").AddComponent<StartButton>();
        start.tutorial = tutorial;
        new GameObject("FastMode").AddComponent<FastModeToggle>().start = start;
        new GameObject("Quit").AddComponent<QuitButtin>();
        // The menu music is shown, so its TrackLooper starts on the first frame.
        Music(true);
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Setaspec>().zoom = 2f;
    }

    /// <summary>
    /// One character a tile, top row first: # wall, P player, E O J S Z enemies, H shark, 1 2 checkpoints, I island.
    /// </summary>
    public static void BuildLevel(string map, bool fast)
    {
        // FindWithTag("Checkpoint Handler") looks this object up by its tag.
        new GameObject("Checkpoint Handler") { tag = "Checkpoint Handler" }.AddComponent<CheckpointScript>();
        // Normal levels get LevelSetup; a fast level instead hands the player to FastLevelSetup
        // further down.
        if (!fast)
        {
            new GameObject("LevelSetup").AddComponent<LevelSetup>();
        }
        // A prefab sits outside Engine.Objects and its components are never registered, so it
        // neither runs nor shows; enemies get it as targetPrefab, and Instantiate copies its
        // SpriteRenderer.
        GameObject marker = Engine.Prefab("Marker");
        marker.AddComponent<SpriteRenderer>();
        PlayerController player = null;
        Animator islandAnim = null;
        // TrimEnd keeps a final newline from making an empty last row; the TrimEnd below drops any
        // '\r' left by Windows line ends from each row's length.
        string[] rows = map.TrimEnd().Split('\n');
        for (int row = 0; row < rows.Length; row++)
        {
            for (int column = 0; column < rows[row].TrimEnd().Length; column++)
            {
                // Row 0 is the top: with 3 rows, the top row is at y = 2 and the bottom one at y =
                // 0; column is x, one unit a tile.
                Vector3 at = new Vector3(column, rows.Length - 1 - row, 0f);
                // Any other character, a space for one, leaves the tile empty.
                switch (rows[row][column])
                {
                    case '#':
                        // Layer 8 puts walls in the player's whatStopsMovement mask, 1 << 8 = 256.
                        Body("Wall", "Untagged", at).layer = wallLayer;
                        break;
                    case 'P':
                        player = Player(at);
                        break;
                    case 'E':
                        Enemy<EnemyMovement>("Enemy", at, marker);
                        break;
                    case 'O':
                        Enemy<OrangeJellyScript>("OrangeJelly", at, marker);
                        break;
                    case 'J':
                        Enemy<PinkJellyMovement>("PinkJelly", at, marker);
                        break;
                    case 'S':
                        // Salmon and piranha are the only enemies given a fishAnimator.
                        Fish(Enemy<SalmonMovement>("Salmon", at, marker));
                        break;
                    case 'Z':
                        Fish(Enemy<PiranhaMovement1>("Piranha", at, marker));
                        break;
                    case 'H':
                        GameObject shark = Body("Shark", "Shark", at);
                        shark.AddComponent<SharkController>().sharkAnim = Still(shark);
                        break;
                    case '1':
                    case '2':
                        // '1' gives the tag Checkpoint1. Raised half a tile, its circle is 0.5
                        // from a body on its own tile and 0.5 from one on the tile above, both
                        // under the 0.8 that touching needs.
                        string tag = "Checkpoint" + rows[row][column];
                        Still(Body(tag, tag, at + new Vector3(0f, 0.5f, 0f)));
                        break;
                    case 'I':
                        // If the map has several I, the player gets the animator of the last one.
                        islandAnim = Still(Body("Island", "Island", at));
                        break;
                }
            }
        }
        // Without a P the island animator goes unused and a fast level gets no FastLevelSetup.
        if (player != null)
        {
            player.islandAnim = islandAnim;
            if (fast)
            {
                // In a fast level the player starts inactive, so its scripts do not Start, and
                // FastLevelSetup holds its object.
                player.gameObject.SetActive(false);
                new GameObject("FastLevelSetup").AddComponent<FastLevelSetup>().player = player.gameObject;
            }
        }
        new GameObject("Camera").AddComponent<Camera>().gameObject.AddComponent<MatchWidth>();
    }

    /// <summary>
    /// Builds the player's body and every inspector field it needs: sprite, still animator,
    /// movePoint, wall mask, four screens, music and two sounds.
    /// </summary>
    private static PlayerController Player(Vector3 at)
    {
        GameObject body = Body("Player", "Player", at);
        PlayerController player = body.AddComponent<PlayerController>();
        player.sprite = body.AddComponent<SpriteRenderer>();
        player.nessieAnim = Still(body);
        player.movePoint = Point(body);
        player.whatStopsMovement = 1 << wallLayer;
        player.pressAnyKeyScreen = new GameObject("PressAnyKey");
        // Only PressAnyKey starts shown; Pause, GameOver and LevelWin start hidden.
        player.pauseScreen = Hidden(new GameObject("Pause"));
        player.gameOverScreen = Hidden(new GameObject("GameOver"));
        // Parented to GameOver, Restart is active in the hierarchy, and so clickable by the host,
        // only while GameOver is shown.
        new GameObject("Restart").AddComponent<ResetButton>().transform.parent = player.gameOverScreen.transform;
        player.levelWinScreen = Hidden(new GameObject("LevelWin"));
        new GameObject("NextLevel").AddComponent<NextLevelButton>().transform.parent = player.levelWinScreen.transform;
        // The level music starts inactive, so its TrackLooper does not start until musicPlayer is
        // set active.
        player.musicTrack = Music(false);
        player.musicPlayer = player.musicTrack.gameObject;
        player.gameOverAudio = new GameObject("GameOverSound").AddComponent<AudioSource>();
        player.levelWinAudio = new GameObject("WinSound").AddComponent<AudioSource>();
        return player;
    }

    /// <summary>
    /// An enemy with the fields' defaults, its movePoint, collider, sprite and the marker prefab.
    /// </summary>
    private static T Enemy<T>(string name, Vector3 at, GameObject marker) where T : EnemyMovement, new()
    {
        // Every enemy type is tagged Enemy; T must be EnemyMovement or derive from it, and the
        // new() constraint is what AddComponent asks for.
        GameObject body = Body(name, "Enemy", at);
        T enemy = body.AddComponent<T>();
        enemy.sprite = body.AddComponent<SpriteRenderer>();
        enemy.movePoint = Point(body);
        enemy.targetPrefab = marker;
        return enemy;
    }

    private static void Fish(SalmonMovement fish)
    {
        fish.fishAnimator = Still(fish.gameObject);
    }

    private static GameObject Body(string name, string tag, Vector3 at)
    {
        GameObject body = new GameObject(name) { tag = tag };
        body.transform.position = at;
        // Every body gets a collider, so Engine sends OnTriggerStay2D between any two bodies less
        // than 0.8 apart; bodies on neighbouring tiles, one unit apart, never touch.
        body.AddComponent<Collider2D>();
        return body;
    }

    /// <summary>
    /// A movePoint, the body's child on the body's tile.
    /// </summary>
    private static Transform Point(GameObject body)
    {
        // The point is placed before it is parented; the parent setter keeps this position, and
        // from then on moving the body moves the point too.
        GameObject point = new GameObject(body.name + "Point");
        point.transform.position = body.transform.position;
        point.transform.parent = body.transform;
        return point.transform;
    }

    private static Animator Still(GameObject owner)
    {
        Animator animator = owner.AddComponent<Animator>();
        // The animator is disabled, so the host's "animating" line leaves it out until a script
        // enables it.
        animator.enabled = false;
        return animator;
    }

    private static GameObject Hidden(GameObject screen)
    {
        screen.SetActive(false);
        return screen;
    }

    /// <summary>
    /// A TrackLooper with its AudioSource, so that the music plays when its object starts.
    /// </summary>
    private static AudioSource Music(bool shown)
    {
        GameObject music = new GameObject("Music");
        music.AddComponent<TrackLooper>();
        music.SetActive(shown);
        // The AudioSource is returned, and Player reads its gameObject for musicPlayer.
        return music.AddComponent<AudioSource>();
    }
}
