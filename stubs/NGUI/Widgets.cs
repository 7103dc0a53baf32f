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

// Shows one texture: its material's, so setting mainTexture or material.mainTexture is the same.
public class UITexture : UIBasicSprite
{
	public Material material { get; } = new Material();

	public Texture mainTexture
	{
		get { return material.mainTexture; }
		set { material.mainTexture = value; }
	}
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset { get; set; }
}
