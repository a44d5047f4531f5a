/*
 * Offline data service that builds the current user from PlayerPrefs; Login is the only member
 * that works, and every other member throws NotSupportedException.
 */
using System;
using UnityEngine;

public class LocalService: MonoBehaviour, IDataService {
	
	public Analytics analytics;
	Analytics IDataService.analytics { get { return analytics; } }

	void Awake() {
		if(App.service == null) {
			App.service = this;
			DontDestroyOnLoad(gameObject);
		} else gameObject.Destroy();
	}

	/// <summary>
	/// Always reports success. Stored data is used only when the saved "username" matches; then the
	/// token and six progress values come from keys prefixed with that name, and a missing int key
	/// reads as 0. Otherwise the user carries just the email, with a null token and blockProgress.
	/// </summary>
	public void Login(string username, string password, Action<bool,string> onResult) {
		var user = new User();
		user.email = username;

		//extract from PlayerPrefs
		if(PlayerPrefs.GetString("username") == username)
		{

			user.token = PlayerPrefs.GetString(username+"_usercode");

			user.blockProgress = new int[6];
			user.blockProgress[0] = PlayerPrefs.GetInt(username+ "_progress0");
			user.blockProgress[1] = PlayerPrefs.GetInt(username+ "_progress1");
			user.blockProgress[2] = PlayerPrefs.GetInt(username+ "_progress2");
			user.blockProgress[3] = PlayerPrefs.GetInt(username + "_progress3");
			user.blockProgress[4] = PlayerPrefs.GetInt(username + "_progress4");
			user.blockProgress[5] = PlayerPrefs.GetInt(username+ "_progress5");
		
		}

		App.model.currentUser = user;
		onResult(true,"");

	}
	public void Progress(string usercode, int[] progress, Action onComplete)
	{
		throw new NotSupportedException();
	}
	public void LogResult(ResultLog result, Action onComplete)
	{
		throw new NotSupportedException();
	}
	public void RestoreSession(Action<bool, string> onResult)
	{
		
		throw new NotSupportedException();
	}
	public void Logout()
	{
		throw new NotSupportedException();
	}
	public void LogStartCount(int challengeIndex)
	{
		throw new NotSupportedException();
	}
}
