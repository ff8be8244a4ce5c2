using UnityEngine;
using com.WelviTro;

/// <summary>
/// Reports the run's achievements and score to the game services and keeps the best score, which
/// the garage's car groups read to unlock.
/// </summary>
public class autoTransmitScoresAV : MonoBehaviour
{
    public TransformXtoText TXT;
    public levelSegmentSpawner lSS;

    public ChallengeTimer cT;

    // The garage groups name this key; carBodyManager writes the unlocked cars count.
    private string keyHighscore = "highscore";
    private string keyUnlockedCars = "unlockedCars";

    public void computeAchievements()
    {
        int score = TXT.i_x;
        int cars = PlayerPrefs.GetInt(keyUnlockedCars);

        if (score >= 100)
            Social.ReportProgress(RoadRushRacer.achievement_100_points, 100.0, (bool success) => { });
        if (score >= 500)
            Social.ReportProgress(RoadRushRacer.achievement_500_points, 100.0, (bool success) => { });
        if (score >= 1000)
            Social.ReportProgress(RoadRushRacer.achievement_1000_points, 100.0, (bool success) => { });
        if (score >= 1500)
            Social.ReportProgress(RoadRushRacer.achievement_1500_points, 100.0, (bool success) => { });
        if (score >= 2500)
            Social.ReportProgress(RoadRushRacer.achievement_2500_points, 100.0, (bool success) => { });
        if (score >= 5000)
            Social.ReportProgress(RoadRushRacer.achievement_5000_points, 100.0, (bool success) => { });

        if (cars >= 10)
            Social.ReportProgress(RoadRushRacer.achievement_10_cars, 100.0, (bool success) => { });
        if (cars >= 20)
            Social.ReportProgress(RoadRushRacer.achievement_20_cars, 100.0, (bool success) => { });
        if (cars >= 30)
            Social.ReportProgress(RoadRushRacer.achievement_30_cars, 100.0, (bool success) => { });
        if (cars >= 40)
            Social.ReportProgress(RoadRushRacer.achievement_40_cars, 100.0, (bool success) => { });
    }

    /// <summary>
    /// Benchmark runs go to the benchmark leaderboard instead of the highscore one.
    /// </summary>
    public void transmitScores()
    {
        int score = TXT.i_x;

        if (score > PlayerPrefs.GetInt(keyHighscore))
            PlayerPrefs.SetInt(keyHighscore, score);

        if (lSS.__BenchmarkMode)
        {
            Social.ReportScore(score, RoadRushRacer.leaderboard_benchmark, (bool success) => { });
            if (cT != null)
                cT.gameObject.SendMessage("benchmarked");
        }
        else
        {
            Social.ReportScore(score, RoadRushRacer.leaderboard_highscore, (bool success) => { });
        }
    }
}
