/*
 * Swaps the pet models placed at the outdoor, living, kitchen, bed, dress and bath positions, and
 * points the scene's controllers and shared reactions at the new instances. Birds get a model
 * index from the saved game level checked against the ChangeLevel thresholds, on Awake and again
 * through UpGrade. Dogs get it from a breed name through GetPlayerId, either for five positions at
 * once or for the dress position alone. Each swap empties a position, creates the prefab at that
 * index from the matching array, then writes renderers, animators, IK and anchor transforms into
 * the components that drive that scene. The hat and glasses reactions also receive a suffix string
 * chosen per index.
 */
using UnityEngine;
using ReactionSystem;
using RootMotion.FinalIK;
using System;

/// <summary>
/// 애완동물들 변경하는 스크립트다.
/// </summary>
[ExecuteInEditMode]
public class PlayerChangeSet : MonoBehaviour {

    /// <summary>
    /// Parent transforms for each scene's model; every swap empties one and creates a fresh prefab
    /// under it.
    /// </summary>
    public Transform OutDoorPos;
    //일상 위치
    public Transform LivingPos;

    public Transform KitchenPos;

    public Transform BedPos;

    public Transform DressPos;

    public Transform BathPos;
    /// <summary>
    /// Its first reaction must be a PlayerSleepReaction, because the swap casts it directly and
    /// gives it the bed model's renderer and animator.
    /// </summary>
    public PLayerReactionCollection SleepReaction;

    public UIOutDoor UIOut;

    public MouseZoon MouseSet;

    public AimBoxing AimSet;

    public CanDragPlayer DragPlayer;
    public BathRoomControl BathControl;

    public AimClick ClickControl;

    /// <summary>
    /// Prefab arrays indexed by model id; every array read by a swap needs an entry at that id.
    /// Bird ids stay below ChangeLevel.Length, while GetPlayerId can return 0 to 9.
    /// </summary>
    public GameObject[] OutDoorPlayers;
    public GameObject[] LivingPlayers;
    public GameObject[] KitchenPlayers;
    public GameObject[] BedPlayers;
    public GameObject[] DressPlayers;
    public GameObject[] BathPlayers;
    /// <summary>
    /// Extra child added beside the dress model when ChangePlayerDogDresss is called with IsMark
    /// set.
    /// </summary>
    public GameObject QuestionMark;

    /// <summary>
    /// The first reaction of each collection is read as a ReplacFurnitureReaction, and slot 0 of
    /// its replacefurnitureparent is pointed at the matching collection on the new dress model.
    /// </summary>
    public ReactionCollection HatReaction;
    public ReactionCollection GlassesReaction;
    public ReactionCollection SkinReaction;
       
    public ReactionCollection EyeReaction;

    /// <summary>
    /// Level thresholds per bird model id. Awake picks the highest index whose threshold the level
    /// has reached, and neither search ever picks entry 0, so the scene's own models stay until a
    /// higher threshold is reached.
    /// </summary>
    public int[] ChangeLevel;

    public PlayerAniController.PlayerType PlayerType;

    /// <summary>
    /// Breed name of the last full dog swap. It starts empty and lets ChangePlayerDogAll skip a
    /// rebuild for the same name.
    /// </summary>
    private string PlayerName = string.Empty;
   

    void Awake()
    {      
        // With ExecuteInEditMode, Awake also runs in the editor; returning here keeps scene
        // objects from being rebuilt outside play mode.
        if (Application.isPlaying == false) return;

        if (PlayerType == PlayerAniController.PlayerType.Bird)
        {
            int level = PlayerPrefsKey.GetGameCurrentLevelData();
            // Searches from the top threshold down and stops at the first one reached. Example:
            // with ChangeLevel {0, 5, 10} and level 7, it tests i = 2 (7 < 10), then i = 1 (7 >=
            // 5), so ChangePlayer(1) runs.
            for (int i = ChangeLevel.Length - 1; i >= 0; i--)
            {
                // The i != 0 test means that a level below every higher threshold leaves the
                // existing models untouched.
                if (level >= ChangeLevel[i]&&i!=0)
                {
                    ChangePlayer(i);
                    break;
                }
            }
        }
        else if (PlayerType == PlayerAniController.PlayerType.Dog)
        {
            string path = PlayerPrefs.GetString("PlayerSkin", string.Empty);
            string dogname = PlayerPrefs.GetString("PlayerSkinName", string.Empty);
            
            // A saved breed name starts a full dog swap; with none saved, the scene's models stay
            // as placed.
            if (string.IsNullOrEmpty(dogname) == false)
            {
                ChangePlayerDogAll(dogname, path);
            }
        }
    }

