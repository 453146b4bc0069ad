using UnityEngine;

public class CologneUseButtonChange : MonoBehaviour {

	public UISprite button;

	// Use this for initialization
	void Start () 
	{
		ChangePink();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame, so the button greys as soon as the booster count reaches zero.
		if(Linker.Get<Inventory>().enemyBooster.count == 0)
		{
			ChangeGrey();
		}
		else
		{
			ChangePink();
		}
	}

	public void ChangeGrey()
	{
		button.spriteName = "btn_use_cologne_disable";
	}

	public void ChangePink()
	{
		button.spriteName = "btn_use_cologne";
	}
}
