// Stand-in for NGUI's widgets and their assets (UIWidget, UILabel, UISprite, UISpriteData, UITexture,
// UIAtlas, UIFont; the NGUI plug-in is not available here): they keep their values and draw nothing.
using System;
using System.Collections.Generic;
using DRARITEC.Multiresolution;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
}

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] UIAtlas mReplacement;

    /// <summary>
    /// With a replacement set, this setter still writes this atlas's own value, which the getter
    /// then hides behind the replacement's; NGUI's setter passes the value on to the replacement
    /// instead.
    /// </summary>
    public float pixelSize { get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; } set { mPixelSize = value; } }
    public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value; } }

    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        return string.IsNullOrEmpty(name) ? null : mSprites.Find(s => s.name == name);
    }

    /// Takes the pixel size of the resolution the multiresolution manager has chosen.
    public void ForceUpdateMultiresolution()
    {
        var res = MultiresolutionManagerSingleton.Instance.CurrentResolutionData;
        if (res != null) mPixelSize = res.PixelSize;
    }
}

public class UIFont : MonoBehaviour
{
    [SerializeField] UIFont mReplacement;

    public UIFont replacement { get { return mReplacement; } set { mReplacement = value; } }
}
