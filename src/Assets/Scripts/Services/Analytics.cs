using UnityEngine;

/// <summary>
/// Counts the starts and adds up the play time of each challenge, one GameAnalytics per challenge, kept in PlayerPrefs.
/// </summary>
public class Analytics : MonoBehaviour {

	static string Key(int challengeIndex) {
		return "analytics_challenge" + challengeIndex;
	}

	public GameAnalytics GetChallengeAnalytics(int challengeIndex) {
		string key = Key(challengeIndex);
		return new GameAnalytics {
			AnalyticsType = AnalyticsType.Challenge,
			ChallengeType = (ChallengeType)challengeIndex,
			StartCount = PlayerPrefs.GetInt(key + "_startcount"),
			PlayTime = PlayerPrefs.GetFloat(key + "_playtime"),
		};
	}

	public void SaveChallengeStartCount(int challengeIndex) {
		var analytics = GetChallengeAnalytics(challengeIndex);
		PlayerPrefs.SetInt(Key(challengeIndex) + "_startcount", analytics.StartCount + 1);
	}

	public void SaveChallengePlayTime(int challengeIndex, float duration) {
		var analytics = GetChallengeAnalytics(challengeIndex);
		PlayerPrefs.SetFloat(Key(challengeIndex) + "_playtime", analytics.PlayTime + duration);
	}
}
