/*
 * When a thrown basketball enters this trigger, plays a sound and particles and clears the ball's
 * IsThrow so the throw counts once. This happens at most once per second.
 */
using UnityEngine;

public class BallEnterEffect : MonoBehaviour {

	public ParticleSystem Par;
	public AudioClip EnterClip;
	private float BeforeTime;
	void OnTriggerEnter(Collider other){
		if (other.name.Contains ("BasketBall")) {
			if(Time.time-BeforeTime>=1f){
				BeforeTime = Time.time;
				BallControl BC = other.gameObject.GetComponent<BallControl> ();
				if (BC.IsThrow) {
					BC.IsThrow = false;
					UIWalkScene.Instance.PlayAudio (EnterClip);
					Par.Play ();
				}
			}
		}

	}
}
