/*
 * Plays music and sound effects through five AudioSource objects found under System in the scene.
 * Start caches those objects and copies the first music clip and the first four effect clips from
 * the inspector arrays into static arrays. The static methods index only those copies, so only
 * those slots hold clips, and Start must run before any call. Music state is kept in bgm_index.
 * Effects either rotate through three pooled channels or use a fourth channel of their own.
 */
using UnityEngine;

[System.Serializable]
public class SoundCode : MonoBehaviour {

	/// <summary>
	/// Sound effects by name, among the loaded slots 0 to 3.
	/// </summary>
	public enum SE { NORMAL_OPEN = 0, NORMAL_CLOSE = 1, CHECK_NG = 3 }

	/// <summary>
	/// Inspector arrays; only bgmClip[0] and seClip[0..3] are copied, so every other slot of the
	/// static arrays stays null.
	/// </summary>
	public AudioClip[] bgmClip = new AudioClip[8];
	public AudioClip[] seClip = new AudioClip[24];

	[System.NonSerialized]
	public static GameObject objectSoundBGM;

	[System.NonSerialized]
	public static GameObject objectSoundSE0;

	[System.NonSerialized]
	public static GameObject objectSoundSE1;

	[System.NonSerialized]
	public static GameObject objectSoundSE2;

	[System.NonSerialized]
	public static GameObject objectSoundSE3;

	[System.NonSerialized]
	public static AudioClip[] audioClipBgm = new AudioClip[8];

	[System.NonSerialized]
	public static AudioClip[] audioClipSe = new AudioClip[24];

	/// <summary>
	/// -1 means no music; playBGM stores the index it played, stopBGM resets it, and it does not
	/// change when a non-looping clip ends.
	/// </summary>
	[System.NonSerialized]
	public static int bgm_index = -1;

	/// <summary>
	/// Index of the next pooled effect channel, kept in 0..2 by playSE.
	/// </summary>
	[System.NonSerialized]
	public static int se_count = 0;


/////////////////////////////////////////////////

	public virtual void Start()
	{
		objectSoundBGM = GameObject.Find("System/AudioBGM");
		objectSoundSE0 = GameObject.Find("System/AudioSE0");
		objectSoundSE1 = GameObject.Find("System/AudioSE1");
		objectSoundSE2 = GameObject.Find("System/AudioSE2");
		objectSoundSE3 = GameObject.Find("System/AudioSE3");
		audioClipBgm[0] = Instantiate(bgmClip[0]) as AudioClip;
		audioClipSe[0] = Instantiate(seClip[0]) as AudioClip;
		audioClipSe[1] = Instantiate(seClip[1]) as AudioClip;
		audioClipSe[2] = Instantiate(seClip[2]) as AudioClip;
		audioClipSe[3] = Instantiate(seClip[3]) as AudioClip;
	}

	public static void playBGM( int num , bool loop_flag )
	{
		AudioSource audio_source;

		audio_source = (AudioSource)objectSoundBGM.GetComponent("AudioSource");
		// num must be below 8, the size of audioClipBgm.
		audio_source.clip = audioClipBgm[num];
		audio_source.loop = loop_flag;
		audio_source.Play();
		bgm_index = num;
	}

	public static void stopBGM()
	{
		AudioSource audio_source;

		audio_source = (AudioSource)SoundCode.objectSoundBGM.GetComponent("AudioSource");
		audio_source.Stop();
		bgm_index = -1;
	}

	public static int checkBGM()
	{
		return bgm_index;
	}

	public static void playSE( int num , bool count_use )
	{
		AudioSource audio_source;

		// With count_use, channels go 0, 1, 2, 0 and so on, so three quick effects can overlap.
		// Without it, channel SE3 is always used, and a new effect restarts that source.
		if( count_use )
		{
			if( se_count == 0 )
				audio_source = (AudioSource)objectSoundSE0.GetComponent("AudioSource");
			else if( se_count == 1 )
				audio_source = (AudioSource)objectSoundSE1.GetComponent("AudioSource");
			else if( se_count == 2 )
				audio_source = (AudioSource)objectSoundSE2.GetComponent("AudioSource");
			else
				audio_source = (AudioSource)objectSoundSE2.GetComponent("AudioSource");

			se_count++;
			if( se_count >= 3 )
				se_count = 0;
		}
		else
		{
			audio_source = (AudioSource)objectSoundSE3.GetComponent("AudioSource");
		}
		audio_source.clip = audioClipSe[num];
		// Looping is forced off for every effect.
		audio_source.loop = false;
		audio_source.Play();
	}

	public static void stopSE()
	{
		AudioSource audio_source;

		// Stops all four effect channels; the music keeps playing.
		audio_source = (AudioSource)objectSoundSE0.GetComponent("AudioSource");
		audio_source.Stop();
		audio_source = (AudioSource)objectSoundSE1.GetComponent("AudioSource");
		audio_source.Stop();
		audio_source = (AudioSource)objectSoundSE2.GetComponent("AudioSource");
		audio_source.Stop();
		audio_source = (AudioSource)objectSoundSE3.GetComponent("AudioSource");
		audio_source.Stop();
	}

	public static void setBGMVolume( float data )
	{
		AudioSource audio_source;
		audio_source = (AudioSource)objectSoundBGM.GetComponent("AudioSource");
		audio_source.volume = data;
	}

	public static void setSEVolume( float data )
	{
		AudioSource audio_source0;
		AudioSource audio_source1;
		AudioSource audio_source2;
		AudioSource audio_source3;

		audio_source0 = (AudioSource)objectSoundSE0.GetComponent("AudioSource");
		audio_source1 = (AudioSource)objectSoundSE1.GetComponent("AudioSource");
		audio_source2 = (AudioSource)objectSoundSE2.GetComponent("AudioSource");
		audio_source3 = (AudioSource)objectSoundSE3.GetComponent("AudioSource");

		// One volume for all four effect channels; music volume is set apart in setBGMVolume.
		audio_source0.volume = data;
		audio_source1.volume = data;
		audio_source2.volume = data;
		audio_source3.volume = data;
	}

	public static void setBGMPitch( float data )
	{
		AudioSource audio_source;
		audio_source = (AudioSource)objectSoundBGM.GetComponent("AudioSource");
		audio_source.pitch = data;
	}

}
