/*
 * Plays sound effects on request through a shared string command. Other code sets PlayTune to a
 * clip name, and each frame Update plays the matching clip once on the attached AudioSource. It
 * then resets PlayTune to "mute" so the clip does not repeat. "stop" halts playback.
 */
using UnityEngine;

public class AudioSystem : MonoBehaviour {

	/// <summary>
	/// Static, so every instance reads the same command; an unknown value plays nothing and is
	/// never reset.
	/// </summary>
	public static string PlayTune;
	public AudioClip s1;
	public AudioClip s2;
	public AudioClip s3;
	public AudioClip s4;
	public AudioClip s5;
	public AudioClip select;
	public AudioClip GameWin;
	public AudioClip GameLoss;
	public AudioClip oneCoin;
	public AudioClip twoCoin;
	public AudioClip loseCoin;


	private AudioSource audio;

	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource> ();
		// Queues the coin clip, so it sounds on the first Update.
		PlayTune = "oneCoin";
	}

	// Update is called once per frame
	void Update () {
		// Each branch sets "mute", which matches no later check, so at most one clip plays per
		// frame.
		if (PlayTune == "s1") {
			Plays1 ();
			PlayTune = "mute";
		}
		if (PlayTune == "s2") {
			Plays2 ();
			PlayTune = "mute";
		}
		if (PlayTune == "s3") {
			Plays3 ();
			PlayTune = "mute";
		}
		if (PlayTune == "s4") {
			Plays4 ();
			PlayTune = "mute";
		}
		if (PlayTune == "s5") {
			Plays5 ();
			PlayTune = "mute";
		}
		if (PlayTune == "select") {
			Playselect ();
			PlayTune = "mute";
		}
		if (PlayTune == "GameWin") {
			PlayGameWin ();
			PlayTune = "mute";
		}
		if (PlayTune == "GameLoss") {
			PlayGameLoss ();
			PlayTune = "mute";
		}
		if (PlayTune == "oneCoin") {
			PlayoneCoin ();
			PlayTune = "mute";
		}
		if (PlayTune == "twoCoin") {
			PlaytwoCoin ();
			PlayTune = "mute";
		}
		if (PlayTune == "loseCoin") {
			PlayloseCoin ();
			PlayTune = "mute";
		}
		// Stop also cuts off clips already started by PlayOneShot on this source.
		if (PlayTune == "stop") {
			audio.Stop ();
			PlayTune = "mute";
		}
	}

	void Plays1(){
		audio.PlayOneShot (s1, 1F);
	}
	void Plays2(){
		audio.PlayOneShot (s2, 1);
	}
	void Plays3(){
		audio.PlayOneShot (s3, 1);
	}
	void Plays4(){
		audio.PlayOneShot (s4, 1);
	}	
	void Plays5(){
		audio.PlayOneShot (s5, 1);
	}	
	void Playselect(){
		audio.PlayOneShot (select, 1);
	}
	void PlayGameWin(){
		audio.PlayOneShot (GameWin, 1);
	}
	void PlayGameLoss(){
		audio.PlayOneShot (GameLoss, 1);
	}
	void PlayoneCoin(){
		audio.PlayOneShot (oneCoin, 1);
	}
	void PlaytwoCoin(){
		audio.PlayOneShot (twoCoin, 1);
	}
	void PlayloseCoin(){
		audio.PlayOneShot (loseCoin, 1);
	}
}
