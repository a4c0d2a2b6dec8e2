/*
 * Each frame, moves this object to Target's position plus Offset, but only while Target is set and
 * rend is visible to some camera.
 */
using UnityEngine;

public class Follow : MonoBehaviour {

	public Transform Target;
	public MeshRenderer rend;
	public Vector3 Offset = Vector3.zero;
	private Vector3 SetVec = Vector3.zero;

	void Update () {
		if (Target && rend.isVisible) {
			SetVec.Set (Target.position.x + Offset.x, Target.position.y + Offset.y, Target.position.z + Offset.z);
			transform.position = SetVec;
		}
	}
}
