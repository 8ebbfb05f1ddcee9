/// <summary>
/// Slots of Sounds.soundFiles passed to Sounds.PlaySound.
/// </summary>
public static class SoundClips {
	/// <summary>
	/// The second "blink", played as each gem of the complete panel appears.
	/// </summary>
	public const int GemSound3 = 6;
}
