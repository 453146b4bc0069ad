/*
 * Loads textures from StreamingAssets through WWW coroutines and can cache them by file name.
 * Awake warms the cache with the preloads list.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class TextureStreamingAssetsLoader : MonoBehaviour
{
	private Dictionary<string,Texture> dict = new Dictionary<string, Texture>();

	[SerializeField]
	private string[] preloads;

	void Awake()
	{
		foreach(var path in preloads )
		{
			this.Load(path, true, (texture) => {});
		}
	}

	IEnumerator _Load(string fileName, System.Action<Texture> success)
	{
		var url = Application.streamingAssetsPath;
		if (Application.isEditor)
			url = "file://" + Application.streamingAssetsPath;
		
		url = Path.Combine(url, fileName);
		var www = new WWW(url);
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("TextureStreamingAssetsLoader failed + " + fileName + " " + www.error);
		}
		else
		{
			Debug.Log("TextureStreamingAssetsLoader success + " + fileName);
			success(www.texture);
		}
	}

	/// <summary>
	/// A cached name calls success at once. Otherwise success runs only after a download without
	/// error, once the texture gets bilinear filtering, anisotropy 16 and clamp wrapping. Two
	/// uncached requests for one name each start their own download.
	/// </summary>
	public void Load(string fileName, bool cache, System.Action<Texture> success)
	{
		if (dict.ContainsKey (fileName)) {
			success(dict[fileName]);
		}else{

			StartCoroutine(_Load ( fileName, (texture) => {
				texture.filterMode = FilterMode.Bilinear;
				texture.anisoLevel = 16;
				texture.wrapMode = TextureWrapMode.Clamp;
				if(cache)
					dict[fileName] = texture;
				success(texture);
			} ) );
		}
	}

	public void RemoveCache(string fileName)
	{
		dict.Remove (fileName);
	}
}
