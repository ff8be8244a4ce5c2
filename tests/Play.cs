using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start as a user would: a fresh install, the example's scenes and typed commands; then
/// reads what the game shows (texts, sliders, canvases, the player) and stores (PlayerPrefs).
/// </summary>
public sealed class Play
{
    readonly StringBuilder log = new StringBuilder();
    readonly Host host;

    /// <summary>Opens Loading on a fresh install, then runs until SCENE is open.</summary>
    public Play(string scene = "Game", int seed = 1)
    {
        Engine.Reset(seed);
        Engine.Output = line => log.AppendLine(line);
        host = new Host();
        host.Start();
        if (scene == "Loading") return;
        Do("run 1");
        if (scene != "Game") Do("load " + scene, "run 0.1");
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = log.Length;
        foreach (var command in commands) host.Execute(command);
        return log.ToString(start, log.Length - start);
    }

    public string Log => log.ToString();

    public static GameObject Object(string name) =>
        Engine.SceneObjects.FirstOrDefault(o => o.name == name) ?? Engine.SceneObjects.First(o => o.name == name + "(Clone)");

    public static T Get<T>(string name) => Object(name).GetComponent<T>();
    public static string Text(string name) => Get<Text>(name).text;
    public static float Slider(string name) => Get<Slider>(name).value;
    public static bool Shown(string canvas) => Get<Canvas>(canvas).enabled;
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    public static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>Every test ends here: the loop counted no exception.</summary>
    public void NoExceptions() => Assert.True(Engine.ExceptionCount == 0, Log);
}
