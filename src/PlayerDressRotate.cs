/*
 * Spins the object about its Y axis while the first touch moves, turning it opposite to the
 * finger's horizontal movement for that frame.
 */
using UnityEngine;

/// <summary>
/// 角色换装系统中点住角色左右旋转功能
/// </summary>
public class PlayerDressRotate : MonoBehaviour {

    void Update()
    {
        RotateMobile();
    }


    void RotateMobile()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                transform.Rotate(0, -touchDeltaPosition.x, 0);
            }
        }
    }
}
