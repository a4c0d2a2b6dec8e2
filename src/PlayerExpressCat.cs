/*
 * Shows facial expressions by swapping the face renderer's main texture for one loaded from
 * Resources, under a folder derived from the saved skin. While enabled it listens to
 * PlayerStateChange and resets to a sad or common face based on the hunger, sleep and mood stats.
 * Timed expressions return to that face after a delay through Invoke.
 */
using UnityEngine;
using System;

/// <summary>
/// 脸部表情控制器
/// </summary>
public class PlayerExpressCat : MonoBehaviour {

    public SkinnedMeshRenderer SkinRender;

    public PlayerAniController PlayerControl;

    public bool AutoInit = false;

    void OnEnable()
    {
        if (PlayerControl != null)
        {
        }
        // Subscribed here and removed in OnDisable, where pending invokes are also cancelled, so a
        // disabled face neither reacts nor changes back later.
        PlayerPrefsKey.PlayerStateChange += OnStateValueChnage;
        ChangeShapes("Common");
        if (AutoInit)
        {
            InitExpress();
        }
    }

    void OnDisable()
    {
        if (PlayerControl != null)
        {
        }
        PlayerPrefsKey.PlayerStateChange -= OnStateValueChnage;
        CancelInvoke();
    }

    public void InitExpress()
    {
        OnStateValueChnage(0);
    }

    void OnStateValueChnage(int type)
    {
        ChangeExpress();
    }

    /// <summary>
    /// 表情分类
    /// </summary>
    void ChangeExpress()
    {
        if (IsSad)
        {
            ChangeShapes("Sad");
        }
        else
        {
            ChangeShapes("Common");
        }
    }

    public void AngryExpress(float time)
    {
        ChangeShapes("Angry");
        InvokeSet(time);
    }

    public void DeviousExpress(float time)
    {
        ChangeShapes("Angry_1");
        InvokeSet(time);
    }
    public void DeviousExpress2(float time)
    {
        ChangeShapes("Angry_3");
        InvokeSet(time);
    }

    public void HappyExpress(float time)
    {
        ChangeShapes("CloseEyes_1");
        InvokeSet(time);
    }

    public void ShriekExpress(float time)
    {
        ChangeShapes("Scared");
        InvokeSet(time);
    }

    private void InvokeSet(float time)
    {
        // Only one revert is pending at a time, so a new timed expression replaces the earlier
        // timer. Invoke takes the method name as a string, so renaming ChangeExpress stops the
        // revert.
        if (IsInvoking("ChangeExpress"))
        {
            CancelInvoke("ChangeExpress");
        }
        Invoke("ChangeExpress", time);
    }

    private void ChangeShapes(string ShapeName)
    {
        // With no face folder nothing is loaded and the current texture stays.
        if (string.IsNullOrEmpty(GetFacePath()) == true) return;
        string path = GetFacePath()+ "/" + ShapeName;
        SkinRender.material.mainTexture=Resources.Load(path,typeof(Texture)) as Texture;
    }

    public string GetFacePath()
    {
        string skinPath = PlayerPrefs.GetString("PlayerSkin", string.Empty);
        string facePath = string.Empty;
        // No saved skin gives "Textures/Skin_1", or an empty path while sleeping. Otherwise the
        // second segment of the saved path is used, so "A/B" gives "Textures/B", and the shape
        // name is then appended.
        if (string.IsNullOrEmpty(skinPath))
        {
            if (PlayerPrefsKey.PlayerIsSleep) {
                facePath = string.Empty;
            } else {
                facePath = "Textures/Skin_1";
            }
        }
        else
        {
            string[] pathParts = skinPath.Split('/');
            facePath = "Textures/"+pathParts[1];           
        }
        return facePath;
    }

    private bool IsSad
    {
        get
        {
            float fhunger = PlayerPrefsKey.GetStateHungerData();
            float fsleep = PlayerPrefsKey.GetStateSleepData();
            float fmoode = PlayerPrefsKey.GetStateHappyData();

            // Sad when any stat is at or below 30. Example: hunger 25 with sleep and mood at 80
            // counts as sad.
            if (fhunger <= 30 || fsleep <= 30 || fmoode <= 30)
            {
                return true;
            }
            return false;
        }
    }
}
