/*
 * Turns click, double-click and press messages received on this object into SendMessage calls on
 * target. It uses the method name set for each event and passes an Args subclass that carries this
 * reporter. An event is dropped while locker is locked, or when target or its method name is
 * missing. Enabled reporters sit in the static list, which tutorial phases walk to lock every
 * reporter or to find one by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// タッチしたイベントを通知してくれる君
/// </summary>
public class TouchReporter : MonoBehaviour
{
	public MonoBehaviour target;
	public string clickMethod = string.Empty;
	public string doubleclickMethod = string.Empty;
	public string pressMethod = string.Empty;

	public Locker locker = new Locker();

	public class Args
	{
		public TouchReporter sender;
		
		public Args(TouchReporter sender)
		{
			this.sender = sender;
		}
	}

	public class ClickArgs : Args
	{
		public ClickArgs(TouchReporter sender) : base(sender)
		{ }
	}

	public class DoubleClickArgs : Args
	{
		public DoubleClickArgs(TouchReporter sender) : base(sender)
		{ }
	}
	
	public class PressArgs : Args
	{
		/// <summary>
		/// isPress holds the flag OnPress received, so one receiving method can tell true calls
		/// from false ones.
		/// </summary>
		public bool isPress;
		
		public PressArgs(TouchReporter sender, bool isPress) : base(sender)
		{ 
			this.isPress = isPress;
		}
	}

	void OnClick()
	{
		if (this.locker.isLocked)
			return;

		if (target == null || string.IsNullOrEmpty(this.clickMethod))
			return;

		target.SendMessage(this.clickMethod, new TouchReporter.ClickArgs(this), SendMessageOptions.DontRequireReceiver);
	}

	void OnDoubleClick()
	{
		if (this.locker.isLocked)
			return;

		if (target == null || string.IsNullOrEmpty(this.doubleclickMethod))
			return;
		
		target.SendMessage(this.doubleclickMethod, new TouchReporter.DoubleClickArgs(this), SendMessageOptions.DontRequireReceiver);
	}
	
	void OnPress(bool pressed)
	{
		if (this.locker.isLocked)
			return;

		if (target == null || string.IsNullOrEmpty(this.pressMethod))
			return;
		
		target.SendMessage(this.pressMethod, new TouchReporter.PressArgs(this, pressed), SendMessageOptions.DontRequireReceiver);
	}

	public static List<TouchReporter> list = new List<TouchReporter>();

	void Start()
	{
		//メソッドが何もないときは、処理をやめる
		var targets = new []{this.clickMethod, this.doubleclickMethod, this.pressMethod};

		// Disabling a reporter with no method names also runs OnDisable, which takes it out of
		// list.
		if (targets.All(m => {return string.IsNullOrEmpty(m);}))
		{
			Debug.LogError("No methods registered.", this);
			this.enabled = false;
		}
	}

	private void OnEnable()
	{
		TouchReporter.AddReporter (this);
	}

	private void OnDisable()
	{
		TouchReporter.RemoveReporter (this);
	}

	private static void AddReporter(TouchReporter reporter)
	{
		// Contains keeps an instance from being listed twice if OnEnable runs again.
		if (TouchReporter.list.Contains (reporter))
			return;

		if (Debug.isDebugBuild)
		{
		}

		TouchReporter.list.Add (reporter);
	}

	private static void RemoveReporter(TouchReporter reporter)
	{
		if (!TouchReporter.list.Contains (reporter))
			return;

		if (Debug.isDebugBuild)
		{
		}

		TouchReporter.list.Remove (reporter);
	}
}
