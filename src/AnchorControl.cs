/*
 * Turns a UI anchor back on when this object is enabled and then disables this component, at once
 * if no enemy tag sprite is assigned, or after a 0.1 second delay if one is.
 */
using UnityEngine;
using System.Collections;

public class AnchorControl : MonoBehaviour {

    public UIAnchor anchoter;
    public UISprite enemyTag;
    bool once = true;
    
    void OnEnable()
    {
        anchoter.enabled = true;

    }

    IEnumerator waitForAnchor()
    {
        yield return new WaitForSeconds(0.1f);
        anchoter.enabled = true;
        this.enabled = false;
    }

    void LateUpdate()
    {
        if (once && enemyTag == null)
        {
            anchoter.enabled = true;
            once = false;
            this.enabled = false;
        }

        if (enemyTag)
        {
           StartCoroutine(waitForAnchor());       
        }
    }

}
