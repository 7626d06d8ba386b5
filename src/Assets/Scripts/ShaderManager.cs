/*
 * Switches the Xmas materials between lightmapped and plain curved shaders. Other code reaches it
 * through the static Manager set in Awake.
 */
using UnityEngine;

public class ShaderManager : MonoBehaviour
{
	public Shader CurvedUnlit;
	public Shader CurvedTransparent;
	public Shader CurvedCutout;
	
	public Shader CurvedLightmappedUnlit;
	public Shader CurvedLightmappedTransparent;
	public Shader CurvedLightmappedCutout;
	
	public Material XmasUnlit;
	public Material XmasUnlit2;
	
	public Material XmasPresentsUnlit;
	public Material XmasTrans;
	public Material XmasTrans2;
	
	public static ShaderManager Manager;
	
	private void Awake()
	{
		Manager = this;
	}
	
	/// <summary>
	/// The Unlit and Presents materials get the unlit shader and the Trans ones get the cutout
	/// shader in both modes. Changing material.shader affects every renderer that shares the
	/// material.
	/// </summary>
	public void SetLightmapping(bool lightmapped)
	{
		if (lightmapped)
		{
			XmasUnlit.shader = CurvedLightmappedUnlit;
			XmasUnlit2.shader = CurvedLightmappedUnlit;
			
			XmasPresentsUnlit.shader = CurvedLightmappedUnlit;
			XmasTrans.shader = CurvedLightmappedCutout;
			XmasTrans2.shader = CurvedLightmappedCutout;
		}
		else
		{
			XmasUnlit.shader = CurvedUnlit;
			XmasUnlit2.shader = CurvedUnlit;
			
			XmasPresentsUnlit.shader = CurvedUnlit;
			XmasTrans.shader = CurvedCutout;
			XmasTrans2.shader = CurvedCutout;
		}
	}
}
