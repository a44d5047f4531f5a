/*
 * Enums and a struct recording start counts and play time, overall and for the past week, per game
 * or challenge.
 */
using UnityEngine;
using UnityEngine.Networking;

public enum AnalyticsType {
	Game,
	Challenge
}
public enum ChallengeType {
	EgoOrientation,
	EgoNavigation, EgoNavigationLandmarks,
	AlloMap, AlloOrientationConfiguration, AlloOrientationDistal
}
public struct GameAnalytics {
	public AnalyticsType AnalyticsType;
	public ChallengeType? ChallengeType;
	public int StartCount;
	public float PlayTime;
	public float StartCountPastWeek, PlayTimePastWeek;
}
