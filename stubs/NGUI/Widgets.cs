// Stand-in for NGUI's widgets (UILabel, UISprite, UITexture, UI2DSprite) and UIButton: components that keep what the scripts set.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    [SerializeField] float mAlpha = 1f;

    public float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public int depth;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UI2DSprite : MonoBehaviour
{
    public int height = 100;
}

// The sprite a button shows in its normal state; setting it also shows it on the button's own UISprite.
public class UIButton : MonoBehaviour
{
    [SerializeField] string mNormalSprite = "";

    public string normalSprite
    {
        get => mNormalSprite;
        set
        {
            mNormalSprite = value;
            var sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}
