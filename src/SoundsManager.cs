// The home scene's button and buy sounds, played on this object's AudioSource.
using UnityEngine;

public class SoundsManager : MonoBehaviour {

    public static SoundsManager Instance;

    public AudioClip ButtonClip;
    public AudioClip BuyFoodClip;

    private AudioSource AudioSet;

    void Awake()
    {
        Instance = this;
        AudioSet = GetComponent<AudioSource>();
    }

    public void ButtonClick()
    {
        AudioSet.PlayOneShot(ButtonClip);
    }

    public void BuyFoodClick()
    {
        AudioSet.PlayOneShot(BuyFoodClip);
    }
}