    /// <summary>
    /// 游戏等级提升后，同步角色升级
    /// </summary>
    public void UpGrade()
    {
        // Dogs are unaffected. For birds the current level must equal a threshold exactly, so a
        // swap happens only at the level where a new model unlocks. Example: with ChangeLevel {0,
        // 5, 10}, level 10 swaps to model 2, while level 11 changes nothing.
        if (PlayerType == PlayerAniController.PlayerType.Bird)
        {
            int level = PlayerPrefsKey.GetGameCurrentLevelData();
            for (int i = 0; i < ChangeLevel.Length; i++)
            {
                if (level == ChangeLevel[i] && i != 0)
                {
                    ChangePlayer(i);
                }
            }
        }
    }

    /// <summary>
    /// 根据等级替换角色
    /// </summary>
    /// <param name="playerid"></param>
    private void ChangePlayer(int playerid = 0)
    {
        // Ids at or past the threshold count are ignored, so the prefab arrays only need
        // ChangeLevel.Length entries for birds.
        if (playerid >= ChangeLevel.Length) return;
        // NGUITools.DestroyChildren empties the position and AddChild creates the chosen prefab
        // under it; the same pair repeats for every position below.
        NGUITools.DestroyChildren(OutDoorPos);
        var outDoorPlayer = NGUITools.AddChild(OutDoorPos.gameObject, OutDoorPlayers[playerid]);
        // The outdoor UI drives the new instance's PlayerAniController, found anywhere below the
        // prefab root.
        UIOut.playerSet = outDoorPlayer.GetComponentInChildren<PlayerAniController>();
        NGUITools.DestroyChildren(LivingPos);
        var livingPlayer = NGUITools.AddChild(LivingPos.gameObject, LivingPlayers[playerid]);

        NGUITools.DestroyChildren(BedPos);
        var bedPlayer = NGUITools.AddChild(BedPos.gameObject, BedPlayers[playerid]);
        PlayerSleepReaction reaction = (PlayerSleepReaction)SleepReaction.reactions[0];
        reaction.skinnedmeshrender = bedPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
        reaction.PlayerAni = bedPlayer.GetComponentInChildren<Animator>();

        NGUITools.DestroyChildren(KitchenPos);
        var kitchenPlayer = NGUITools.AddChild(KitchenPos.gameObject, KitchenPlayers[playerid]);
        MouseSet.PlayerAnimator = kitchenPlayer.GetComponentInChildren<Animator>();
        MouseSet.playerRender = kitchenPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
        // The kitchen aim IK is shared: AimBoxing and MouseZoon both get the same AimIK instance.
        AimSet.aimIK = kitchenPlayer.GetComponentInChildren<AimIK>();
        MouseSet.AimIKSet = AimSet.aimIK;
        // Transform.Find with a plain name searches direct children only, so PunchPin must sit
        // directly under the prefab root. The same holds for the bath anchors and PlayerAudio
        // below.
        AimSet.pin = kitchenPlayer.transform.Find("PunchPin");
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        // A bath model exists only after an earlier swap. Its local pose is read from
        // BathControl.PlayerTrans before it is destroyed; on the first build the pose stays at
        // zero position and identity rotation.
        if (BathPos.childCount > 0)
        {
            pos = BathControl.PlayerTrans.localPosition;
            rot = BathControl.PlayerTrans.localRotation;
        }

        NGUITools.DestroyChildren(BathPos);
        var bathPlayer = NGUITools.AddChild(BathPos.gameObject, BathPlayers[playerid]);
        if (bathPlayer) {
            BathControl.StandPos = bathPlayer.transform.Find("Player_Pos");
            BathControl.PeePos = bathPlayer.transform.Find("Player_Pee_Pos");
            BathControl.MoveEndPos = bathPlayer.transform.Find("PlayerEndPos");
            BathControl.PlayerAni = bathPlayer.transform.GetComponentInChildren<Animator>();
            // PlayerTrans is the Animator's own transform, so the pose restored below applies to
            // the animated object, not to the prefab root.
            BathControl.PlayerTrans = BathControl.PlayerAni.transform;
            // SetController runs only after all anchors and the animator are assigned.
            BathControl.SetController();
        }

        // ClickControl gets the bath controller plus the bath model's IK, animation controller,
        // pin and audio source, so clicks in the bath act on the new instance.
        ClickControl.BathControl = BathControl;
        if (ClickControl) {
            ClickControl.aimIK = bathPlayer.GetComponentInChildren<AimIK>();
            ClickControl.PlayerAniControl = bathPlayer.GetComponentInChildren<PlayerAniController>();
            ClickControl.pin = bathPlayer.transform.Find("PunchPin");
            ClickControl.AudioSet = bathPlayer.transform.Find("PlayerAudio").GetComponent<AudioSource>();
        }
       
        // Restores the captured pose, so a level-up swap leaves the bath model where the old one
        // stood.
        BathControl.PlayerTrans.localPosition = pos;
        BathControl.PlayerTrans.localRotation = rot;

        NGUITools.DestroyChildren(DressPos);
        var dressPlayer = NGUITools.AddChild(DressPos.gameObject, DressPlayers[playerid]);
        var HatPoint = dressPlayer.GetComponentInChildren<PlayerDressPoint>();
        // Hat suffix per bird model: id 0 uses "_Small", id 1 uses "_Middle" and id 2 an empty
        // suffix; any other id keeps the previous suffix.
        ReplacFurnitureReaction hatReplace = HatReaction.reactions[0] as ReplacFurnitureReaction;
        hatReplace.replacefurnitureparent[0] = HatPoint.HatCollect;
        if (playerid == 0)
        {
            hatReplace.AddHat = "_Small";
        }
        else if (playerid == 1)
        {
            hatReplace.AddHat = "_Middle";
        }
        else if (playerid == 2)
        {
            hatReplace.AddHat = "";
        }

        ReplacFurnitureReaction glassesReplace = GlassesReaction.reactions[0] as ReplacFurnitureReaction;
        glassesReplace.replacefurnitureparent[0] = HatPoint.GlassesCollect;
        ReplacFurnitureReaction skinReplace = SkinReaction.reactions[0] as ReplacFurnitureReaction;
        skinReplace.replacefurnitureparent[0] = HatPoint.SkinCollect;
        // Only this bird path points the eye reaction at the new model; both dog methods leave it
        // as it was.
        ReplacFurnitureReaction eyeReplace = EyeReaction.reactions[0] as ReplacFurnitureReaction;
        eyeReplace.replacefurnitureparent[0] = HatPoint.EyeCollect;       
    }

