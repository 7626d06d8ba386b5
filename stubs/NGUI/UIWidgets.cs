// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIFilledSprite, UITexture, UIImageButton, UISlider), written from its callers in src/.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
	public virtual Vector2 relativeSize { get { return new Vector2(1f, 1f); } }

	public void MakePixelPerfect()
	{
		Vector3 s = transform.localScale, p = transform.localPosition;
		transform.localScale = new Vector3(System.MathF.Round(s.x), System.MathF.Round(s.y), 1f);
		transform.localPosition = new Vector3(System.MathF.Round(p.x), System.MathF.Round(p.y), System.MathF.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { if (value != null) mText = value; } }

	// One unit of height a line, half a unit of width a character; colour markup ([rrggbb], [-]) is not printed.
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n');
			int width = 0;
			foreach (string line in lines) width = Mathf.Max(width, line.TrimEnd('\r').Length);
			return new Vector2(width * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIFilledSprite : UISprite
{
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	Material mMat;
	public Material material { get { return mMat ?? (mMat = new Material(Shader.Find("Unlit/Transparent Colored"))); } set { mMat = value; } }
}

/// <summary>
/// Here the button only finds its target sprite; NGUI's UIImageButton also switches target to
/// hoverSprite, pressedSprite or normalSprite on hover and press, which never happens in this stub.
/// </summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite;

	void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}
