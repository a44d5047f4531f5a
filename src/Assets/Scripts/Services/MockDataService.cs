/*
 * Test data service that keeps progress and results in DirectoryHandler and Analytics instead of a
 * server. RestoreSession is the way in: it creates a fixed user whose six block progress values
 * come from DirectoryHandler's static BP fields, while Login always throws. Progress and LogResult
 * call onComplete from a coroutine after a random delay, so callers still get an asynchronous
 * completion.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// DATA SERVICE STUB
/// This can be used to compile a data-service-agnostic test build.
/// </summary>
public class MockDataService: MonoBehaviour, IDataService {
	
	public Analytics analytics;
	Analytics IDataService.analytics { get { return analytics; } }

	void Awake() {
		if(App.service == null) {
			App.service = this;
			DontDestroyOnLoad(gameObject);
		} else gameObject.Destroy();
	}

	public void Login(string username, string password, Action<bool,string> onResult) {
		throw new NotSupportedException (
			"MockDataService does not support login with password. Use RestoreSession instead."
		);
	}

	public void LogStartCount(int challengeIndex)
	{
		Debug.Log("level gestart, function: Log Start Count");
		analytics.SaveChallengeStartCount(challengeIndex);
	}

	public void Progress(string usercode, int[] progress, Action onComplete) {

		// Random.Range with float arguments includes both ends, so completion arrives between 0.1
		// and 2 seconds later.
		StartCoroutine(Delayed(UnityEngine.Random.Range(0.1f,2.0f), onComplete));
		Debug.Log("level uitgespeeld, function: Progress");

		//acces to the static bp integers
		Debug.Log("blok 1 best score = " + DirectoryHandler.BPelement1);
		Debug.Log("blok 2 best score = " + DirectoryHandler.BPelement2);
		Debug.Log("blok 3 best score = " + DirectoryHandler.BPelement3);
		Debug.Log("blok 4 best score = " + DirectoryHandler.BPelement4);
		Debug.Log("blok 5 best score = " + DirectoryHandler.BPelement5);
		Debug.Log("blok 6 best score = " + DirectoryHandler.BPelement6);

		// The six values are joined in the same comma format that DataService.unpack reads, for
		// example "3,1,0,0,2,5".
		DirectoryHandler.UpDateBP(DirectoryHandler.BPelement1+","+DirectoryHandler.BPelement2+","+
														DirectoryHandler.BPelement3+","+DirectoryHandler.BPelement4+","+
														DirectoryHandler.BPelement5+","+DirectoryHandler.BPelement6);
	}
	public void LogResult(ResultLog resultLog, Action onComplete) {
		StartCoroutine(Delayed(UnityEngine.Random.Range(0.1f,2.0f), onComplete));
		Debug.Log("level uitgespeeld, function: Log Results");

		//write results file in the current Analytics file in the correct location
		DirectoryHandler.WriteLogDataInput = resultLog.GetCsvData(false);
		DirectoryHandler.WriteLogData(DirectoryHandler.WriteLogDataInput);

		Debug.Log(String.Format("Writing analytics data - round {0}", resultLog.roundIndex));
		analytics.SaveChallengePlayTime((int)resultLog.challengeType, resultLog.duration);

	}

	IEnumerator Delayed(float duration, Action onComplete) {
		yield return new WaitForSeconds(duration);
		onComplete();
	}

	/// <summary>
	/// As a field initializer this reads App.model.currentUser when the component is created, not
	/// when it is used.
	/// </summary>
	User usr = App.model.currentUser;

	/// <summary>
	/// RestoreSession assigns this array to the user by reference, so changes to the user's array
	/// also change this shared static.
	/// </summary>
	public static TrainingVariant[] TRAINING_VARIANTS = new TrainingVariant[] {
		TrainingVariant.NoLandMark
	};

	public void RestoreSession(Action<bool, string> onResult) {
		Debug.Log("Restoring via MockDataService");
		App.model.currentUser = new User {
			name = "User",
			email = "user@test.example",
			token = "1",
			trainingVariants = TRAINING_VARIANTS,
			blockProgress = new int[] { DirectoryHandler.BPelement1, DirectoryHandler.BPelement2, 
										DirectoryHandler.BPelement3, DirectoryHandler.BPelement4, 
										DirectoryHandler.BPelement5, DirectoryHandler.BPelement6,
			},
		};
		onResult(true, "");
	}

	public void Logout() {
		
	}
}
