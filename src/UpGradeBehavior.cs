/*
 * When this animator state is entered and an upgrade is pending, clears the flag and opens the HUD
 * upgrade panel for the current level.
 */
using UnityEngine;

public class UpGradeBehavior : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (PlayerPrefsKey.IsUpGrade && PlayerStateManager.instance != null)
		{
			PlayerPrefsKey.IsUpGrade = false;
			UIHUD.instance.UpGrade.gameObject.SetActive(true);
			UIHUD.instance.UpGrade._Show(true);
		}
	}

}
