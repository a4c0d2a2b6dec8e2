/*
 * Holds references to the item collections on a dress model; PlayerChangeSet reads the hat,
 * glasses, skin and eye collections to point its replacement reactions at them.
 */
using UnityEngine;

/// <summary>
/// 换装系统用于存放换装素材的列表
/// </summary>
public class PlayerDressPoint : MonoBehaviour {

    public GameObject HatCollect;
    public GameObject GlassesCollect;
    public GameObject SkinCollect;
    public GameObject EyeCollect;
    public GameObject EyeCollect2;
    public GameObject WingsCollect;
}