    /// <summary>
    /// 替换宠物角色的换装系统
    /// </summary>
    /// <param name="dogName"></param>
    /// <param name="furniture_material"></param>
    public void ChangePlayerDogDresss(string dogName, string furniture_material,bool IsMark=false)
    {
        // Rebuilds just the dress position. The other scene models and PlayerName stay unchanged,
        // so a later ChangePlayerDogAll still compares against the last full swap.
        int playerid = GetPlayerId(dogName);
        NGUITools.DestroyChildren(DressPos);
        var dressPlayer = NGUITools.AddChild(DressPos.gameObject, DressPlayers[playerid]);

        var HatPoint = dressPlayer.GetComponentInChildren<PlayerDressPoint>();
        // IsMark shows a silhouette: a QuestionMark object is added next to the model and the
        // model's material colour is set to black. Reading renderer.material gives this renderer
        // its own material instance, so other models that share the asset are not darkened.
        if (IsMark) {
            NGUITools.AddChild(DressPos.gameObject, QuestionMark);
            SkinnedMeshRenderer dressRenderer = dressPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
            dressRenderer.material.SetColor("_Color", new Color(0,0,0,255));
        }
        //Change Hat
        ReplacFurnitureReaction hatReplace = HatReaction.reactions[0] as ReplacFurnitureReaction;
        hatReplace.replacefurnitureparent[0] = HatPoint.HatCollect;

        ReplacFurnitureReaction glassesReplace = GlassesReaction.reactions[0] as ReplacFurnitureReaction;
        glassesReplace.replacefurnitureparent[0] = HatPoint.GlassesCollect;
        ReplacFurnitureReaction skinReplace = SkinReaction.reactions[0] as ReplacFurnitureReaction;
        skinReplace.replacefurnitureparent[0] = HatPoint.SkinCollect;
        // Only the default breed (id 0) takes the given material, loaded from Resources into slot
        // 0 of the SkinCollect renderer. renderer.materials returns a copy of the array, so it
        // must be assigned back for the change to show.
        if (playerid == 0)
        {
            SkinnedMeshRenderer rend = HatPoint.SkinCollect.GetComponent<SkinnedMeshRenderer>();
            Material[] mats = rend.materials;
            mats[0] = Resources.Load(furniture_material, typeof(Material)) as Material;
            rend.materials = mats;
        }
       
        // The hat and glasses reactions are shared, so id 9 leaves the suffixes from the previous
        // breed in place. Malamute reuses BullDog glasses, and Shihtzu reuses Cocker glasses.
        if (playerid == 0)
        {
            // ChangePlayerDogAll repeats the same suffix table; a new breed needs an entry in
            // both.
            hatReplace.AddHat = "";
            glassesReplace.AddGlasses = "";
        }
        else if (playerid == 1)
        {
            hatReplace.AddHat = "_BullDog";
            glassesReplace.AddGlasses = "_BullDog";
        }
        else if (playerid == 2)
        {
            hatReplace.AddHat = "_Cocker";
            glassesReplace.AddGlasses = "_Cocker";
        }
        else if (playerid == 3)
        {
            hatReplace.AddHat = "_Malamute";
            glassesReplace.AddGlasses = "_BullDog";
        }
        else if (playerid == 4)
        {
            hatReplace.AddHat = "_Shihtzu";
            glassesReplace.AddGlasses = "_Cocker";
        }
        else if (playerid == 5)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
        else if (playerid == 6)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
        else if (playerid == 7)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
        else if (playerid == 8)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
    }
    
