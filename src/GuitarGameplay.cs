// The music game: plays the queued songs of its playlist one after another, then shows the finish panel.
using UnityEngine;
using System.Collections.Generic;

public class GuitarGameplay : MonoBehaviour {

	public SongData[] Playlist;

	private AudioSource AudioSet;
	private Queue<SongData> SongQueue = new Queue<SongData>();
	private bool IsPlaying;

	void Awake () {
		AudioSet = GetComponent<AudioSource>();
	}

	public SongData[] GetPlaylist(){
		return Playlist;
	}

	public void StartPlaying(int index){
		SongQueue.Enqueue(Playlist[index]);
		IsPlaying = true;
	}

	void Update () {
		if (!IsPlaying || AudioSet.isPlaying)
			return;

		// The song before has ended: the next one starts, or after the last the game is finished.
		if (SongQueue.Count > 0) {
			AudioSet.clip = SongQueue.Dequeue().BackgroundTrack;
			AudioSet.Play();
		} else {
			IsPlaying = false;
			GetComponent<MainMenu>().ShowFinishMenu();
		}
	}
}
