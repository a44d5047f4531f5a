/*
 * Talks to a remote JSON web API for login, session restore, progress saving and result logging,
 * and registers itself as the app's single data service. Public calls build a WWW request with
 * post or get and pass it to request. request runs the http coroutine and maps the reply onto a
 * typed result. The login token lives in PlayerPrefs under "token": Login writes it,
 * RestoreSession reads it and Logout deletes it. Block progress travels as six comma-separated
 * integers through pack and unpack.
 */
using System;
using System.Collections;
using System.Text;
using Common.Json;
using UnityEngine;
using UnityEngine.Networking;

public class DataService : MonoBehaviour, IDataService {
	
	public string urlFormat = "https://service.example/api/{0}.json";
	public Analytics analytics;
	Analytics IDataService.analytics { get { return analytics; } }

	/// <summary>
	/// The first instance to wake becomes App.service and survives scene loads; any later one
	/// destroys its own game object.
	/// </summary>
	void Awake() {
		if(App.service == null) {
			App.service = this;
			DontDestroyOnLoad(gameObject);
		} else gameObject.Destroy();
	}

	/// <summary>
	/// Without a stored token it reports NOT_LOGGED_IN and sends no request; otherwise the user is
	/// rebuilt from the reply but keeps the locally stored token.
	/// </summary>
	public void RestoreSession(Action<bool, string> onResult) {
		if(PlayerPrefs.HasKey("token")) {
			string token = PlayerPrefs.GetString("token");
			var www = get("users/get/"+token);
			request<LoginResult>(www, result => {
				// The integer perspective is cast to a TrainingVariant and becomes the user's only
				// training variant.
				var usr = new User {
					name = result.name,
					email = result.email,
					token = token,
					blockProgress = unpack(result.progress),
					trainingVariants = new TrainingVariant[] { (TrainingVariant)result.perspective },
				};
				App.model.currentUser = usr;
				onResult(true,"");
			}, (error)=> {
				onResult(false, error);
			});
		} else onResult(false, "NOT_LOGGED_IN");
	}

	public void Logout() {
		PlayerPrefs.DeleteKey("token");
		App.model.currentUser = null;
		App.model.currentSession = null;
		App.model.currentChallenge = null;
	}

	public void Login(string email, string password, Action<bool, string> onComplete) {
		var www = post("users/login", "data[User][email]", email, "data[User][password]", password);
		Debug.Log(www);
		request<LoginResult>(www, data => {
			var usr = new User {
				email = email,
				token = data.token,
				blockProgress = unpack(data.progress),
				trainingVariants = new TrainingVariant[] { (TrainingVariant)data.perspective },
			};
			App.model.currentUser = usr;
			// Storing the token is what lets a later RestoreSession run without the password.
			PlayerPrefs.SetString("token", data.token);
			onComplete( true, "" );
		}, (error) => {
			onComplete( false, error );
		} );
	}
	
	/// <summary>
	/// A failed request only logs a warning, and onComplete is not called in that case.
	/// </summary>
	public void Progress(string usercode, int[] progress, Action onComplete) {
		var www = post("users/updateProgress/"+usercode, "data[User][progress]", pack(progress) );
		request<object>(www, data => {
			onComplete();
		}, Debug.LogWarning );
	}

	public void LogResult(ResultLog result, Action onComplete) {
		var www = post(
			"users/log/"+result.usercode, 
			"data[Log][challenge_id] ", result.challengeType,
			"data[Log][blockindex]", result.blockIndex,
			"data[Log][roundindex]", result.roundIndex, 
			"data[Log][duration]", result.duration,
			"data[Log][coins]", result.coins, 
			"data[Log][details]", result.roundDetails
		);
		request<object>(www, data => {
			onComplete();
		}, Debug.LogWarning );
	}



	// WWW

	WWW post(string page, params object[] values) {
		return new  WWW( makeurl(page), makeform(values) );
	}

	WWW get(string page, params object[] values) {
		return new WWW( makeurl(page, values) );
	}

	/// <summary>
	/// Reads values as key, value pairs and sends null values as empty strings; an unpaired last
	/// key is skipped.
	/// </summary>
	WWWForm makeform(params object[] values) {
		var form = new WWWForm();
		for( int i=1; i<values.Length; i+=2 ) {
			form.AddField( 
				values[i-1].ToString(), 
				(values[i]==null) ? "" : values[i].ToString()
			);
		}
		return form;
	}

