// Stand-in for NGUI's UICenterOnChild: remembers which child of the scroll view was centred (nothing is drawn, so nothing scrolls).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target != null ? target.gameObject : null;
    }
}
