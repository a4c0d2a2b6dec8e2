/*
 * Dresses a model from the saved choices each time it is enabled: hat and glasses prefabs are
 * created at their anchor points, and body, eye and wing materials are swapped from Resources.
 * Each item keeps the last applied path in a private field and does nothing when the saved path is
 * unchanged, so re-enabling an unchanged model loads nothing. AddHat and AddGlasses are appended
 * to the hat and glasses paths to pick a variant per model.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色换装系统
/// </summary>
public class PlayerDressControl : MonoBehaviour {

    public Transform HatPoint;

    public Transform GlassesPoint;

    public SkinnedMeshRenderer BodyRender;
    public SkinnedMeshRenderer EyeRender;
    public SkinnedMeshRenderer[] WingsRender;
    public MeshRenderer[] EyeMeshRender;
    /// <summary>
    /// When set, a two-part skin path is redirected to the Skin_Walk folder before loading.
    /// </summary>
    public bool IsShadowType=false;

    /// <summary>
    /// Suffix appended to the saved path before loading. Example: a saved path "X" with "_Cocker"
    /// loads "X_Cocker".
    /// </summary>
    public string AddHat = "";

    public string AddGlasses = "";

    private string HatName = string.Empty;
    private string GlassesName = string.Empty;
    private string EyeName = string.Empty;
    private string SkinName = string.Empty;
    private string WingName = string.Empty;

    void OnEnable () {

        string hatPath=PlayerPrefs.GetString("PlayerHat", "");
        string glassesPath = PlayerPrefs.GetString("PlayerGlasses", "");
        string eyePath = PlayerPrefs.GetString("PlayerEye", "");
        string skinPath = PlayerPrefs.GetString("PlayerSkin", "");

        // The same PlayerSkin path feeds both the body and the wings.
        InitHat(hatPath);
        InitGlasses(glassesPath);
        InitBody(skinPath);
        InitEye(eyePath);
        InitWings(skinPath);
    }

    private void InitHat(string HatPath)
    {
        if (HatPath.CompareTo(HatName) != 0)
        {
            // The old hat is removed whenever the path changes. An empty path is cached too, so
            // the point stays empty until another hat is chosen.
            NGUITools.DestroyChildren(HatPoint);
            HatName = HatPath;
            if (string.IsNullOrEmpty(HatPath)) return;
            var HatObject = Instantiate(Resources.Load(HatPath + AddHat, typeof(GameObject))) as GameObject;
            HatObject.SetActive(true);
            HatObject.transform.parent = HatPoint;
            // The local transform is reset so the item sits exactly on the anchor point.
            HatObject.transform.localPosition = Vector3.zero;
            HatObject.transform.localScale = Vector3.one;
            HatObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    private void InitGlasses(string GlassesPath)
    {
        if (GlassesPath.CompareTo(GlassesName) != 0)
        {
            NGUITools.DestroyChildren(GlassesPoint);
            GlassesName = GlassesPath;
            if (string.IsNullOrEmpty(GlassesPath)) return;
            var GlassesObject = Instantiate(Resources.Load(GlassesPath + AddGlasses, typeof(GameObject))) as GameObject;
            GlassesObject.SetActive(true);
            GlassesObject.transform.parent = GlassesPoint;
            GlassesObject.transform.localPosition = Vector3.zero;
            GlassesObject.transform.localScale = Vector3.one;
            GlassesObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    void InitBody(string SkinPath)
    {
        if (BodyRender == null) return;
        if (IsShadowType)
        {
            // Example: "A/B" becomes "Skin_Walk/B"; a path with any other number of parts is used
            // unchanged.
            string[] pathParts = SkinPath.Split('/');
            if (pathParts.Length == 2)
            {
                SkinPath = "Skin_Walk/" + pathParts[1];
            }
        }
        if (SkinPath.CompareTo(SkinName) != 0)
        {
            // An empty path returns before caching, so the current body material stays.
            if (string.IsNullOrEmpty(SkinPath))
                return;
            SkinName = SkinPath;
            // materials returns a copy of the array; slot 0 is replaced and the array is written
            // back.
            Material[] mat = BodyRender.materials;
            mat[0] = Resources.Load(SkinPath, typeof(Material)) as Material;
            BodyRender.materials = mat;
        }
    }

    void InitWings(string WingPath)
    {
        if (WingsRender.Length == 0) return;
        if (WingPath.CompareTo(WingName) != 0)
        {
            if (string.IsNullOrEmpty(WingPath))
                return;
            for (int i = 0; i < WingsRender.Length; i++)
            {
                WingName = WingPath;
                // Every wing renderer gets the same material loaded from the skin path.
                Material mat = WingsRender[i].material;
                mat = Resources.Load(WingPath, typeof(Material)) as Material;
                WingsRender[i].material = mat;
            }
           
        }
    }

    void InitEye(string EyePath)
    {
        if (EyePath.CompareTo(EyeName) != 0)
        {
            if (string.IsNullOrEmpty(EyePath))
                return;
            if (EyeRender != null)
            {
                EyeName = EyePath;
                Material[] mat = EyeRender.materials;
                // A renderer with several materials takes the eye material in slot 1; otherwise it
                // goes in slot 0.
                if (mat.Length > 1)
                {
                    mat[1] = Resources.Load(EyePath, typeof(Material)) as Material;
                }
                else
                {
                    mat[0] = Resources.Load(EyePath, typeof(Material)) as Material;
                }
                EyeRender.materials = mat;
            }

            if (EyeMeshRender.Length > 0)
            {
                // One material load is shared by every eye mesh renderer.
                Material mat = EyeMeshRender[0].material;

                mat = Resources.Load(EyePath, typeof(Material)) as Material;
                for (int i = 0; i < EyeMeshRender.Length; i++)
                {
                    EyeMeshRender[i].material = mat;
                }
            }
        }
    }
}
