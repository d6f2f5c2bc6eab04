// The start: a text-mode host that does the engine's part with the stand-in for Unity's engine in stubs/. It loads the
// scenes that SceneBuilder makes, takes keys and clicks from standard input, runs frames and prints what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// dotnet run --project play -- [map file] &lt; commands
    /// </summary>
    public static void Main(string[] args)
    {
        Start(File.ReadAllText(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "level.txt")));
        Console.WriteLine(Describe());
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string said = Run(line);
            Console.WriteLine(said.Length > 0 ? said : Describe());
        }
        Console.WriteLine("the game has ended");
    }

    /// <summary>
    /// Starts afresh with the build list, as the build settings would give it, and loads scene 0.
    /// </summary>
    public static void Start(string map)
    {
        Engine.Reset();
        Screen.width = 1920;
        Screen.height = 1080;
        Engine.Scenes.Add(("Menu", SceneBuilder.BuildMenu));
        for (int level = 1; level <= 4; level++)
        {
            Engine.Scenes.Add(("Level" + level, () => SceneBuilder.BuildLevel(map, false)));
        }
        for (int level = 1; level <= 4; level++)
        {
            Engine.Scenes.Add(("FastLevel" + level, () => SceneBuilder.BuildLevel(map, true)));
        }
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// One command: a key held for one frame, `wait S` seconds of frames, or `click Type.Method`.
    /// Returns what it has to say, or "" when all went as asked.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && new[] { "right", "left", "up", "down", "escape", "space" }.Contains(words[0]))
        {
            Engine.Hold(words[0]);
            Engine.Frame();
            Engine.Hold();
            return "";
        }
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (int frame = (int)Math.Round(seconds * 60f); frame > 0 && !Engine.HasQuit; frame--)
            {
                Engine.Frame();
            }
            return "";
        }
        if (words.Length == 2 && words[0] == "click")
        {
            return Click(words[1]);
        }
        return "commands: right, left, up, down, escape, space, wait S, click Type.Method";
    }

    /// <summary>
    /// Calls the public method on the first behaviour of the type on an object active in the hierarchy, as a UI
    /// button would, then runs one frame.
    /// </summary>
    private static string Click(string target)
    {
        string[] parts = target.Split('.');
        Type type = typeof(PlayerController).Assembly.GetType(parts[0]);
        MethodInfo method = parts.Length == 2 ? type?.GetMethod(parts[1], Type.EmptyTypes) : null;
        Component button = method == null ? null : Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        if (button == null)
        {
            return "there is no " + target + " to click";
        }
        try
        {
            method.Invoke(button, null);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        Engine.Frame();
        return "";
    }

    /// <summary>
    /// What a player would see, in a few lines.
    /// </summary>
    public static string Describe()
    {
        List<string> lines = new List<string> { $"scene {SceneManager.GetActiveScene().name}, time x{Time.timeScale}" };
        PlayerController player = All<PlayerController>().FirstOrDefault();
        if (player != null)
        {
            bool hidden = !player.gameObject.activeSelf || !player.sprite.enabled;
            lines.Add($"player {player.transform.position}{(player.sprite.flipX ? " flipped" : "")}{(hidden ? " hidden" : "")}");
        }
        lines.Add("enemies: " + string.Join(", ", All<EnemyMovement>().Select(e => $"{e.gameObject.name} {e.transform.position}{(e.sprite.flipX ? " flipped" : "")}")));
        lines.Add("markers: " + string.Join(", ", Engine.Objects.Where(o => o.name == "Marker").Select(o => o.transform.position)));
        List<string> screens = Engine.Objects.Where(o => o.activeInHierarchy && new[] { "PressAnyKey", "Pause", "GameOver", "LevelWin" }.Contains(o.name)).Select(o => o.name).ToList();
        StartButton start = All<StartButton>().FirstOrDefault();
        if (start != null && start.tutorial.activeSelf)
        {
            screens.Add("tutorial page " + (All<TutorialCounter>().First().counter + 1));
        }
        lines.Add("screens: " + string.Join(", ", screens));
        lines.Add("playing: " + string.Join(", ", All<AudioSource>().Where(a => a.isPlaying).Select(a => a.gameObject.name)));
        lines.Add("animating: " + string.Join(", ", All<Animator>().Where(a => a.enabled).Select(a => a.gameObject.name)));
        lines.AddRange(All<Camera>().Select(c => $"camera size {c.orthographicSize}, field of view {c.fieldOfView}, aspect {c.aspect:0.##}"));
        CheckpointScript checkpoints = GameObject.FindWithTag("Checkpoint Handler")?.GetComponent<CheckpointScript>();
        if (checkpoints != null)
        {
            lines.Add($"checkpoint 1 {(checkpoints.isChecked1 ? "reached" : "not reached")}, checkpoint 2 {(checkpoints.isChecked2 ? "reached" : "not reached")}");
        }
        if (start != null)
        {
            lines.Add("fast mode " + (start.fastMode ? "on" : "off"));
        }
        return string.Join(Environment.NewLine, lines);
    }

    private static IEnumerable<T> All<T>() where T : Component
    {
        return Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null);
    }
}
