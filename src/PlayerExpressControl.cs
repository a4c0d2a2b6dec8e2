/*
 * Drives facial blend shapes through a RandomEyes3D component, switching between random shapes
 * while the animation controller listens and fixed expressions otherwise. The controller's
 * ListenCall starts or stops random shapes, while MoveComplete and TouchCall stop them. While
 * random shapes are off, RandomIdle clears the face every 10 seconds, and ChangeExpress restores a
 * sad or smiling face 3 seconds later. Timed expressions use the same ChangeExpress revert.
 */
using UnityEngine;
using System;
using CrazyMinnow.SALSA;

/// <summary>
/// 脸部表情控制器
/// </summary>
public class PlayerExpressControl : MonoBehaviour {

    public RandomEyes3D randomEyes3D;

    public PlayerAniController PlayerControl;

    /// <summary>
    /// True while RandomEyes3D is generating random custom shapes.
    /// </summary>
    bool IsRandomShape;
    public bool AutoInit = false;

    void OnEnable()
    {
        if (PlayerControl != null)
        {
            // Subscribed here and removed in OnDisable. Removing with a new delegate works because
            // delegates compare equal by target and method.
            PlayerControl.MoveComplete += new PlayerAniController.EventHandler(EndRandomExpress);
            PlayerControl.TouchCall += new PlayerAniController.EventHandler(EndRandomExpress);
            PlayerControl.ListenCall += new PlayerAniController.EventHandler(StartRandomExpress);
        }
        PlayerPrefsKey.PlayerStateChange += OnStateValueChnage;
        IsRandomShape = false;
        randomEyes3D.SetCustomShapeRandom(false);
        ChangeShapes("None");
        if (AutoInit)
        {
            InitExpress();
        }
    }

    void OnDisable()
    {
        if (PlayerControl != null)
        {
            PlayerControl.MoveComplete -= new PlayerAniController.EventHandler(EndRandomExpress);
            PlayerControl.TouchCall -= new PlayerAniController.EventHandler(EndRandomExpress);
            PlayerControl.ListenCall -= new PlayerAniController.EventHandler(StartRandomExpress);
        }
        PlayerPrefsKey.PlayerStateChange -= OnStateValueChnage;
        CancelInvoke();
    }

    /// <summary>
    /// 开始随机表情
    /// </summary>
    /// <param name="sender"></param>
    void StartRandomExpress(object sender, int type)
    {
        // Type 2 turns random shapes on and cancels every pending invoke, including the idle
        // cycle. Any other call while random shapes are on turns them off, restores the state face
        // and restarts the idle cycle.
        if (type == 2 && IsRandomShape == false)
        {
            CancelInvoke();
            IsRandomShape = true;
            ChangeShapes("None");
            randomEyes3D.SetCustomShapeRandom(true);
        }
        else if (IsRandomShape == true)
        {
            IsRandomShape = false;
            randomEyes3D.SetCustomShapeRandom(false);
            //状态时修改表情
            ChangeExpress();
            InvokeRepeating("RandomIdle", 10, 10);
        }
    }

    /// <summary>
    /// 结束随机表情
    /// </summary>
    /// <param name="sender"></param>
    void EndRandomExpress(object sender, int type)
    {
        // Type -1 is ignored; any other type ends random shapes the same way StartRandomExpress
        // does.
        if (IsRandomShape == true&&type!=-1)
        {
            IsRandomShape = false;
            randomEyes3D.SetCustomShapeRandom(false);
            //状态时修改表情
            ChangeExpress();
            InvokeRepeating("RandomIdle", 10, 10);
        }
    }

    /// <summary>
    /// Applies the state face at once and starts the idle cycle: the first RandomIdle comes after
    /// 10 s, then every 10 s.
    /// </summary>
    public void InitExpress()
    {
        OnStateValueChnage(0);
        InvokeRepeating("RandomIdle", 10, 10);
    }

    /// <summary>
    /// 闲置修改表情
    /// </summary>
    void RandomIdle()
    {
        // Clears to the neutral shape; InvokeSet brings back the state face after 3 s.
        ChangeShapes("None");
        InvokeSet(3);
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
            ChangeShapes("Smile");
        }
    }

    public void AngryExpress(float time)
    {
        ChangeShapes("Angry");
        InvokeSet(time);
    }

    public void DeviousExpress(float time)
    {
        ChangeShapes("Devious");
        InvokeSet(time);
    }

    public void HappyExpress(float time)
    {
        ChangeShapes("Happy");
        InvokeSet(time);
    }

    public void ShriekExpress(float time)
    {
        ChangeShapes("Shriek");
        InvokeSet(time);
    }

    private void InvokeSet(float time)
    {
        if (IsInvoking("ChangeExpress"))
        {
            CancelInvoke("ChangeExpress");
        }
        Invoke("ChangeExpress", time);
    }

    private void ChangeShapes(string ShapeName)
    {
        randomEyes3D.SetCustomShape(ShapeName);
    }

    private bool IsSad
    {
        get
        {
            float fhunger = PlayerPrefsKey.GetStateHungerData();
            float fsleep = PlayerPrefsKey.GetStateSleepData();
            float fmoode = PlayerPrefsKey.GetStateHappyData();

            if (fhunger <= 30 || fsleep <= 30 || fmoode <= 30)
            {
                return true;
            }
            return false;
        }
    }
}
