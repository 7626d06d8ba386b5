/*
 * Loads a texture from Resources on first access to Texture and keeps a static count of loads. At
 * the LowEnd quality level it tries the "-sd" variant first. Unload releases the asset, and the
 * next access loads it again.
 */
using UnityEngine;

[System.Serializable]
public class SmartTexture2D
{
	private const string SDSuffix = "-sd";
	
	public string m_TexturePath;
	public float SizeMultiplier = 1;
	
	private Texture2D m_BaseTex;
	private static int m_LoadedTextures;

    public SmartTexture2D()
    {

    }

	public SmartTexture2D(string texturePath)
	{
		m_TexturePath = texturePath;
	}
	
	public Texture2D Texture
	{
		get 
		{
			if (m_BaseTex == null)
				LoadTexture();
			
			return m_BaseTex;
		}
	}
	
	public void LoadTexture()
	{
		// Try loading it low-res first
		Texture2D textureAsset = null;
		if (QualitySettings.GetQualityLevel() == (int)GraphicsQuality.LowEnd)
			textureAsset = Resources.Load(m_TexturePath + SDSuffix, typeof(Texture2D)) as Texture2D;
		
		if (textureAsset == null)
			textureAsset = Resources.Load(m_TexturePath, typeof(Texture2D)) as Texture2D;
		else
			SizeMultiplier = 2;
		
		m_BaseTex = textureAsset;
		m_LoadedTextures++;
	}
	
	public void Unload()
	{
		if (m_BaseTex != null)
		{
			m_LoadedTextures--;
			Resources.UnloadAsset(m_BaseTex);
			m_BaseTex = null;
		}
	}	
}
