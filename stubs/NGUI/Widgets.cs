// Stand-in for NGUI (Tasharen, 3.x): widgets — UIWidget, UIBasicSprite, UISprite, UISpriteData, UILabel, UITexture.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public int width { get { return mWidth; } set { mWidth = System.Math.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = System.Math.Max(2, value); } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
	public virtual Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	// Headless: there is no geometry to rebuild.
	public virtual void Invalidate(bool includeChildren) { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public Flip flip;
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = System.Math.Clamp(value, 0f, 1f); } }
}

public class UISpriteData { public string name; public int width, height; }

public class UISprite : UIBasicSprite
{
	public string spriteName;
	// No atlas art: every sprite has the same placeholder size.
	public UISpriteData GetAtlasSprite() { return new UISpriteData { name = spriteName, width = 100, height = 100 }; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public Overflow overflowMethod;
	public int fontSize = 16;
	public Color effectColor = Color.black;
	[SerializeField] string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }

	// A label that resizes freely is as big as its printed text (markup left out; ASCII half a font size wide).
	public override Vector2 localSize
	{
		get
		{
			if (overflowMethod != Overflow.ResizeFreely) return base.localSize;
			float w = 0f, line = 0f; int lines = 1;
			for (int i = 0; i < mText.Length; i++)
			{
				int n = Symbol(mText, i);
				if (n > 0) { i += n - 1; continue; }
				if (mText[i] == '\n') { lines++; line = 0f; continue; }
				line += mText[i] < 128 ? fontSize * 0.5f : fontSize;
				w = System.Math.Max(w, line);
			}
			return new Vector2(w, lines * fontSize);
		}
	}

	// Length of the NGUI markup tag ([b], [/b], [-], [ffff00] ...) starting at i, else 0.
	internal static int Symbol(string s, int i)
	{
		if (s[i] != '[') return 0;
		int e = s.IndexOf(']', i);
		return e > i + 1 && e - i <= 9 && s.IndexOf(' ', i, e - i) < 0 ? e - i + 1 : 0;
	}
}
