/*
 * In Start, activates the special button when ExpControlCenter.cantTouch is set and the normal
 * button otherwise.
 */
using UnityEngine;

public class SideStoryConfirmButton : MonoBehaviour {

    [SerializeField]
    GameObject  _NormalButton;
    [SerializeField]
    GameObject _SpecialButton;
	
	void Start () {
        if (ExpControlCenter.cantTouch == true)
        {
            _SpecialButton.SetActive(true);
        }
        else
        {
            _NormalButton.SetActive(true);
        }
	}

   
}
