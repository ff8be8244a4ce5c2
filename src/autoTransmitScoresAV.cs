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

        reportReached(score, 100, RoadRushRacer.achievement_100_points);
        reportReached(score, 500, RoadRushRacer.achievement_500_points);
        reportReached(score, 1000, RoadRushRacer.achievement_1000_points);
        reportReached(score, 1500, RoadRushRacer.achievement_1500_points);
        reportReached(score, 2500, RoadRushRacer.achievement_2500_points);
        reportReached(score, 5000, RoadRushRacer.achievement_5000_points);

        reportReached(cars, 10, RoadRushRacer.achievement_10_cars);
        reportReached(cars, 20, RoadRushRacer.achievement_20_cars);
        reportReached(cars, 30, RoadRushRacer.achievement_30_cars);
        reportReached(cars, 40, RoadRushRacer.achievement_40_cars);
    }

    private void reportReached(int value, int needed, string achievement)
    {
        if (value >= needed)
            Social.ReportProgress(achievement, 100.0, (bool success) => { });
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