	/// <summary>
	/// Builds a query string from the same pairs, with '?' before the first and '&amp;' before the
	/// rest; an array expands to repeated key[] entries, so ("ids", new[]{1,2}) gives
	/// ?ids[]=1&amp;ids[]=2.
	/// </summary>
	string makeurl(string page, params object[] values) {
		var s = new StringBuilder();
		s.AppendFormat(urlFormat, page);
		var first = '?';
		for( int i=1; i<values.Length; i+=2 ) {
			if(values[i] is Array) {
				foreach( var p in (Array)values[i] ) {
					s.Append(first); first = '&';
					s.Append( values[i-1] );
					s.Append("[]=");
					s.Append( WWW.EscapeURL( (p==null) ? "" : p.ToString() ) );
				}
			} else {
				s.Append( first ); first = '&';
				s.Append( values[i-1] );
				s.Append( '=' );
				s.Append( WWW.EscapeURL( (values[i]==null) ? "" : values[i].ToString() ) );
			}
		}
		return s.ToString();
	}

	/// <summary>
	/// A parse exception is logged and leaves data null, which then reports "invalid data"; a null
	/// reply text calls neither callback. On failure the body is tried as an ErrorResult, so its
	/// error message replaces the transport error when present.
	/// </summary>
	void request<T>(WWW www, Action<T> onResult, Action<string> onFail) {
		StartCoroutine(
			http( www, result => {
				T data=default(T);
				if(result!=null) {
					try { 
						data = JSON.Map<T>( JSON.Deserialize(result) ); 
					}
					catch( Exception e ) {
						Debug.LogErrorFormat("parse error: {0} at {1}, data:\n{2}", e.Message, www.url, result);
					}
					if(data==null) {
						Debug.LogErrorFormat("invalid data from {0}, data:\n{1}", www.url, result);
						onFail("invalid data");
					} else {
						onResult(data);
					}
				}
			}, ( error, result ) => {
				Debug.LogWarningFormat("network error: {0} at {1}\n{2}", error, www.url, result);
				ErrorResult typedMessage = null;
				try { typedMessage = JSON.Map<ErrorResult>(JSON.Deserialize(result)); } catch( Exception ) {}
				onFail((typedMessage == null || typedMessage.error == null) ? error : typedMessage.error);
			} )
		);
	}

	IEnumerator http(WWW www, Action<string> onComplete, Action<string,string> onFail) {
		yield return www;
		if(www.error==null) {
			onComplete(www.text);
		} else {
			onFail(www.error, www.text);
		}
	}



	/// <summary>
	/// Expects exactly six parts: "3,1,0,0,2,5" gives those six values, any other count returns six
	/// zeros, and a non-numeric part makes int.Parse throw.
	/// </summary>
	static int[] unpack(string s) {
		var result = new int[6];
		var parts = s.Split(',');
		if(parts.Length == 6) {
			for(int i=0; i<parts.Length; i++) {
				result[i] = int.Parse(parts[i]);
			}
		}
		return result; 
	}

	/// <summary>
	/// Inverse of unpack: {3,1,0} becomes "3,1,0", and an empty array gives an empty string.
	/// </summary>
	static string pack(int[] a) {
		string result = "";
		for(int i=0; i<a.Length; i++) {
			if(i > 0) result+= ",";
			result += a[i].ToString();
		}
		return result;
	}
	public void LogStartCount(int challengeIndex) {
		analytics.SaveChallengeStartCount(challengeIndex);
	}
}


internal class LoginResult {
    public string email;
    public string name;
    public int perspective;
    public string progress;
    public string token;
}

internal class ErrorResult {
    public bool result;
    public string error;
}

public struct ResultLog {
	public string usercode;
	public ChallengeType challengeType;
	public int blockIndex;
	public int bestBlock;
	public int roundIndex;
	public int roundsTotal;
	public float duration;
	public int coins;
	public int maxCoins;
	public string roundDetails;

	public static string GetCsvHeader(bool asTabSeparated = false) {
		if (asTabSeparated) {
			return "ChallengeType\tBlockIndex\tBestBlock\tRoundIndex\tDuration\tCoins\tMaxCoins\tRoundDetails";
		} else {
			return "ChallengeType,BlockIndex,BestBlock,RoundIndex,Duration,Coins,MaxCoins,RoundDetails";
		}
	}

	/// <summary>
	/// Columns follow GetCsvHeader's order; duration is rounded to one decimal, so 12.34 is written
	/// as 12.3.
	/// </summary>
	public string GetCsvData(bool asTabSeparated = false) {
		StringBuilder sb = new StringBuilder();
		char delim = asTabSeparated ? '\t' : ',';

		sb.Append(challengeType.ToString()).Append(delim);
		sb.Append(blockIndex).Append(delim);
		sb.Append(bestBlock).Append(delim);
		sb.Append(roundIndex).Append(delim);
		sb.Append(Math.Round(duration,1)).Append(delim);
		sb.Append(coins).Append(delim);
		sb.Append(maxCoins).Append(delim);
		sb.Append(roundDetails);
		return sb.ToString();
	}
}
