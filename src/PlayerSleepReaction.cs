// Puts the pet to sleep, or wakes it.
using UnityEngine;

public class PlayerSleepReaction : Reaction {

	public SkinnedMeshRenderer skinnedmeshrender;
	public Animator PlayerAni;

	public override void React(){
		PlayerPrefsKey.PlayerIsSleep = !PlayerPrefsKey.PlayerIsSleep;
		PlayerAni.SetBool ("Sleep", PlayerPrefsKey.PlayerIsSleep);
	}
}
