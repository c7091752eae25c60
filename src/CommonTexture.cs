/*
 * Builds one masked material from a shared texture pair and applies it to a list of UITextures. On
 * Awake the path first switches to its bt subfolder when both flags call for it. LoadMat then
 * loads path/name as the main texture and path/name_Alpha as the mask, using the Unlit -
 * Transparent Masked shader, and the material goes to every non-null entry in textures. The editor
 * context menus fill that list: Replace gathers the UITextures on this object and its children
 * that show a texture of the same name and clears them, and Recover puts texForRecover back and
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 该脚本用于控制UIprefab上用到的公共贴图
/// </summary>
public class CommonTexture : MonoBehaviour {

	/// <summary>
	/// 贴图名称
	/// </summary>
	public string name;
	/// <summary>
	/// 贴图路径
	/// </summary>
	public string path;
	/// <summary>
	/// 是否是步兵演练活动的贴图	
	/// </summary>
	public bool isBTEdtionTex = false;
	/// <summary>
	/// 恢复的贴图
	/// </summary>
	public Texture texForRecover;
	/// <summary>
	/// 于该共享贴图相关的uitexture
	/// </summary>
	public List<UITexture> textures = new List<UITexture>();

	public void Awake ()
	{
		// This has to run before LoadMat, because it changes the folder the textures are loaded
		// from.
		ProcessBtEdtion();
		Material mat = LoadMat();
		if(mat != null)
		{
			for (int i = 0; i < textures.Count; i++) {
				if(textures [i] != null)
					textures [i].material = mat;			
			}
		}
	}


	private Texture LoadTex()
	{
		return Global.TextAssetToTexture(path +"/"+ name);
	}
	
	private Texture LoadTexAlpha()
	{
		return Global.TextAssetToTexture(path +"/"+ name +"_Alpha");
	}
	
	/// <summary>
	/// Loads the mat.
	/// </summary>
	/// <returns>
	/// The mat.
	/// </returns>
	private Material LoadMat()
	{
		Shader sh=null;
		sh = Resources.Load("Shader/Unlit - Transparent Masked",typeof(Shader)) as Shader;
		Material mat = new Material(sh);
		Texture tex = LoadTex();
		mat.SetTexture("_MainTex", tex);
		mat.SetTexture("_Mask", LoadTexAlpha());
		return mat;
	}
	/// <summary>
	/// 将XX引用这个贴图的uitexture 
	/// </summary>
	/// <param name='uiTextures'>
	/// UI textures.
	/// </param>
	private void ReplaceTexs(UITexture[] uiTextures)
	{
		if(uiTextures != null)
		{
			for (int i = 0; i < uiTextures.Length; i++) {
				if(uiTextures[i].mainTexture != null && uiTextures [i].mainTexture.name == name)
				{
					if(!textures.Contains(uiTextures [i]))
					{
						textures.Add(uiTextures [i]);
					}
					uiTextures [i].mainTexture = null;
				}				
			}
		}
	}
	
	private void ProcessBtEdtion()
	{
		//步兵演练的资源在bt路径目录下
		if(isBTEdtionTex && Global.IsBTEdition)
		{
			path += "/bt";
		}
	}
	
	[ContextMenu("Replace")]
	void Replace() {
		Debug.Log ("Excuate");
		UITexture texMe = GetComponent<UITexture> ();
		List<UITexture> childTex = new List<UITexture> ();
		GetComponentsInChildren<UITexture> (true,childTex);
		if (texMe != null) {
			childTex.Add (texMe);
		}
		Debug.Log ("child tex:" + childTex);
		ReplaceTexs (childTex.ToArray ());
	}
	
	[ContextMenu("Recover")]
	void Recover ()
	{
		if(texForRecover!=null)
		{
			for (int i = 0; i < textures.Count; i++) {
				if(textures[i]!=null)
					textures [i].mainTexture = texForRecover;
			}
			textures.Clear ();
		}
	}
}
