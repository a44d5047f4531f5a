/*
 * Contract for a data backend: session restore, login, logout, start-count logging, progress and
 * result logging, with callbacks.
 */
using System;

public interface IDataService {
	string name { get; }
	Analytics analytics { get; }
	void RestoreSession(Action<bool, string> onResult);
	void Login(string username, string password, Action<bool, string> onResult);
	void Logout();
	void LogStartCount(int challengeIndex);
	void Progress(string usercode, int[] progress, Action onComplete);
	void LogResult(ResultLog resultLog, Action onComplete);
}
