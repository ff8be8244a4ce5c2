using UnityEngine;
using UnityEngine.UI;

/// <summary>Loading: a filling bar and a random tip, then "Game".</summary>
public static class LoadingScene
{
    public static void Build()
    {
        var canvas = B.Canvas("LoadingCanvas", true);
        var loader = canvas.gameObject.AddComponent<LoadingScreen>();
        loader.m_Slider = B.Slider("LoadingBar", canvas);
        loader.m_Level = "Game";

        // The tips are texts kept in an inactive holder; one is copied into Tip.
        var tips = B.Panel("Tips", canvas);
        tips.SetActive(false);
        var random = canvas.gameObject.AddComponent<RandomTextScript>();
        random.baseTexts = new[]
        {
            B.Text("Tip1", tips.transform, "Tap anywhere to switch lanes."),
            B.Text("Tip2", tips.transform, "Drive close past cars for a combo."),
            B.Text("Tip3", tips.transform, "Time slow pickups make the car faster too."),
            B.Text("Tip4", tips.transform, "Tap the road-side buttons to clear the traffic."),
        };
        random.targetText = B.Text("Tip", canvas);

        var cam = B.Obj("LoadingCamera").AddComponent<Camera>();
        cam.orthographicSize = 5;
    }
}
