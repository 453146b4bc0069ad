/*
 * Activating this object also activates the assigned download object.
 */
using UnityEngine;

public class DownLoadStartForStory : MonoBehaviour {

    public GameObject down;

    private void OnEnable()
    {
        down.SetActive(true);
    }

}
