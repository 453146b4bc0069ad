using UnityEngine;
using System.Collections;

public class TextureAssetBundleLoad : MonoBehaviour {

    static bool LoadOnce = true;


	void Awake () {
        StartCoroutine(LoadTexBundle());
        
	}


    public static AssetBundle textureBundle;

    IEnumerator LoadTexBundle()
    {

        if (LoadOnce)
        {
            LoadOnce = false;

#if UNITY_EDITOR
            string _path = "file:///" + Application.dataPath + "/Textures/Textures.unity3d";
#else

			string _path = "jar:file://" + Application.dataPath + "!/assets/TextureAndroid.unity3d";
         

#endif
            WWW www = new WWW(_path);
            yield return www;

            if (!string.IsNullOrEmpty(www.error)) 
            {
                Debug.LogWarning(www.error);
                LoadOnce = true;
				yield break;
            }
            textureBundle = www.assetBundle;

        }
    }
}
