// The spot the pet runs to when it is unhappy.
using UnityEngine;

public class PlayerSoundControl : MonoBehaviour {

    public Transform SoundPos;

    public Vector3 GetPos()
    {
        return SoundPos.position;
    }
}
