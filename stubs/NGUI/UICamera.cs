// Stand-in for NGUI's UICamera: only whether the pointer is over an NGUI widget, which the host sets.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static bool isOverUI;

    static UICamera()
    {
        Engine.ResetHooks.Add(() => isOverUI = false);
    }
}