    /// <summary>
    /// 替换宠物角色
    /// </summary>
    /// <param name="dogName"></param>
    /// <param name="path"></param>
    public void ChangePlayerDogAll(string dogName, string path)
    {
        // Compares against the cached name, so calling again with the current breed returns before
        // touching the scene. Example: ChangePlayerDogAll("Corgi", p) twice rebuilds once.
        if (PlayerName.CompareTo(dogName) == 0) return;
        PlayerName = dogName;
        // The bath position is not rebuilt here; the other five positions get the breed's prefabs.
        int playerid = GetPlayerId(dogName);
        NGUITools.DestroyChildren(OutDoorPos);
        var outDoorPlayer = NGUITools.AddChild(OutDoorPos.gameObject, OutDoorPlayers[playerid]);
        UIOut.playerSet = outDoorPlayer.GetComponentInChildren<PlayerAniController>();
        // The drag component also targets the outdoor instance, which the bird swap does not set.
        this.DragPlayer.DragPlayerSet = outDoorPlayer.GetComponentInChildren<DragPlayerAni>();

        NGUITools.DestroyChildren(LivingPos);
        var livingPlayer = NGUITools.AddChild(LivingPos.gameObject, LivingPlayers[playerid]);

        NGUITools.DestroyChildren(BedPos);
        var bedPlayer = NGUITools.AddChild(BedPos.gameObject, BedPlayers[playerid]);
        PlayerSleepReaction reaction = (PlayerSleepReaction)SleepReaction.reactions[0];
        reaction.skinnedmeshrender = bedPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
        reaction.PlayerAni = bedPlayer.GetComponentInChildren<Animator>();

        NGUITools.DestroyChildren(KitchenPos);
        var kitchenPlayer = NGUITools.AddChild(KitchenPos.gameObject, KitchenPlayers[playerid]);
        MouseSet.PlayerAnimator = kitchenPlayer.GetComponentInChildren<Animator>();
        MouseSet.playerRender = kitchenPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
        AimSet.aimIK = kitchenPlayer.GetComponentInChildren<AimIK>();
        MouseSet.AimIKSet = AimSet.aimIK;
        AimSet.pin = kitchenPlayer.transform.Find("PunchPin");

        NGUITools.DestroyChildren(DressPos);
        var dressPlayer = NGUITools.AddChild(DressPos.gameObject, DressPlayers[playerid]);
        var HatPoint = dressPlayer.GetComponentInChildren<PlayerDressPoint>();
        //Change Hat
        ReplacFurnitureReaction hatReplace = HatReaction.reactions[0] as ReplacFurnitureReaction;
        hatReplace.replacefurnitureparent[0] = HatPoint.HatCollect;
       
        ReplacFurnitureReaction glassesReplace = GlassesReaction.reactions[0] as ReplacFurnitureReaction;
        glassesReplace.replacefurnitureparent[0] = HatPoint.GlassesCollect;
        ReplacFurnitureReaction skinReplace = SkinReaction.reactions[0] as ReplacFurnitureReaction;
        skinReplace.replacefurnitureparent[0] = HatPoint.SkinCollect;

        // Suffixes per breed: ids 5 to 8 all use "_Third", and Malamute and Shihtzu reuse the
        // BullDog and Cocker glasses suffixes.
        if (playerid == 0)
        {
            hatReplace.AddHat = "";
            glassesReplace.AddGlasses = "";
        }
        else if (playerid == 1)
        {
            hatReplace.AddHat = "_BullDog";
            glassesReplace.AddGlasses = "_BullDog";
        }
        else if (playerid == 2)
        {
            hatReplace.AddHat = "_Cocker";
            glassesReplace.AddGlasses = "_Cocker";
        }
        else if (playerid == 3)
        {
            hatReplace.AddHat = "_Malamute";
            glassesReplace.AddGlasses = "_BullDog";
        }
        else if (playerid == 4)
        {
            hatReplace.AddHat = "_Shihtzu";
            glassesReplace.AddGlasses = "_Cocker";
        }
        else if (playerid == 5)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
        else if (playerid == 6)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
        else if (playerid == 7)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
        else if (playerid == 8)
        {
            hatReplace.AddHat = "_Third";
            glassesReplace.AddGlasses = "_Third";
        }
    }

    /// <summary>
    /// 获取宠物的ID
    /// </summary>
    /// <param name="dogName"></param>
    /// <returns></returns>
    private int GetPlayerId(string dogName)
    {
        // Maps a breed name to the model id that indexes every prefab array. Matching is exact and
        // case-sensitive, and an unknown name or null falls to the default and yields 0. Example:
        // "Corgi" returns 6, and "Shihtzu Gray" returns 9.
        int playerid = 0;
        switch (dogName)
        {
            case "BullDog":
                playerid = 1;
                break;
            case "Cocker":
                playerid = 2;
                break;
            case "Malamute":
                playerid = 3;
                break;
            case "Shihtzu":
                playerid = 4;
                break;
            case "Bigear":
                playerid = 5;
                break;
            case "Corgi":
                playerid = 6;
                break;
            case "Shiba":
                playerid = 7;
                break;
            case "Big muzzle":
                playerid = 8;
                break;
            case "Shihtzu Gray":
                playerid = 9;
                break;
            default:
                playerid = 0;
                break;
        }
        return playerid;
    }
}
