/*
 * Room-select map. When enabled away from the origin, it tweens back to origin and normal scale.
 * Picking a room plays that room's animation, then slides and enlarges the whole map, and UIHUD
 * opens the chosen scene when the slide ends. IsMove blocks new picks while any tween runs.
 */
using UnityEngine;
using DG.Tweening;

public class UISelect : MonoBehaviour
{
	public Vector3 MovePos;
	
	private bool IsMove;
	
	private string CurrentRoomName = string.Empty;
	
	private Animator AniSet;
	
	void OnEnable()
	{
		// Moving back takes 2 seconds, and OnInitEnd clears IsMove when it finishes.
		if(transform.position!=Vector3.zero)
		{
			IsMove = true;
			transform.DOLocalMove(Vector3.zero,2).OnComplete(OnInitEnd);
			transform.DOScale(Vector3.one,2);
		}
	}
	
	private void OnInitEnd()
	{
		IsMove = false;
	}
	
	public void SelectScene(string sceneName)
	{
		if(IsMove)
			return;
		// The name is saved for OnMoveEnd, which picks the scene to open once the tween completes.
		CurrentRoomName = sceneName;
		SoundsManager.Instance.ButtonClick();
		// Each case reads the child named after the room for both its offset and its Animator.
		switch(sceneName)
		{
			case "Walk" :
				MovePos = transform.Find("Walk").localPosition;
				AniSet = transform.Find("Walk").GetComponent<Animator>();
			break;
			case "Out" :
				MovePos = transform.Find("Out").localPosition;
				AniSet = transform.Find("Out").GetComponent<Animator>();
			break;
			case "Living" :
				MovePos = transform.Find("Living").localPosition;
				AniSet = transform.Find("Living").GetComponent<Animator>();
			break;
			case "Kitchen" :
				MovePos = transform.Find("Kitchen").localPosition;
				AniSet = transform.Find("Kitchen").GetComponent<Animator>();
			break;
			case "Bath" :
				MovePos = transform.Find("Bath").localPosition;
				AniSet = transform.Find("Bath").GetComponent<Animator>();
			break;
			case "Bed" :
				MovePos = transform.Find("Bed").localPosition;
				AniSet = transform.Find("Bed").GetComponent<Animator>();
			break;
			case "Dress" :
				MovePos = transform.Find("Dress").localPosition;
				AniSet = transform.Find("Dress").GetComponent<Animator>();
			break;
		}
		IsMove = true;
		AniSet.SetTrigger("Play");
		MoveFade();
	}
	
	private void MoveFade()
	{
		// Over 3 seconds the map moves to the opposite of the room's local offset and scales to
		// 1.6. For example, a room at (200,0,0) sends the map to (-200,0,0).
		transform.DOLocalMove(-MovePos,3).OnComplete(OnMoveEnd);
		transform.DOScale(new Vector3(1.6F,1.6F,1.6F),3);
	}
	
	private void OnMoveEnd()
	{
		switch(CurrentRoomName)
		{
			case "Walk" :
				UIHUD.instance.WalkScene();
			break;
			case "Out" :
				UIHUD.instance.OpenOutDoorScene();
			break;
			case "Living" :
				UIHUD.instance.OpenLivingRoomScene();
			break;
			case "Kitchen" :
				UIHUD.instance.OpenKitchenScene();
			break;
			case "Bath" :
				UIHUD.instance.OpenBathScene();
			break;
			case "Bed" :
				UIHUD.instance.OpenBedRoomScene();
			break;
			case "Dress" :
				UIHUD.instance.OpenDressScene();
			break;
		}
		IsMove = false;
	}
}
