/*
 * Drives the game end to end through Host, which loads a map string and runs text commands such as
 * clicks, key names and timed waits, then reads the resulting state through Engine, Time and
 * SceneManager. Play and Level set up each test, and One, Markers and At read or build the values
 * the assertions compare. Several tests call Host.Start more than once to compare two maps.
 * Parallel runs are turned off because every test reads and changes the same static state.
 * Commands sent straight to Host.Run after setup have their results left unchecked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the scenes and commands of the start (play/), then the rules they rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Starts afresh on the menu of a map and runs the commands, each of which must be taken.
    /// </summary>
    private static void Play(string map, params string[] commands)
    {
        Host.Start(map);
        foreach (string command in commands)
        {
            // A command counts as taken only when Run returns an empty string; any other text
            // fails the test at that command, and the rest never run.
            Assert.Equal("", Host.Run(command));
        }
    }

    /// <summary>
    /// Plays the commands in the map's first level.
    /// </summary>
    private static void Level(string map, params string[] commands)
    {
        // The start click goes first, so Level("#PI", "wait 0.1") runs Start("#PI"), then "click
        // StartButton.NextScene", then "wait 0.1".
        Play(map, new[] { "click StartButton.NextScene" }.Concat(commands).ToArray());
    }

    private static T One<T>() where T : Component
    {
        // Takes the first object in Engine.Objects order whose GetComponent<T> is not null, so
        // later matches are ignored; with no match, First throws and the test fails.
        return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    private static Vector3[] Markers()
    {
        // Positions keep Engine.Objects order; the tests read only index 0, which throws when no
        // object is named Marker.
        return Engine.Objects.Where(o => o.name == "Marker").Select(o => o.transform.position).ToArray();
    }

    private static Vector3 At(float x, float y)
    {
        // Z is always 0, so an equality check against At expects the compared position to lie at z
        // 0.
        return new Vector3(x, y, 0f);
    }

    [Fact]
    public void StartLoadsTheFirstLevel()
    {
        Play("#PI", "click StartButton.NextScene");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(One<PlayerController>().gameObject.activeSelf);
    }

    [Fact]
    public void FastModeLoadsAFastLevelThatShowsThePlayer()
    {
        // Two toggles must leave fastMode false; the second Play starts the map again and toggles
        // once before the start click, which must then load FastLevel1.
        Play("#PI", "click FastModeToggle.toggle", "click FastModeToggle.toggle");
        Assert.False(One<StartButton>().fastMode);
        Play("#PI", "click FastModeToggle.toggle", "click StartButton.NextScene");
        Assert.Equal("FastLevel1", SceneManager.GetActiveScene().name);
        Assert.True(One<PlayerController>().gameObject.activeSelf);
    }

    [Fact]
    public void TutorialPagesStayWithinFirstAndLastAndReopenWhereLeft()
    {
        // Prev on the first page must leave the counter at 0.
        Play("#PI", "click StartButton.StartTutorial", "click TutorialButtons.PrevTutorial");
        GameObject tutorial = One<StartButton>().tutorial;
        Assert.Equal(0, One<TutorialCounter>().counter);
        // Four Next clicks from page 0 would reach 4, but the counter must stop at 3.
        for (int page = 0; page < 4; page++)
        {
            Host.Run("click TutorialButtons.NextTutorial");
        }
        Assert.Equal(3, One<TutorialCounter>().counter);
        // One Prev from 3 gives page 2, which must be the only active child once the tutorial is
        // left and reopened.
        Host.Run("click TutorialButtons.PrevTutorial");
        Host.Run("click TutorialButtons.LeaveTutorial");
        Assert.False(tutorial.activeSelf);
        Host.Run("click StartButton.StartTutorial");
        Assert.True(tutorial.activeSelf);
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => tutorial.transform.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play("#PI", "click QuitButtin.QuitGame");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void MusicPlaysInTheMenuAndFromTheFirstKeyInALevel()
    {
        // With no commands the game stays on the menu, where the looper's audio must already be
        // playing.
        Play("#PI");
        Assert.True(One<TrackLooper>().audioSource.isPlaying);
        Level("#P#I", "space", "wait 0.1");
        Assert.True(One<PlayerController>().musicTrack.isPlaying);
    }

    [Fact]
    public void CamerasMatchTheWidthOrZoomToASquare()
    {
        Play("#PI", "wait 0.1");
        Camera menu = One<Camera>();
        Assert.Equal((10f, 120f, 1f), (menu.orthographicSize, menu.fieldOfView, menu.aspect));
        Level("#PI", "wait 0.1");
        Assert.Equal(2.8125f, One<Camera>().orthographicSize);
    }

    [Fact]
    public void TheFirstKeyUnfreezesTheLevelAndSetsTheDirection()
    {
        // The one-second wait must leave time frozen and the move point at (1, 1); a single "up"
        // must then both unfreeze time and move the point to (1, 2).
        Level("...\n#P#\nI", "wait 1");
        PlayerController player = One<PlayerController>();
        Assert.Equal((0f, true, At(1, 1)), (Time.timeScale, player.pressAnyKeyScreen.activeSelf, player.movePoint.position));
        Host.Run("up");
        Assert.Equal((1f, false, At(1, 2)), (Time.timeScale, player.pressAnyKeyScreen.activeSelf, player.movePoint.position));
        Assert.True(player.musicPlayer.activeSelf && player.nessieAnim.enabled && player.islandAnim.enabled);
    }

    [Fact]
    public void ThePlayerStepsEveryTwoBeatsInTheLastArrowUntilAWall()
    {
        // Right after "space" the point is at (2, 1); each 1.25 s wait then allows one more cell
        // up to (3, 1), where the point stays and the transform catches up.
        Level("#P..#\nI", "space");
        PlayerController player = One<PlayerController>();
        Assert.Equal(At(2, 1), player.movePoint.position);
        Host.Run("wait 1.25");
        Assert.Equal(At(3, 1), player.movePoint.position);
        Host.Run("wait 1.25");
        Assert.Equal((At(3, 1), At(3, 1)), (player.movePoint.position, player.transform.position));
        // "left" sends the next step back to (2, 1) and flips the sprite.
        Host.Run("left");
        Host.Run("wait 1.25");
        Assert.Equal(At(2, 1), player.movePoint.position);
        Assert.True(player.sprite.flipX);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Level("#P#I", "space", "escape");
        PlayerController player = One<PlayerController>();
        Assert.Equal((true, false, 0f), (player.pauseScreen.activeSelf, player.musicTrack.isPlaying, Time.timeScale));
        Host.Run("escape");
        Assert.Equal((false, true, 1f), (player.pauseScreen.activeSelf, player.musicTrack.isPlaying, Time.timeScale));
    }

    [Fact]
    public void AnEnemyOrASharkEndsTheRun()
    {
        Level("E#P#I", "space", "wait 1.5");
        PlayerController player = One<PlayerController>();
        Assert.True(player.gameOverScreen.activeSelf && player.gameOverAudio.isPlaying && player.endMovement);
        Assert.False(player.musicTrack.isPlaying || player.nessieAnim.enabled || !player.sprite.enabled);
        // A second map in the same test needs only the game-over screen, endMovement and a hidden
        // sprite.
        Level("#PH#I", "space", "wait 0.5");
        player = One<PlayerController>();
        Assert.True(player.gameOverScreen.activeSelf && player.endMovement);
        Assert.False(player.sprite.enabled);
    }

    [Fact]
    public void TheIslandWinsTheLevel()
    {
        Level("#PI#", "space", "wait 0.5");
        PlayerController player = One<PlayerController>();
        Assert.True(player.levelWinScreen.activeSelf && player.levelWinAudio.isPlaying);
        Assert.False(player.gameOverScreen.activeSelf);
    }

    [Fact]
    public void RestartPutsThePlayerAtTheFurthestCheckpoint()
    {
        // Three seconds must tick both checkpoints; Assert.Same then requires the restart to keep
        // that same CheckpointScript instance, with the player starting at (3, 1).
        Level("#P12H#\nI", "space", "wait 3");
        CheckpointScript handler = One<CheckpointScript>();
        Assert.True(handler.isChecked1 && handler.isChecked2 && handler.checkpoint1Anim.enabled && handler.checkpoint2Anim.enabled);
        Host.Run("click ResetButton.RestartScene");
        Assert.Same(handler, One<CheckpointScript>());
        Assert.Equal(At(3, 1), One<PlayerController>().transform.position);
    }

    [Fact]
    public void NextLevelDropsTheCheckpoints()
    {
        // Reaching Level2 must clear isChecked1, leave exactly one object tagged Checkpoint1 and
        // place the player at (1, 0).
        Level("#P1I#", "space", "wait 2", "click NextLevelButton.NextScene");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.False(One<CheckpointScript>().isChecked1);
        Assert.Single(Engine.Objects, o => o.tag == "Checkpoint1");
        Assert.Equal(At(1, 0), One<PlayerController>().transform.position);
        // A restart followed by the next-level click must still leave exactly one object tagged
        // "Checkpoint Handler" in Level2.
        Level("#P1H\n#.I.", "space", "wait 3", "click ResetButton.RestartScene", "down", "wait 0.5", "click NextLevelButton.NextScene");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Single(Engine.Objects, o => o.tag == "Checkpoint Handler");
    }

    [Fact]
    public void APatrolEnemyShuttlesWithItsMarkerOnTheLegsEnd()
    {
        Level("#P#I\nE", "space");
        EnemyMovement enemy = One<EnemyMovement>();
        // Before any wait the enemy's point is at (1, 0) and its marker at (2, 0); by 0.75 s the
        // transform reaches (1, 0) and the flip clears.
        Assert.Equal((At(1, 0), At(2, 0), true), (enemy.movePoint.position, Markers()[0], enemy.sprite.flipX));
        Host.Run("wait 0.75");
        Assert.Equal((At(1, 0), false), (enemy.transform.position, enemy.sprite.flipX));
        Host.Run("wait 0.5");
        // At 1.25 s in all, the point is at (2, 0) and the marker at (0, 0); 2.5 s later the two
        // have changed places.
        Assert.Equal((At(2, 0), At(0, 0)), (enemy.movePoint.position, Markers()[0]));
        Host.Run("wait 2.5");
        Assert.Equal((At(0, 0), At(2, 0)), (enemy.movePoint.position, Markers()[0]));
    }

    [Fact]
    public void AnOrangeJellyMovesTwiceThenRests()
    {
        Level("#P#I\nO", "space");
        EnemyMovement jelly = One<OrangeJellyScript>();
        Assert.Equal((At(1, 0), At(4, 0)), (jelly.movePoint.position, Markers()[0]));
        // At 3.75 s the jelly's point has moved only from (1, 0) to (2, 0); 2.5 s later it is at
        // (4, 0) with the marker at (0, 0), and 0.3 s more lets the transform arrive.
        Host.Run("wait 3.75");
        Assert.Equal(At(2, 0), jelly.movePoint.position);
        Host.Run("wait 2.5");
        Assert.Equal((At(4, 0), At(0, 0)), (jelly.movePoint.position, Markers()[0]));
        Host.Run("wait 0.3");
        Assert.Equal(At(4, 0), jelly.transform.position);
    }

    [Fact]
    public void APinkJellyTracesASquare()
    {
        Level("...#P#I\n\nJ", "space");
        EnemyMovement jelly = One<PinkJellyMovement>();
        Vector3[] path = new Vector3[8];
        // The point is sampled before each of eight waits of 1.25 s, so path[0] is its position
        // right after "space".
        for (int step = 0; step < 8; step++)
        {
            path[step] = jelly.movePoint.position;
            Host.Run("wait 1.25");
        }
        Assert.Equal(new[] { At(1, 0), At(2, 0), At(2, 1), At(2, 2), At(1, 2), At(0, 2), At(0, 1), At(0, 0) }, path);
        // The eight points trace the edge of the square from (0, 0) to (2, 2), and the marker ends
        // at its centre.
        Assert.Equal(At(1, 1), Markers()[0]);
    }

    [Fact]
    public void ASalmonHoldsEachEndAndFlipsAMoveTimeAfterTurning()
    {
        Level("#P#I\nS", "space");
        SalmonMovement salmon = One<SalmonMovement>();
        // After one wait the salmon reaches (2, 0) and the marker moves to (0, 0); it then holds
        // (2, 0) for another wait while flipX turns on, and only the third wait brings it back to
        // (1, 0).
        Assert.Equal((At(1, 0), At(3, 0), true), (salmon.movePoint.position, Markers()[0], salmon.fishAnimator.enabled));
        Host.Run("wait 1.25");
        Assert.Equal((At(2, 0), At(0, 0), false), (salmon.movePoint.position, Markers()[0], salmon.sprite.flipX));
        Host.Run("wait 1.25");
        Assert.Equal((At(2, 0), true), (salmon.movePoint.position, salmon.sprite.flipX));
        Host.Run("wait 1.25");
        Assert.Equal(At(1, 0), salmon.movePoint.position);
    }

    [Fact]
    public void APiranhaZigZags()
    {
        Level("#P#I\n\nZ", "space");
        PiranhaMovement1 piranha = One<PiranhaMovement1>();
        // The piranha starts at (1, 1), steps to (2, 0) on the first wait and is back at (1, 1)
        // two waits later.
        Assert.Equal((At(1, 1), At(2, 0), true), (piranha.movePoint.position, Markers()[0], piranha.fishAnimator.enabled));
        Host.Run("wait 1.25");
        Assert.Equal((At(2, 0), At(0, 0)), (piranha.movePoint.position, Markers()[0]));
        Host.Run("wait 2.5");
        Assert.Equal(At(1, 1), piranha.movePoint.position);
    }

    [Fact]
    public void TheSharksAnimationStartsAtTheFirstKey()
    {
        // No key follows the start click here, so the shark's animator can be checked both before
        // and after the first key.
        Level("#P#I\nH");
        Animator shark = One<SharkController>().sharkAnim;
        Assert.False(shark.enabled);
        Host.Run("space");
        Assert.True(shark.enabled);
    }

    [Fact]
    public void RestartWithoutCheckpoint2PutsThePlayerAtCheckpoint1OrItsOwnPlace()
    {
        // With only the first checkpoint passed, the restart must start the player at (2, 1); with
        // none passed, at (1, 1).
        Level("#P1H#\nI", "space", "wait 2", "click ResetButton.RestartScene");
        Assert.Equal(At(2, 1), One<PlayerController>().transform.position);
        Level("#PH#\nI", "space", "wait 1", "click ResetButton.RestartScene");
        Assert.Equal(At(1, 1), One<PlayerController>().transform.position);
    }

    [Fact]
    public void OnlyTheFirstEndingContactCounts()
    {
        // The enemy must reach (2, 0) within two seconds, yet the win screen must stay up and no
        // game-over screen appear.
        Level("EPI", "space", "wait 2");
        PlayerController player = One<PlayerController>();
        Assert.Equal(At(2, 0), One<EnemyMovement>().transform.position);
        Assert.True(player.levelWinScreen.activeSelf);
        Assert.False(player.gameOverScreen.activeSelf);
    }
}
