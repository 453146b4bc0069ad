/*
 * Uses a cologne from the confirm dialog: it hides the dialog, spawns a fade effect under the
 * AppDialog object, waits 0.8 seconds, calls ConsumeEnemyBooster on the HeroStatus widget and then
 * destroys the dialog.
 */
using UnityEngine;
using System.Collections;

public class Usecologne : MonoBehaviour {

    [SerializeField]
    GameObject fadeEffect;

    [SerializeField]
    GameObject CologneDialog;
    public GameObject heroStatus;

    void Start()
    {
        heroStatus = GameObject.FindGameObjectWithTag("HeroStatus");
    }

	public void uesed () {
        StartCoroutine(WaitFadeEnd());
        
	}

    IEnumerator WaitFadeEnd()
    {
        // Scaling to zero hides the dialog while keeping it alive until the coroutine ends.
        CologneDialog.transform.localScale = Vector3.zero;

        GameObject fadeBox = Instantiate(fadeEffect) as GameObject;
        fadeBox.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
        fadeBox.transform.localPosition = Vector3.zero;
        // The fade object is scaled 20 times under the dialog layer.
        fadeBox.transform.localScale = Vector3.one * 20;

        // The booster is consumed only after this delay; if this component's object is destroyed
        // first, the coroutine stops and the consume call never runs.
        yield return new WaitForSeconds(0.8f);

        heroStatus.GetComponent<HeroStatusWidget>().ConsumeEnemyBooster();


        Destroy(CologneDialog);
        yield return null;
    }
    
}
