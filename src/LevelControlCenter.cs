/*
 * Shows a level of up to two digits as a front and a back sprite, each named label_lv_ plus one
 * digit.
 */
using UnityEngine;

public class LevelControlCenter : MonoBehaviour {

     const string spriteName = "label_lv_";
     [SerializeField] UISprite front;
     [SerializeField] UISprite back;

	public void levelNumberSet(int level){
		//判斷目前level狀態，有幾個數字長度
		if(front == null){
			 front = GameObject.FindGameObjectWithTag("Front").GetComponent<UISprite>();
		}
		if(back == null){
			 back = GameObject.FindGameObjectWithTag("Back").GetComponent<UISprite>();
		}

		// Levels above 99 leave both sprites as they were.
		if(level>99){
			//user等級99是極限
			return;
		}else if(level < 10){
			//因應level03的圖片因此只需要更換後面的sprite_0~9
			front.spriteName = spriteName + 0;
			// One-digit levels show a leading zero: level 7 gives label_lv_0 and label_lv_7.
			back.spriteName = spriteName + level.ToString();
		}else{
			//假如龜仔長於兩位數，就分開兩個再置換sprite
			string levelStr = level.ToString();
			// Level 42 gives 4 for the front and 2 for the back.
			string left = levelStr.Substring(0,1);
			string right = levelStr.Substring (levelStr.Length -1);
			front.spriteName = spriteName + left;
			back.spriteName = spriteName + right;
		}

	}

}
