/*
 * Plays one background clip on this object's AudioSource, starting with the normal clip at Start.
 * Public methods choose a mode, ChangeMusic swaps the clip and restarts playback, and two flags
 * track crouch and run toggles.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioClip NormalModeSound;
	public AudioClip FightModeSound;
	public AudioClip CrouchModeSound;
	public AudioClip RunningModeSound;
	public AudioClip AlarmModeSound;
	public AudioClip ReadingMapSound;

	private AudioSource GameAudio;

	private bool crouch = false;
	private bool run = false;

	// Use this for initialization
	void Start () {
		GameAudio = GetComponent<AudioSource> ();
		GameAudio.clip = NormalModeSound;
		GameAudio.Play ();

	}

	/// <summary>
	/// An unrecognised MusicType keeps the current clip but still restarts it from the beginning.
	/// </summary>
	void ChangeMusic(string MusicType) {
		switch (MusicType) {
		case "Normal":
			GameAudio.clip = NormalModeSound;
			break;
		case "Fight":
			GameAudio.clip = FightModeSound;
			break;
		case "Crouch":
			GameAudio.clip = CrouchModeSound;
			break;
		case "Run":
			GameAudio.clip = RunningModeSound;
			break;
		case "Alarm":
			GameAudio.clip = AlarmModeSound;
			break;
		case "ReadingMap":
			GameAudio.clip = ReadingMapSound;
			break;
		}
		GameAudio.Play ();
	}

	public void NormalMusic ()
	{
		ChangeMusic ("Normal");
	}

	public void CrouchMusic ()
	{
		// Each call flips the flag: the first call plays the crouch clip, the next returns to
		// normal.
		crouch = !crouch;
		if (crouch) {
			ChangeMusic ("Crouch");
		} else {
			ChangeMusic ("Normal");
		}

	}

	public void RunMusic ()
	{
		// While crouching, the call is ignored entirely and run is not toggled.
		if (!crouch) {
			run = !run;
			if (run) {
				ChangeMusic ("Run");
			} else {
				ChangeMusic ("Normal");
			}
		}

	}

	public void AlarmMusic ()
	{
		ChangeMusic ("Alarm");
	}

	public void ReadingMapMusic()
	{
		ChangeMusic ("ReadingMap");
	}
}
