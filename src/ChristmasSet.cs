// Held by the Christmas scene: turns the Christmas mode on and fires the fireworks.
using UnityEngine;

public class ChristmasSet : MonoBehaviour
{
    public ParticleSystem FireWork;

    void Awake()
    {
        PlayerPrefsKey.IsInChristmas = true;
    }

    public void ShowFireWork()
    {
        FireWork.Play();
    }
}
