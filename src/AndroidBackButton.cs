/*
 * Routes the Home, Escape and Menu keys to one enabled instance at a time. Enabled instances sit
 * in a shared list ordered by priority, and only the head of that list sends its message to its
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Androidのバックボタン
/// </summary>
public class AndroidBackButton : MonoBehaviour
{
	public int priority;
	public MonoBehaviour target;
	public string method;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			Back();
	}
	
	void Back()
	{
		if (target == null || string.IsNullOrEmpty (method))
			return;

		if(AndroidBackButton.list[0] == this)
			target.SendMessage(method, this, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable()
	{
		AndroidBackButton.Add (this);
	}

	void OnDisable()
	{
		AndroidBackButton.Remove (this);
	}

	public static List<AndroidBackButton> list = new List<AndroidBackButton>();

	private static void Add(AndroidBackButton button)
	{
		if (AndroidBackButton.list.Contains (button))
			return;

		// The list stays in descending priority, and a new entry goes before the first lower one,
		// so ties keep their enable order. Example: [5,3] plus 3 gives [5,3,3], then plus 4 gives
		// [5,4,3,3].
		var index = AndroidBackButton.list.FindIndex (b => { return button.priority > b.priority; });

		if (index < 0)
			AndroidBackButton.list.Add (button);
		else
			AndroidBackButton.list.Insert (index, button);
	}

	private static void Remove(AndroidBackButton button)
	{
		if (!AndroidBackButton.list.Contains (button))
			return;
		
		AndroidBackButton.list.Remove (button);
	}
}
