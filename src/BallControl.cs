/*
 * Controls a ball that can be picked up and thrown. When a Player-tagged collider enters or leaves
 * the ball's trigger, UIWalkScene is told to show or hide the pick prompt. Pick freezes the
 * physics and parents the ball to a hold point. Throw detaches it, turns physics back on and
 * pushes it along the thrower's forward direction. IsThrow is set by Throw and cleared on landing
 * here, or by BallEnterEffect when it counts a goal.
 */
using UnityEngine;
using SickscoreGames.HUDNavigationSystem;

public class BallControl : MonoBehaviour {

	[Header("Scripts")]
	public Rigidbody Rigid;
	public SphereCollider Col;
	public BoxCollider BoxCol;
	public Animator Ani;
	public Transform ChildBall;
	public HUDNavigationElement NavEle;
	public GameObject Effect;
	public bool IsThrow;
	[Header("Audio")]
	public AudioClip ThrowClip;
	public AudioClip EffectClip;
	public AudioClip ImpactRingClip,ImpactFloorClip,ImpactSheetClip,ImpactPoleClip,ImpactNetClip;
	[Header("Variable")]
	public float UpSpeed = 5f;
	public float FowardSpeed = 5f;
	/// <summary>
	/// Set in Start; collisions in the first 2 seconds after that are ignored. For example, a ball
	/// started at t=10 that hits something at t=11.5 (1.5 &lt; 2) makes no sound.
	/// </summary>
	private float StartTime;
	public BallType CurrentType;
	#region new coding
	public enum BallType{
		Basket,
		Soccer,
	}
	#endregion
	void Start(){
		StartTime = Time.time;
	}






	public void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){

			// The effect clip plays only once, because the effect is hidden here and the check
			// then fails.
			if (Effect && Effect.activeSelf) {
				Effect.SetActive (false);
				UIWalkScene.Instance.PlayAudio (EffectClip);
			}
			UIWalkScene.Instance.ShowPickBall(this);
		}

	}
    void OnCollisionEnter(Collision collision){
		if (Time.time - StartTime < 2f) {
			return;
		}
		// Soccer balls get no impact sounds or landing handling.
		if (CurrentType == BallType.Basket) {
			
			switch(collision.gameObject.name){
			case "ring":
				PlayRandomClip (ImpactRingClip);
				break;
			case "Floor":			
				// Landing on the floor turns BoxCol back on (Pick turned it off) and ends the
				// throw, so a later goal trigger won't count it.
				BoxCol.enabled = true;
				IsThrow = false;
				PlayRandomClip (ImpactFloorClip);
				break;
			case "backboard":
				PlayRandomClip (ImpactSheetClip);
				break;
			case "pole":
				PlayRandomClip (ImpactPoleClip);
				break;
			case "net":
				PlayRandomClip(ImpactNetClip);
				break;
			default:
				// Any other non-player object also ends the throw, silently.
				if(!collision.gameObject.CompareTag("Player")){
					BoxCol.enabled = true;
					IsThrow = false;
				}
				break;
			}			
		}
	}
	void PlayRandomClip(AudioClip clip){
		UIWalkScene.Instance.PlayAudio (clip);
	}
	public void OnTriggerExit(Collider other){
		if(other.CompareTag("Player")){
			UIWalkScene.Instance.HidePickBall();
		}
	}	
	public void Pick(Transform Player,Transform pos){
		// Kinematic while carried, so physics doesn't move the ball away from the hold point. For
		// basketballs the sphere becomes a trigger and the box collider is turned off.
		Rigid.isKinematic = true;
		if (CurrentType == BallType.Basket) {
			Col.isTrigger = true;
			BoxCol.enabled = false;
		}
		// Parenting to pos.parent and copying pos's local pose puts the ball exactly on pos.
		transform.SetParent (pos.parent);
		transform.localPosition = pos.localPosition;
		transform.localRotation = pos.localRotation;
		Ani.enabled = true;

	}  

	public void Throw(Transform Player){
		transform.SetParent (null);
		if (Col.isTrigger) {
			Col.isTrigger = false;
		}
		Rigid.isKinematic = false;
		Ani.enabled = false;
		// Once the animator is off, ChildBall's local pose goes back to identity.
		ChildBall.localPosition = Vector3.zero;
		ChildBall.localScale=Vector3.one;
		ChildBall.localRotation = Quaternion.Euler(Vector3.zero);
		if (CurrentType == BallType.Basket) {			
			// Basketballs get an upward part for an arc. For example, FowardSpeed 5 and UpSpeed 5
			// give 5 forward plus 5 up; soccer balls get only the forward push.
			Rigid.AddForce (Player.forward * FowardSpeed + Vector3.up * UpSpeed);
		} else {
			Rigid.AddForce (Player.forward * FowardSpeed);
		}
		UIWalkScene.Instance.PlayAudio (ThrowClip);
		IsThrow = true;
	}

	void ResetPos(){
		UIWalkScene.Instance.PickBall ();

	}


}
