using System.Linq;
using UnityEngine;

/// <summary>
/// Makes the items of the home field and counts them.
/// </summary>
public class FieldItems : MonoBehaviour
{
    public GameObject gomiPrefab;

    public int GetTreasureChestCount()
    {
        return FindObjectsOfType<FieldItem>().Count(item => item.isTreasureChest);
    }

    public FieldItem NewGomi(Transform parent)
    {
        var gomi = Instantiate(gomiPrefab) as GameObject;
        gomi.transform.parent = parent;
        gomi.transform.localScale = Vector3.one;
        return gomi.GetComponent<FieldItem>();
    }
}
