// Rules driven by the frame loop: SlidePanel's end point and buttons, AdController's counter and
// timer, Sounds' volumes and music range.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The "engine" collection keeps xUnit from running these tests alongside each other, as they all
/// reset and step one static Engine.
/// </summary>
[Collection("engine")]
public class PanelRulesTests {
	static void Frames(int n) {
		for (int i = 0; i < n; i++) Engine.Step();
	}

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);

	[Fact]
	public void SlidePanelEndsAtBothMovesAndFreesButtonsOnlyWhenAsked() {
		Engine.Reset();
		SlidePanel panel = new GameObject("panel").AddComponent<SlidePanel>();
		panel.transform.localPosition = new Vector3(1f, 2f, 0f);
		GameObject child = new GameObject("button");
		child.transform.parent = panel.transform;
		Przycisk button = child.AddComponent<Przycisk>();
		panel.Slide(new Vector3(10f, 0f, 0f), true);
		Frames(5);
		// A second slide started mid-way adds to the first one's end point: (1,2,0) + (10,0,0) +
		// (0,4,0) gives the (11,6,0) checked below.
		panel.Slide(new Vector3(0f, 4f, 0f), true);
		Frames(10);
		Assert.True(button.buttonDisabled);
		Frames(20);
		Near(new Vector3(11f, 6f, 0f), panel.transform.localPosition);
		Assert.False(panel.slide);
		Assert.False(button.buttonDisabled);
		// Left without the second argument, the buttons stay disabled after this slide ends at
		// (11,6,0) + (-11,-6,0) = zero.
		panel.Slide(new Vector3(-11f, -6f, 0f));
		Frames(30);
		Near(Vector3.zero, panel.transform.localPosition);
		Assert.True(button.buttonDisabled);
	}

	[Fact]
	public void AdNeedsFourChecksThenTwoAndFiveMinutesBetween() {
		Engine.Reset();
		AdController ads = new GameObject("ads").AddComponent<AdController>();
		Frames(1);
		// The || stops at the first true result, so this passes only if all three calls ran and
		// returned false; the fourth call then comes true.
		Assert.False(ads.CheckPlayAd() || ads.CheckPlayAd() || ads.CheckPlayAd());
		Assert.True(ads.CheckPlayAd());
		int cleared = 0;
		// Thirty-one frames in, the stored counter is already 0 but the callback has not run; it
		// runs once within the next 120 frames.
		ads.DelayAd(0.5f, () => cleared++);
		Frames(31);
		Assert.Equal(0, PlayerPrefs.GetInt("ad_counter"));
		Assert.Equal(0, cleared);
		Frames(120);
		Assert.Equal(1, cleared);
		Assert.False(ads.CheckPlayAd());
		Assert.False(ads.CheckPlayAd());
		// At 60 frames a second, a check 295 seconds after the ad is still too soon; five seconds
		// more make the five minutes the test's name asks for.
		Frames(60 * 295);
		Assert.False(ads.CheckPlayAd());
		Frames(60 * 5);
		Assert.True(ads.CheckPlayAd());
		Assert.Equal(2, PlayerPrefs.GetInt("ad_counter"));
	}

	[Fact]
	public void SoundsKeepVolumesAndPlayMusicWithinItsRange() {
		Engine.Reset();
		Random.InitState(5);
		foreach (string name in Sounds.musicFiles) Resources.Register("Music/" + name, new AudioClip(name));
		GameObject go = new GameObject("sounds");
		Sounds sounds = go.AddComponent<Sounds>();
		sounds.audioSource = go.AddComponent<AudioSource>();
		AudioSource music = sounds.musicSource = go.AddComponent<AudioSource>();
		sounds.InitInstance();
		Assert.Equal(0.7f, music.volume, 4);
		sounds.SetSoundVol(0.25f, true);
		sounds.SetMusicVol(0.5f, true);
		Assert.Equal(0.35f, music.volume, 4);
		Sounds again = new GameObject("again").AddComponent<Sounds>();
		again.audioSource = again.musicSource = again.gameObject.AddComponent<AudioSource>();
		// A fresh instance reads back 0.25 and 0.5, so the true argument keeps the volumes past
		// the instance that set them.
		again.InitInstance();
		Assert.Equal(0.25f, again.GetSoundVolume());
		Assert.Equal(0.5f, again.GetMusicVolume());

		// Every track of the range comes up, the last one included, and none outside it.
		sounds.LoadAudio();
		sounds.PlayMusic(1, 3);
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < 60; i++) {
			while (!music.isPlaying) Frames(1);
			seen.Add(music.clip.name);
			music.Stop();
		}
		Assert.Equal(new HashSet<string> { "day1", "moonlight1", "peaceful1" }, seen);
		// A range that holds the track keeps it; one above or below it fades it out, then the new one in.
		while (!music.isPlaying) Frames(1);
		// The playing track lies in 0..4, so it keeps on at full volume with no fade.
		sounds.PlayMusic(0, 4);
		Frames(1);
		Assert.Equal(0.35f, music.volume, 4);
		foreach ((int idx, string name) in new[] { (4, "venus1"), (0, "exhale1") }) {
			sounds.PlayMusic(idx, idx);
			Frames(1);
			Assert.True(music.volume < 0.35f);
			Frames(60);
			Assert.Equal(name, music.clip.name);
			Assert.True(music.isPlaying);
			Assert.Equal(0.35f, music.volume, 4);
		}
	}
}
