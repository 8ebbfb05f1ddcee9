/*
 * Decides when an ad may play and plays it, either at once or after a countdown. CheckPlayAd needs
 * two things: a call counter stored in PlayerPrefs must reach its limit, and five minutes must
 * have passed since the last ad. JustPlayAd resets both. DelayAd arms a countdown that Update runs
 * down; it plays the ad at zero and calls the stored callback one second later.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdController : MonoBehaviour {

	public delegate void Execute( );
	public bool PostphoneAd { get; set; }
	private const float AD_CLEAR_DELAY = 1.0f;
	private const string KEY_COUNT = "ad_counter";
	private float _delayPlay = -1.0f;
	public float DelayPlay {
		get { return _delayPlay; }
		set { _delayPlay = value; }
	}
	private float lastPlayed;
	private const float AD_DELAY = 300.0f;
	private const int START_MAD_COUNT = 4;
	private const int NEXT_MAD_COUNT = 2;
	
	private int maxAdCount = START_MAD_COUNT;
	private Execute onAdClear;
	

	void Start () {
		// Setting the last play five minutes back lets the time check pass as soon as the game
		// starts.
		lastPlayed = Time.time - AD_DELAY;
	}

	void Update () {
		if (DelayPlay > 0) {
			DelayPlay -= Time.deltaTime;
			if (DelayPlay <= 0) {
				DelayPlay = 0;
				JustPlayAd();
			}
		} else if (DelayPlay > -AD_CLEAR_DELAY) {
			DelayPlay -= Time.deltaTime;
			if (DelayPlay <= -AD_CLEAR_DELAY) {
				ClearState ();
			}
		}
	}

	public bool CheckPlayAd () {
		return CheckCounter () && CheckTime ();
	}

	/// <summary>
	/// A delay of zero or less skips the ad, but Update still calls the callback one second later.
	/// </summary>
	public void DelayAd (float delay, Execute onAdClear) {
		DelayPlay = delay;
		this.onAdClear = onAdClear;
	}

	public void JustPlayAd () {
		Debug.Log("Playing Add");
		PostphoneAd = false;
		lastPlayed = Time.time;
		maxAdCount = NEXT_MAD_COUNT;
		PlayerPrefs.SetInt (KEY_COUNT, 0);
		Advertisement.Show();
	}


	private void ClearState () {
		if (onAdClear != null) {
			onAdClear ();
			onAdClear = null;
		}
	}

	/// <summary>
	/// Every CheckPlayAd call counts, even when CheckTime then fails. With the first limit of 4,
	/// the fourth call returns true. After an ad the limit drops to 2.
	/// </summary>
	private bool CheckCounter () {
		int count = PlayerPrefs.GetInt(KEY_COUNT);
		count++;
		if (count > maxAdCount) {
			count = maxAdCount;
		}
		PlayerPrefs.SetInt (KEY_COUNT, count);
		return count >= maxAdCount;
	}

	private bool CheckTime () {
		if (lastPlayed > Time.time) {
			lastPlayed = Time.time - AD_DELAY;
		}
		return Time.time - lastPlayed >= AD_DELAY;
	}}
