/*
 * Plays the level-up effect: Start spawns the sound object, LevelUpSpriteClear fades the level-up
 * sprite out, and ShowFade enables the fade object's tween once that fade ends. Update edits the
 * tween's onFinished list on later frames, first removing LevelUpSpriteClear and on the next frame
 * adding ShowFade.
 */
using UnityEngine;

public class LevelUpEffectControl : MonoBehaviour {

    public GameObject FadeObj;
    public TweenAlpha levelUpAlpha;
    public GameObject LevelSE; //VolumeManager改變數值，所以放那邊。

    public GameObject parentObj;

    bool RemoveFlag;
    bool FadeOn;



	void Start () {
        RemoveFlag = false;
        Instantiate(LevelSE);
	}

    void Update()
    {
        if (RemoveFlag)
        {
            // After this, the fade finishing no longer calls LevelUpSpriteClear.
            EventDelegate.Remove(levelUpAlpha.onFinished, LevelUpSpriteClear);
            RemoveFlag = false;
        }
        else if (FadeOn)
        {
            FadeOn = false;
            EventDelegate.Add(levelUpAlpha.onFinished, ShowFade);
        }
    }

    public void LevelUpSpriteClear()
    {
        RemoveFlag = true;
        FadeOn = true; //在執行fade前 先把add的兩個函數拿掉，不然會被remove到。
        // Restarting from the beginning with from 1 and to 0 turns the same tween into a fade-out.
        levelUpAlpha.from = 1f;
        levelUpAlpha.to = 0f;
        levelUpAlpha.ResetToBeginning();
        levelUpAlpha.PlayForward();
    }

    public void ShowFade()
    {
        FadeObj.GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Destroys the whole effect object, not only this component.
    /// </summary>
    public void DeleteLevelObj()
    {
        Destroy(this.gameObject);
    }
}
