/*
 * Central sound effect and music player, reached through Get, which caches the first Sounds object
 * found in the scene. InitInstance must run first: it registers the instance, applies the stored
 * volumes, and replaces both clip arrays with empty ones sized to the file name lists. LoadAudio
 * then fills those arrays from Resources once, and until it has run, PlaySound and UpdateMusic do
 * nothing. Each frame, UpdateMusic either crossfades after PlayMusic changes the range or starts a
 * random track from the range whenever the music source is idle.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioSource musicSource;
	public AudioClip[] soundsPack;
	public AudioClip[] musicPack;
	/// <summary>
	/// Music volume is scaled by this value, so a saved music volume of 1 plays at 0.7.
	/// </summary>
	public static float MAX_MUSIC_VOL = 0.7f;
	private static Sounds c_Instance = null;
	public static string [] soundFiles = {"glossy_click_27", "place", "rotate", "tub-bass", "success_playful_22", "blink", "blink", "click2", "click1"};
	public static string [] musicFiles = {"exhale1", "day1", "moonlight1", "peaceful1", "venus1"};

	private float delayStart;
	private int minRange;
	private int maxRange;
	/// <summary>
	/// Index of the current track; -1 lies outside any non-negative range, so the first PlayMusic
	/// call with such bounds starts a switch.
	/// </summary>
	private int currentIdx = -1;
	private bool switchMusic = false;
	private float musicSwitcher = 0;
	private bool audioLoaded;
	private float soundVolume = 1.0f;
	private float musicVolume = 1.0f;

	/// <returns>The get.</returns>
	public static Sounds Get() {
		if(c_Instance == null) {
			c_Instance = (Sounds) FindObjectOfType(typeof(Sounds));
		}
		return c_Instance;
	}		
	
	void Update() {
		UpdateMusic();
	}

	public void InitInstance() {		

		c_Instance = this;
		LoadData(); //load local config file

		delayStart = 0.1f;
		soundsPack = new AudioClip[soundFiles.Length];
		musicPack = new AudioClip[musicFiles.Length];
	}

	public void LoadAudio() 
	{
        if (audioLoaded)
        {
            return;
        }
	    for (int i = 0; i < soundsPack.Length; ++i)
	        if(soundsPack [i] == null)
	            soundsPack [i] = (AudioClip)Resources.Load("Sounds/" + soundFiles [i]);

	    for (int i = 0; i < musicPack.Length; ++i)
	        if(musicPack [i] == null)
	            musicPack [i] = (AudioClip)Resources.Load("Music/" + musicFiles [i]);
        audioLoaded = true;
	}

	/// <param name="id">Identifier.</param>
	public void PlaySound(int id) {
	    if (!audioLoaded)
	    {
	        return;
	    }
		audioSource.PlayOneShot (soundsPack [id]);
	}

	public void UpdateMusic() {
        if (!audioLoaded)
        {
            return;
        }
		if (switchMusic) {
			// musicSwitcher rises by 4 per second. From 0 to 1 the old track fades out over 0.25
			// s, from 1 to 2 it is stopped and the volume climbs back over another 0.25 s, and
			// after that the idle branch below picks a new track.
			musicSwitcher += 4f*Time.deltaTime;
			if(musicSwitcher < 1) {
				musicSource.volume = MAX_MUSIC_VOL * (musicVolume * (1-musicSwitcher));
			}
			else if(musicSwitcher < 2) {
				if(musicSource.isPlaying) {
					musicSource.Stop();
				}
				musicSource.volume = MAX_MUSIC_VOL * (musicVolume * (musicSwitcher - 1));
			}
			else {
				switchMusic = false;
				musicSource.volume = MAX_MUSIC_VOL * musicVolume;
			}
		}
		else if (!musicSource.isPlaying) {
			if(delayStart > 0) {
				delayStart -= Time.deltaTime;
			} else {
				// Integer Random.Range excludes its upper bound, hence the +1 so that maxRange can
				// be chosen; for example, PlayMusic(1, 3) picks index 1, 2 or 3.
				currentIdx = Random.Range(minRange, maxRange+1);
				musicSource.clip = musicPack [currentIdx];
				musicSource.Play ();
				delayStart = 0.1f;
			}
		}
	}

	/// <param name="v">V.</param>
	/// <param name="save">If set to <c>true</c> save.</param>
	public void SetSoundVol(float v, bool save) {
		soundVolume = v;
		audioSource.volume = v;
		if(save)
			SaveData ();
	}

	/// <param name="v">V.</param>
	/// <param name="save">If set to <c>true</c> save.</param>
	public void SetMusicVol(float v, bool save)	{
		musicVolume = v;
		musicSource.volume = v;
		if(save) {
			SaveData ();
		}
		// This replaces the unscaled value set above, so the source ends at v times MAX_MUSIC_VOL.
		musicSource.volume = Sounds.MAX_MUSIC_VOL * v;
	}

	/// <returns>The sound volume.</returns>
	public float GetSoundVolume() {
		return soundVolume;
	}

	/// <returns>The music volume.</returns>
	public float GetMusicVolume() {
		return musicVolume;
	}

	public void LoadData() {
		// GetInt returns 0 for a missing key, so on the first run full volume is stored for both
		// channels before they are read back.
		if (PlayerPrefs.GetInt("sound_init") == 0) {
			PlayerPrefs.SetFloat("soundfx", 1f);
			PlayerPrefs.SetFloat("music", 1f);
			PlayerPrefs.SetInt("sound_init", 1);
		}
		soundVolume = PlayerPrefs.GetFloat ("soundfx");
		musicVolume = PlayerPrefs.GetFloat ("music");
		
		SetMusicVol (musicVolume, false);
		SetSoundVol (soundVolume, false);
	}

	public void SaveData() {
		PlayerPrefs.SetFloat ("soundfx", soundVolume);
		PlayerPrefs.SetFloat ("music", musicVolume);
	}
	
	/// <param name="rangeMin">Range minimum.</param>
	/// <param name="rangeMax">Range max.</param>
	public void PlayMusic(int rangeMin, int rangeMax) {

		if (currentIdx < rangeMin || currentIdx > rangeMax) {
			switchMusic = true;
			musicSwitcher = 0.0f;		
		}
		minRange = rangeMin;
		maxRange = rangeMax;
	}
}
