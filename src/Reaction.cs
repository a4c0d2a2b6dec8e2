// A reaction asset: what a ReactionCollection does when it reacts.
using UnityEngine;

public abstract class Reaction : ScriptableObject {

	// Run once by the collection's Start, before the first React.
	public virtual void Init(){
	}

	public abstract void React();
}
