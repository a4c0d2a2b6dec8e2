// The outdoor drag input: the pet's DragPlayerAni it drives.
using UnityEngine;

public class CanDragPlayer : MonoBehaviour {

    public DragPlayerAni DragPlayerSet;
}
