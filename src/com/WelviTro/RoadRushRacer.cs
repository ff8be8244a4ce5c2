/*
 * Holds fixed string identifiers for point and car-count achievements and for two leaderboards, as
 * public constants on a static class with no state or methods.
 */
using UnityEngine;

namespace com.WelviTro {
	public static class RoadRushRacer {	
		/// <summary>
		/// Being const, each value is compiled into any code that reads it, so changing one needs
		/// that code rebuilt too.
		/// </summary>
		public const string achievement_100_points = "ACHIEVEMENT_100_POINTS_ID";
		public const string achievement_500_points = "ACHIEVEMENT_500_POINTS_ID";
		public const string achievement_1500_points = "ACHIEVEMENT_1500_POINTS_ID";
		public const string achievement_5000_points = "ACHIEVEMENT_5000_POINTS_ID";
		public const string achievement_1000_points = "ACHIEVEMENT_1000_POINTS_ID";
		public const string achievement_20_cars = "ACHIEVEMENT_20_CARS_ID";
		public const string achievement_10_cars = "ACHIEVEMENT_10_CARS_ID";
		public const string achievement_40_cars = "ACHIEVEMENT_40_CARS_ID";
		public const string leaderboard_highscore = "LEADERBOARD_HIGHSCORE_ID";
		public const string achievement_2500_points = "ACHIEVEMENT_2500_POINTS_ID";
		public const string achievement_30_cars = "ACHIEVEMENT_30_CARS_ID";
		public const string leaderboard_benchmark = "LEADERBOARD_BENCHMARK_ID";
	}
}
