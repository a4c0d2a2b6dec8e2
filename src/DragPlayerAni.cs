// Marks the outdoor pet model that CanDragPlayer drags.
using UnityEngine;

public class DragPlayerAni : MonoBehaviour {
}
