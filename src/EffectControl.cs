/*
 * Drives a tweened effect sprite. Under a parent named "Shock(Clone)" it stops the tween after 0.4
 * s and snaps back to its origin. PosReSet restarts a drop from y 20 to y -8 after 1.5 s, and each
 * finished drop calls PosReSet again, looping while the object lives.
 */
using UnityEngine;
using System.Collections;

public class EffectControl : MonoBehaviour
{
    void Start()
    {
        if (gameObject.transform.parent.name == "Shock(Clone)")
        {
            // コルティンで処理
            StartCoroutine("StopEffect");
        }
    }

    IEnumerator StopEffect()
    {
        yield return new WaitForSeconds(0.4f);
        // data Stop
        gameObject.GetComponent<TweenPosition>().enabled = false;

        // Obj PosZero
        gameObject.transform.localPosition = Vector3.zero;
    }

    public void PosReSet()
    {
        // コルティンで処理
        StartCoroutine("PosReStart");
    }

    IEnumerator PosReStart()
    {
        Destroy(gameObject.GetComponent<TweenPosition>());

        yield return new WaitForSeconds(1.5f);

        TweenPosition Tweenpos = gameObject.AddComponent<TweenPosition>();
        // The x position is kept and z is fixed at 1 for both ends of the one-second drop.
        Tweenpos.from = new Vector3(gameObject.transform.localPosition.x, 20f, 1f);
        Tweenpos.to = new Vector3(gameObject.transform.localPosition.x, -8f, 1f);
        Tweenpos.duration = 1f;
        EventDelegate.Add(Tweenpos.onFinished, new EventDelegate.Callback(PosReSet));    
    }
}
