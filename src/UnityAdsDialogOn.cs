/*
 * Decides when to open the ads dialog on the home screen. CheckStart requires hero level 3 or
 * more, cantTouch unset, a nonzero ExpValue and at least an hour since the stored start time. It
 * then restarts CheckWait, which waits a second, then waits until no app dialog is open, and opens
 * the dialog only if no field enemies are cached and a Home-tagged object exists.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class UnityAdsDialogOn : MonoBehaviour {

	/// <summary>
	/// 3600 seconds, one hour.
	/// </summary>
	const int AFTER_TIME = 60 * 60;

    [SerializeField]
    GameObject _UnityAdsDialog;

    [SerializeField]
    GameObject _UnityAdsRemote;

    public void CheckStart()
    {
        if (FirstCheck() && TimeCheck()) {
			//一度カウント用のコルーチンを終了
			StopAllCoroutines ();
			StartCoroutine (CheckWait ());
		}
    }

    bool FirstCheck()
    {
        if (Models.Get<HeroModel>().level < 3 || ExpControlCenter.cantTouch == true || Linker.Get<ExpControlCenter>().ExpValue == 0) {
            return false;
        }
        return true;
    }

    bool TimeCheck()
    {
        TimeSpan span = DateTime.UtcNow - Models.Get<UnityAdsDialogControl>().StartTimePoint;
        // Floor drops the fraction: 3599.9 seconds gives 3599 and fails, while 3600.0 passes.
        int interval = (int)Math.Floor(span.TotalSeconds);

        return interval >= AFTER_TIME;
    }

	IEnumerator CheckWait () {
		yield return new WaitForSeconds (1f);  //WaitForDialogZero()里用一幀與此函數保持一致的跑步

		// Any dialog counted under the AppDialogs root keeps the wait going.
		while (Linker.Get<AppDialogs>().root.dialogCount > 0){
			yield return null;
		}
		ShowIfEnemiesZero();

	}

	/// <summary>
	/// Returns true only when it opened the dialog.
	/// </summary>
	bool ShowIfEnemiesZero()
    {
        FieldEnemyCache[] caches = Linker.Get<Enemies>().ReadEnemyCaches().ToArray();

        if (caches.Length == 0)
        {
            GameObject _home = GameObject.FindGameObjectWithTag("Home");
            if (_home)
            {
                OpenDialog();
                return true;
            }
        }
        return false;
    }



    void OpenDialog()
    {
        GameObject _adsBox = Instantiate(_UnityAdsDialog) as GameObject;
        _adsBox.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
        // Parented under AppDialog and shown centred at 0.7 scale.
        _adsBox.transform.localScale = Vector3.one * 0.7f;
        _adsBox.transform.localPosition = Vector3.zero;

    }

}
