/*
 * Drives the main menu panel. It keeps the speed button's icons in step with the stored speed mode
 * and animates the sound and music "off" markers every frame. It leaves for the tutorial or stage
 * list by sliding the top and bottom panels apart, and opens store or share actions on Android.
 * The shared `active` flag gates these steps: show runs only while it is false and the leave
 * methods only while it is true. Once it is false, Update turns the whole object off as soon as
 * neither SlidePanel is still sliding.
 */
using UnityEngine;

public class InlayMenuPanel : MonoBehaviour {
	
	public GameObject playPrzycisk;
	public Przycisk speedPrzycisk;
	public GameObject sfxOff;
	public GameObject musicOff;
	public GameObject addOptionsUp;
	public GameObject addOptionsDown;
	public GameObject addOptions;
	public tk2dSprite[] redBase;
	public SlidePanel topPanel;
	public SlidePanel bottomPanel;
	public Przycisk additionalOptions;
	
	/// <summary>
	/// True while the menu is shown and taking input. While it is false, sound markers stop
	/// animating and Update waits for both panels to stop before deactivating the object.
	/// </summary>
	public bool active = true;
	
	public void InitMenuPanel() {
		InlayGamePanel.speedMode = LostShapesData.getSpeedMode();
		// Speed mode 0 shows only the slow icon and any other value shows only the fast icon, so
		// exactly one of the two is ever active.
		speedPrzycisk.GetComponent<SpeedButton>().fastMode.SetActive(InlayGamePanel.speedMode == 0 ? false : true);
		speedPrzycisk.GetComponent<SpeedButton>().slowMode.SetActive(InlayGamePanel.speedMode == 0 ? true : false);
		LostShapes.GetInstance().PlayMenuMusic();
		// On iPhone the additional options button is hidden.
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			additionalOptions.gameObject.SetActive(false);
		}
	}
	
	public void UpdateSprites(int stage) {
		for(int i = 0; i < redBase.Length; i++) {
			WorldManager.SetBaseSprite(stage, redBase[i]);
		}
	}
	
	void Update () {
		if(active)
			UpdateSoundTogglers();
		else if(!topPanel.slide && !bottomPanel.slide) {
			gameObject.SetActive(false);
		}
	}
	
	public void ShowMenuPanel() {
		// The object and play button are reactivated before sliding, because Update may have
		// turned the object off after the last hide.
		if(!active) {
			gameObject.SetActive(true);
			playPrzycisk.gameObject.SetActive(true);
			
			// Showing slides the top panel down and the bottom up by SLIDE_DIST. The leave methods
			// move them by the same amount the other way.
			topPanel.Slide(LostShapes.SLIDE_DIST*Vector3.down, true);
			bottomPanel.Slide(LostShapes.SLIDE_DIST*Vector3.up, true);
			this.active = true;
		}
	}
	
	public void ShowTutorialPanel() {
		if(active) {
			LostShapes.GetInstance().ShowTutorialPanel();
			playPrzycisk.gameObject.SetActive(false);
			// Collapses the extra options so the menu comes back with them closed.
			hideAddOptions();
			
			topPanel.Slide(LostShapes.SLIDE_DIST*Vector3.up, false);
			bottomPanel.Slide(LostShapes.SLIDE_DIST*Vector3.down, false);
			this.active = false;
		}
	}
	
	public void ShowWorld1Levels() {
		if(active) {		
			LostShapes.GetInstance().inlayStagePanel.ShowPanel();
			playPrzycisk.gameObject.SetActive(false);	
			hideAddOptions();
			
			topPanel.Slide(LostShapes.SLIDE_DIST*Vector3.up, false);
			bottomPanel.Slide(LostShapes.SLIDE_DIST*Vector3.down, false);
			this.active = false;
		}
	}
	
	private void UpdateSoundTogglers() {
		// When volume is 0, an inactive marker appears at scale 0.1 and grows 7 units per second
		// until clamped at 1. At 60 fps that is about 0.117 per frame, so roughly 8 frames.
		// Otherwise it shrinks at the same rate and is deactivated once x drops below 0.1. Only x
		// is tested because all axes change equally.
		if(Sounds.Get().GetSoundVolume() == 0) {
			if(!sfxOff.activeInHierarchy) {
				sfxOff.transform.localScale = 0.1f*Vector3.one;
				sfxOff.gameObject.SetActive(true);
			}
			else if(sfxOff.transform.localScale != Vector3.one) {
				Vector3 newScale = sfxOff.transform.localScale + 7f*Time.deltaTime*Vector3.one;
				if(newScale.x > 1.0f)
					newScale = Vector3.one;
				sfxOff.transform.localScale = newScale;
			}
		}
		else {
			if(sfxOff.activeInHierarchy) {
				Vector3 newScale = sfxOff.transform.localScale - 7f*Time.deltaTime*Vector3.one;
				if(newScale.x < 0.10f)
					sfxOff.SetActive(false);
				else
					sfxOff.transform.localScale = newScale;
			}
		}
		// Same pop-in and pop-out for the music marker.
		if(Sounds.Get().GetMusicVolume() == 0) {
			if(!musicOff.activeInHierarchy) {
				musicOff.transform.localScale = 0.1f*Vector3.one;
				musicOff.gameObject.SetActive(true);
			}
			else if(musicOff.transform.localScale != Vector3.one) {
				Vector3 newScale = musicOff.transform.localScale + 7f*Time.deltaTime*Vector3.one;
				if(newScale.x > 1.0f)
					newScale = Vector3.one;
				musicOff.transform.localScale = newScale;
			}
		}
		else {
			if(musicOff.activeInHierarchy) {
				Vector3 newScale = musicOff.transform.localScale - 7f*Time.deltaTime*Vector3.one;
				if(newScale.x < 0.10f)
					musicOff.SetActive(false);
				else
					musicOff.transform.localScale = newScale;
			}
		}
	}
	
	public void ToggleSound() {
		// Volume is flipped as if binary: exactly 1 becomes 0, and any other value, including a
		// partial volume, becomes 1.
		Sounds.Get().SetSoundVol(Sounds.Get().GetSoundVolume() == 1 ? 0 : 1, true);		
	}
	
	public void ToggleMusic() {
		Sounds.Get().SetMusicVol(Sounds.Get().GetMusicVolume() == 1 ? 0 : 1, true);
	}
	
	public void ToggleSocialNetwork() {
		// The Up arrow visible means collapsed, so this expands. The Down arrow visible means
		// expanded, so this collapses. If neither is active, nothing happens.
		if(addOptionsUp.activeInHierarchy) {
			addOptionsUp.SetActive(false);
			addOptionsDown.SetActive(true);
			addOptions.SetActive(true);
		}
		else if(addOptionsDown.activeInHierarchy) {
			hideAddOptions();
		}
	}
	
	public void hideAddOptions() {
		addOptionsUp.SetActive(true);
		addOptionsDown.SetActive(false);
		addOptions.SetActive(false);
	}
	
	public void SpeedMode(GameObject przyciskObject) {
		// Any stored value other than 0 becomes 0. The value is re-read afterwards so the game
		// panel and icons match what was stored.
		if(LostShapesData.getSpeedMode() == 0)
			LostShapesData.setSpeedMode(1);
		else
			LostShapesData.setSpeedMode(0);
		
		InlayGamePanel.speedMode = LostShapesData.getSpeedMode();
		speedPrzycisk.GetComponent<SpeedButton>().fastMode.SetActive(InlayGamePanel.speedMode == 0 ? false : true);
		speedPrzycisk.GetComponent<SpeedButton>().slowMode.SetActive(InlayGamePanel.speedMode == 0 ? true : false);
	}
	
	public void RateGame() {
		// The store page comes from the app identifier. It is logged on every platform but opened
		// only on Android.
		string link = "market://details?id=" + Application.identifier;
		Debug.Log("RATE THIS APP: " + link);
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL(link);
		}
	}
	
	public void MoreGames() {
		string link = "market://search?q=pub:Example Studio";
		Debug.Log("MORE GAMES: " + link);
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL(link);
		}
	}
	
	public void ShareGame() {
		string shareText = "I'm playing 'Puzzle Inlay World' and I like it. You should try it too. Download from Google Play " + WorldManager.GetGoogleLink();
		Debug.Log("SHARE ANDROID: " + shareText);
		if(Application.platform == RuntimePlatform.Android) {
			// Builds a plain-text ACTION_SEND intent with a subject and body, then starts it from
			// Unity's current activity.
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Check out 'Puzzle Inlay World' game");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
	}
}
