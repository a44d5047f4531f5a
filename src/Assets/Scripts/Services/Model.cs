/*
 * Plain data holders for app state. Model keeps the content, the signed-in user and the
 * in-progress session and challenge; the data services set the user, and DataService.Logout clears
 * the user, session and challenge. The serializable classes nest the challenge content: a
 * Challenge holds map sets, blocks and scramble maps, and each block holds its rounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Model {
	public Content content;
	public User currentUser;

	/// <summary>
	/// In-progress session data
	/// </summary>
	public Session currentSession;
	public Challenge currentChallenge;
	public float minimapCameraSize;
	public string buildVersion;
}


[System.Serializable]
public class Content {
	public Challenge[] challenges;
	public const int alloMapLandmarkCount = 46;
	public const int egoLandmarkCount = 46;
}

public class User {
	public string email;
	public string token;
	/// <summary>
	/// Training variants currently in use by the participant.
	/// </summary>
	public TrainingVariant[] trainingVariants;
	/// <summary>
	/// Holds six entries, one per block, whenever a data service fills it.
	/// </summary>
	public int[] blockProgress;
	public string name;
}

public class Session {
	/// <summary>
	/// Current block.
	/// </summary>
	public int blockIndex;
	public int roundIndex;
	public int maxCoinCount;
	public int inventoryCoins;
	/// <summary>
	/// Starts as an empty list rather than null, so results can be added right away.
	/// </summary>
	public List<int> roundResults = new List<int>();
	public string roundDetails;
}

public class SessionResult {
	public float percentage;
	public int coinCount;
	public bool passed;
	public int nextblock;
}

[System.Serializable]
public class Challenge {
	public TrainingVariant[] trainingVariants;
	public string name;
	public ChallengeType type;
	public MapSet[] maps;
	public ChallengeBlock[] blocks;
	public float fogNear;
	public float fogFar;
	public Color fogColor;
	public ScambleMap[] scrambles;
}

[System.Serializable]
public class MapSet {
	public string[] sceneNames;
	public float minimapCameraSize;
}
[System.Serializable]
public class ScambleMap {
	public string[] scramblesceneNames;
}

[System.Serializable]
public class ChallengeBlock {
	public ChallengeRound[] rounds;
}

[System.Serializable]
public class ChallengeRound {
	public int mapSetIndex;
	public int param;
	public MapMode mapMode;
}
