/*
 * Cycles a skinned mesh through a list of materials and saves the chosen index. Start restores the
 * saved index, clamped into the list; left and right step through the list with wrap-around, and
 * ChangeDressSure stores the current index.
 */
using UnityEngine;

/// <summary>
/// 角色换装控制器
/// </summary>
public class PlayerDressUp : MonoBehaviour {

    //自己的
    public SkinnedMeshRenderer _meshrender;

    //皮肤
    public Material[] _replace_dress_material;

    //名称
    public string[] _replace_dress_name;

    //位置
    private int _tag = 0;

    // Use this for initialization
    void Start () {
        //初始化获取位置
        _tag = PlayerPrefsKey.GetPlayerCurrentDress();


        if (_meshrender == null)
            return;

        // Clamps so that a saved index from a longer list still lands on a valid entry.
        if (_tag >= _replace_dress_material.Length)
            _tag = _replace_dress_material.Length - 1;

        if (_tag <= 0)
            _tag = 0;

        //设置皮肤
        _meshrender.material = _replace_dress_material[_tag];

    }

	//左切换
    public void ChangeDressLeft()
    {
        //左切换
        _tag--;
        if (_tag >= _replace_dress_material.Length)
            _tag = 0;

        // Wraps around: with three materials, stepping left from 0 gives -1, which becomes 2.
        if (_tag < 0)
            _tag = _replace_dress_material.Length - 1;

        //设置皮肤
        _meshrender.material = _replace_dress_material[_tag];
    }

    //右切换
    public void ChangeDressRight()
    {
        //右切换
        _tag++;
        // Stepping right past the last entry returns to 0.
        if (_tag >= _replace_dress_material.Length)
            _tag = 0;

        if (_tag < 0)
            _tag = _replace_dress_material.Length - 1;

        //设置皮肤
        _meshrender.material = _replace_dress_material[_tag];
    }

    //应用切换
    public void ChangeDressSure()
    {
        //值保存
        PlayerPrefsKey.SetPlayerCurrentDress(_tag);
    }

    //判定是否是本省用着的
    public bool GetIsCurrentDress()
    {
        //本身所用的皮肤
        if(_tag == PlayerPrefsKey.GetPlayerCurrentDress())return true;

        return false;
    }

    //获取对应的皮肤名称
    public string GetDressName()
    {
        // The name list is indexed like the material list, so it needs at least as many entries.
        return _replace_dress_name[_tag];
    }
}
