/*
 * On an OnClick message, plays the Audio resource named like the assigned prefab; only the
 * prefab's name is used.
 */
using UnityEngine;

public class AudioClickPlay : MonoBehaviour {

    public GameObject audioPrefab;

    private void OnClick() {
        Audios.Play( audioPrefab.name );
    }

}
