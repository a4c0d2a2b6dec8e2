/*
 * When a player enters this trigger and isn't in a car, it fades the screen, turns off touch
 * controls and plays particles. It moves the player to PlayerPos after 2 s. At 4 s it turns on the
 * AI players and their animators, restores controls and shows an exit button. ExitSoccer runs the
 * same delayed calls with IsExit set, so the player is moved to PlayerExitPos and the AI is turned
 * off.
 */
using UnityEngine;
using UnityEngine.AI;

public class SoccerControl : MonoBehaviour {
	public Transform PlayerExitPos;
	public Transform PlayerPos;
	private Transform Player;
	public SoccerAI[] AIPlayers;
	public Animator[] PlayerAnis;
	public ParticleSystem Parti;
	public GameObject Effect1;
	public GameObject Effect2;
	public AudioClip EffectClip;
	private bool IsExit;
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			if (other.GetComponent<PlayerMove> ().IsInCar) {
				return;
			}
			if (Effect1.activeSelf) {
				Effect1.SetActive (false);
				Effect2.SetActive (false);
				UIWalkScene.Instance.PlayAudio (EffectClip);
			}
			// The delayed methods read IsExit when they fire, so its value at that moment decides
			// where the player goes.
			IsExit = false;
			Player = other.transform;
			FadeIn.Instance.StartFadeIn (2f);
			InControl.TouchManager.ControlsEnabled = false;
			Parti.transform.position = Player.transform.position;
			Parti.Play ();
			Invoke ("DelaySet", 2f);
			Invoke ("DelayAI", 4f);

		}

	}

	void DelaySet(){
		if (IsExit) {
			Player.transform.position = PlayerExitPos.position;
			Player.transform.rotation = PlayerExitPos.rotation;
		} else {
			Player.transform.position = PlayerPos.position;
			Player.transform.rotation = PlayerPos.rotation;
		}
	}
	void DelayAI(){
		for(int i=0;i<AIPlayers.Length;i++){
			// PlayerAnis is indexed by the AIPlayers index, so it needs at least as many entries.
			PlayerAnis [i].enabled = !IsExit;
			AIPlayers [i].enabled = !IsExit;
		}
		InControl.TouchManager.ControlsEnabled = true;
		if (!IsExit) {
			UIWalkScene.Instance.ShowExitSoccer();
		}
	}


	public void ExitSoccer(){
		FadeIn.Instance.StartFadeIn (2f);
		InControl.TouchManager.ControlsEnabled = false;
		// The ball is thrown before the exit, so the player doesn't leave holding it.
		UIWalkScene.Instance.ThrowBall ();
		UIWalkScene.Instance.HideExitSoccer ();
		IsExit = true;
		Invoke ("DelaySet", 2f);
		Invoke ("DelayAI", 4f);
	}



}
