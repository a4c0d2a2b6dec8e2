// The hit-ball round: for a set time each tap on the item is a hit, and the hits give the reward.
using UnityEngine;

public class MoveItemRabbitBall : MonoBehaviour
{
    public static MoveItemRabbitBall Instance;

    public CanShowReaction ShowReaction;
    // Seconds a round lasts, and the hits that fill the reward bar.
    public float MoveTime = 10f;
    public int FullHits = 20;
    public bool IsMove;

    private float TimeLeft;
    private int Hits;

    void Awake()
    {
        Instance = this;
    }

    public bool IsCanMove()
    {
        return gameObject.activeInHierarchy;
    }

    public void StartMove()
    {
        TimeLeft = MoveTime;
        Hits = 0;
        IsMove = true;
    }

    void Update()
    {
        if (!IsMove) return;

        TimeLeft -= Time.deltaTime;
        if (TimeLeft > 0)
        {
            ShowReaction.SetProgress(TimeLeft / MoveTime);
            return;
        }

        // The round is over: the reward follows the hits, shown on the outdoor pet.
        IsMove = false;
        ShowReaction.HideProgress();
        ShowReaction.ShowRewardEffect(Mathf.Clamp01((float)Hits / FullHits), UIOutDoor.instance.playerSet);
        ShowReaction.MoveItemEnd();
    }

    void OnMouseDown()
    {
        if (!IsMove) return;

        Hits++;
        ShowReaction.SetRewardProgress(Mathf.Clamp01((float)Hits / FullHits));
    }
}
