// A song of the music game: its audio clip.
using UnityEngine;

public class SongData : ScriptableObject {
	public AudioClip BackgroundTrack;
}
