// The kitchen pet's parts that PlayerChangeSet rewires, and the particle effect played on a boost.
using UnityEngine;
using RootMotion.FinalIK;

public class MouseZoon : MonoBehaviour {

    public static MouseZoon instance;

    public Animator PlayerAnimator;
    public SkinnedMeshRenderer playerRender;
    public AimIK AimIKSet;
    public ParticleSystem Effect;

    void Awake()
    {
        instance = this;
    }

    // Called by Unity at start, and by the sleep and food screens to play the effect again.
    public void Start()
    {
        Effect.Play();
    }
}
