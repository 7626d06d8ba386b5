/*
 * Picks and loads the font whose Size is nearest to a requested size scaled by the DrawingSettings
 * multiplier for the current axis. AVFont loads its Font from Resources once and caches it. The
 * manager publishes itself through the static Manager in Awake, and GetFont returns null when
 * FontList is empty.
 */
using UnityEngine;

[System.Serializable]
public class AVFont {

	public int Size;
	public string Name;

	private Font m_Font;
	
	public Font Load() {
		
		if (m_Font != null)
			return m_Font;
		
		m_Font = Resources.Load("Fonts/"+Name, typeof(Font)) as Font;
		return m_Font;
	}
}

public class AVFontManager : MonoBehaviour {
	
	static public Color
		color_AngryGranRunScoreYellow = new Color(1f, 0.8f, 0f, 1f),
		color_AngryGranRunBuyCoinsYellow = new Color(1f, 0.8f, 0f, 1f);
	
	public static AVFontManager Manager;
	public AVFont[] FontList;
	
	void Awake() {
		Manager = this;
	}
	
	public Font GetFont(string name, int targetSize) {
		if (FontList.Length > 0) {
			
			float targetWidth = targetSize * (DrawingSettings.ScaleType == DrawingSettings.ScalingType.x
			                                ? DrawingSettings.WidthMultiplier
				                            : DrawingSettings.HeightMultiplier);
			
			AVFont result = FontList[0];
			for(int i = 1; i < FontList.Length; ++i) {
				// Strict less-than keeps the earlier entry on ties: a target of 24 with sizes 20
				// and 28 returns the size-20 font.
				if (Mathf.Abs(targetWidth - FontList[i].Size) < 
				    Mathf.Abs(targetWidth - result.Size)) {
			        result = FontList[i];
				}
			}

			if (result != null) {
				return result.Load();
			}
		}
		
		return null;
	}
	
}
