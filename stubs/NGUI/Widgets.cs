// Stand-in for the NGUI widgets (not rebuilt here): they keep what is set on them so a screen can be read back; nothing is drawn.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	public virtual float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}

public class UIWidget : UIRect
{
	Material mMaterial;

	public Color color { get; set; } = Color.white;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;

	// A widget's alpha is its color's alpha.
	public override float alpha
	{
		get { return color.a; }
		set
		{
			Color c = color;
			c.a = value;
			color = c;
		}
	}

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public virtual Texture mainTexture
	{
		get { return mMaterial == null ? null : mMaterial.mainTexture; }
		set
		{
			if (mMaterial == null)
				mMaterial = new Material();
			mMaterial.mainTexture = value;
		}
	}
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

// Shows one texture. Setting mainTexture or material.mainTexture: the later one is what mainTexture returns.
public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMat;

	public override Texture mainTexture
	{
		get { return mMat != null && mMat.mainTexture != null ? mMat.mainTexture : mTexture; }
		set
		{
			mTexture = value;
			if (mMat != null)
				mMat.mainTexture = value;
		}
	}

	public override Material material
	{
		get
		{
			if (mMat == null)
			{
				mMat = new Material();
				mMat.name = "UITexture material";
				mMat.mainTexture = mTexture;
			}
			return mMat;
		}
		set { mMat = value; }
	}
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset { get; set; }
}
