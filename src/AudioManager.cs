/*
 * Holds one AudioSource per game sound, each played by its own method, and reaches callers through
 * a static instance set by the first enabled copy. Two flags keep the mute state for music and for
 * effects. Start reads them from PlayerPrefs strings, and the toggle methods write them back. The
 * state goes to the mixer as an exposed parameter: -80 dB when muted, 0 dB when unmuted.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Only the first component to be enabled sets this; later copies leave it pointing at the
	/// first.
	/// </summary>
	public static AudioManager instance;
	[Header("Audio Mixer")]
	public AudioMixer audioMixer;

	[Header("BG Music Audio Source")]
	public AudioSource BGMusicAudioSource;

	[Header("World Select Audio Sources")]
	public AudioSource worldSnapAudioSource;
	public AudioSource worldTapSelectAudioSource;

	[Header("Game Scene Audio Sources")]
	public AudioSource backButtonAudioSource;
	public AudioSource dealButtonAudioSource;
	public AudioSource clearButtonAudioSource;
	public AudioSource chipSoundAudioSource;

	[Header("Clamp Audio Sources")]
	public AudioSource clampOpenAudioSource;
	public AudioSource clampCloseAudioSource;

	[Header("Card Audio Sources")]
	public AudioSource deckShuffleAudioSource;
	public AudioSource cardFlipAudioSource;
	public AudioSource cardDealAudioSource;

	[Header("General Audio Sources")]
	public AudioSource gameWinAudioSource;
	public AudioSource buttonTapAudioSource;

	/// <summary>
	/// Serialized, but Start overwrites any Inspector value with the saved setting.
	/// </summary>
	[SerializeField] private bool isBackgroundMuted;
	[SerializeField] private bool isSFXMuted;

	private void OnEnable()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	private void Start()
	{
		// The saved settings, as the toggle methods set them.
		isBackgroundMuted = PlayerPrefs.GetString("backgroundAudioMuted") == "True";
		// A missing key or any other string leaves the flag false, so audio starts unmuted.
		isSFXMuted = PlayerPrefs.GetString("SFXAudioMuted") == "True";
		// The mixer must expose parameters with exactly these names; -80 dB is its silent floor.
		audioMixer.SetFloat("BackgroundVolume", isBackgroundMuted ? -80f : 0f);
		audioMixer.SetFloat("SFXVolume", isSFXMuted ? -80f : 0f);
		BGMusicAudioSource.Play();
	}

	// World Audio Stuff.
	public void playWorldSnapAudio()
	{
		// Play restarts the source from the beginning if it is already playing.
		worldSnapAudioSource.Play();
	}

	public void playWorldTapSelectAudio()
	{
		worldTapSelectAudioSource.Play();
	}


	// General Audio Stuff.
	public void playButtonTapAudio()
	{
		buttonTapAudioSource.Play();
	}

	public void ToggleBackgroundMusicMute()
	{
		Debug.Log("HEY TEST");
		isBackgroundMuted = !isBackgroundMuted;
		// Stored as "True" or "False" so that Start's string compare reads it back.
		PlayerPrefs.SetString("backgroundAudioMuted", isBackgroundMuted ? "True" : "False");
		audioMixer.SetFloat("BackgroundVolume", isBackgroundMuted ? -80f : 0f);
	}

	public void ToggleSFXMute()
	{
		isSFXMuted = !isSFXMuted;
		PlayerPrefs.SetString("SFXAudioMuted", isSFXMuted ? "True" : "False");
		audioMixer.SetFloat("SFXVolume", isSFXMuted ? -80f : 0f);
	}


	// Clamp Audio Stuff.
	public void playClampOpenAudio()
	{
		clampOpenAudioSource.Play();
	}

	public void playClampCloseAudio()
	{
		clampCloseAudioSource.Play();
	}


	// Card Deck Audio Stuff.
	public void playDeckShuffleAudio()
	{
		deckShuffleAudioSource.Play();
	}

	public void playCardFlipAudio()
	{
		cardFlipAudioSource.Play();
	}

	public void playCardDealAudio()
	{
		cardDealAudioSource.Play();
	}
	

	// Game Scene Audio Stuff.
	public void playGameWinAudio()
	{
		gameWinAudioSource.Play();
	}
	public void playBackButtonAudio()
	{
		backButtonAudioSource.Play();
	}
	public void playDealButtonAudio()
	{
		dealButtonAudioSource.Play();
	}
	public void playClearButtonAudio()
	{
		clearButtonAudioSource.Play();
	}
	public void playChipSoundAudio()
	{
		chipSoundAudioSource.Play();
	}
}
