/*
 * In Awake, fills the sibling UITexture with a StreamingAssets texture fetched uncached through
 * the shared loader. If the load fails, the texture is left as it was.
 */
using UnityEngine;

/// <summary>
/// AssetBundle対応が行えないときのための、StreamAsset向けのローダー。
/// </summary>
[RequireComponent(typeof(UITexture))]
public class TextureStreamingAssetsSetter : MonoBehaviour
{
    [SerializeField]
    private string fileName;

    void Awake()
    {
		Linker.Get<TextureStreamingAssetsLoader> ().Load (fileName, false, (texture)=>{ 

			GetComponent<UITexture> ().mainTexture = texture;
		});
    }
}
