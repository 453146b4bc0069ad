/*
 * Shows one line of story text as one UILabel per visible character, so characters can be revealed
 * one by one and styled inline. SetText grows a label pool and hides it. It then fills labels in
 * order while parsing bracketed color, size and close tags against a style stack, and wraps them
 * within the widget's bounds. In unit mode the ShowWordUnits coroutine switches labels on at timed
 * steps, and ShowAll stops it and shows the rest. useLabelLength, the count of labels filled, is
 * shared by IsAllVisible, ShowAll and ShowWordUnits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityUtility;

public class StoryWordManager : MonoBehaviour
{
	[SerializeField] UIWidget widget = null;
	[SerializeField] UILabel labelPrefab = null;

	//現在使用しているラベルの長さ
	private int useLabelLength;
	
	class Line
	{
		List<UILabel> list = new List<UILabel>();
		/// <summary>
		/// Stays 0 for an empty line and becomes a fixed 29 once any label is added.
		/// </summary>
		public int MaxHeight {get; private set;}
		
		public Line()
		{
			MaxHeight = 0;
		}
		
		public int Count
		{
			get{return list.Count;}
		}

		public void Add(UILabel label)
		{
            MaxHeight = 29;
			list.Add(label);
		}
		
		public void Reposition(float y)
		{
			foreach(var label in list)
			{
				var p = label.transform.localPosition;
				// Shifts shorter labels down to a shared baseline: at y 0, a 25-high label lands
				// at 0 - 4 + 4 = 0 and a 32-high one at 0 + 3 + 4 = 7.
				label.transform.localPosition = new Vector3(p.x, y - (MaxHeight - label.height) + 4, p.z);
			}
		}
	}

	private List<UILabel> labels = new List<UILabel>();
	
	private bool showWordUnits;

	public bool IsAllVisible
	{
		// Labels are revealed in index order, so the last used label being active means all are;
		// empty text counts as fully visible.
		get{return useLabelLength == 0 || labels[useLabelLength - 1].gameObject.activeSelf;}
	}
	
	private Color GetColor(string text)
	{
		// Takes the first three two-character runs as hex channels: "[C=ff8000]" gives ff, 80 and
		// 00, so (1, 0.502, 0). With fewer than three runs, a fixed pink is returned.
		MatchCollection _color = new Regex("[0-9a-zA-Z]{2,2}").Matches(text);
		if(_color.Count < 3)
		{
			return new Color(1f,0.7f,1f,1f);
		}
		
		float[] colorBox = new float[3];
		for(int i = 0; i < 3; i++)
		{
			colorBox[i] = Convert.ToInt32(_color[i].Value, 16) / 255f;
		}
		return new Color(colorBox[0], colorBox[1], colorBox[2]);
	}
	
	private int GetSize(string text)
	{
		// "[S=40]" gives 40; a tag with no digits, such as "[S]", gives 32.
		Match size = new Regex("[0-9a-fA-F]+").Match(text);
		if(size.Success)
		{
			return Convert.ToInt32(size.Value);
		}
		return 32;
	}
	
	private void SetWord(int index, string text, Color color, int size)
	{
		var label = labels[index];
		label.text = text;
		label.color = color;
		label.fontSize = size;
		// Width equals font size, so Reposition advances x by the size for each character.
		label.width = size;
		label.height = size;

		// In unit mode labels stay hidden until ShowWordUnits or ShowAll switches them on.
		if(!showWordUnits)
		{
			label.gameObject.SetActive(true);
		}
	}

	float showWordWaitTime = 0.1f;
	
	private void CreateLabels(string text)
	{
		// The pool only grows; tag characters count towards text.Length, so the pool can hold more
		// labels than are used.
		while(labels.Count < text.Length)
		{
			var label = labelPrefab.Instantiate<UILabel>();
			label.transform.parent = transform;
			label.transform.Reset();
			label.name = string.Format("{0:D2}", labels.Count);
			labels.Add(label);
		}

		foreach(var label in labels)
		{
			label.gameObject.SetActive(false);
		}
	}
	
	private Queue<Match> GetMatchQueue(string text)
	{
		// Matches a bracketed C, S, ¥ or '-', an optional '=' and letters or digits; ¥ falls to
		// the switch's default and is only skipped.
		Regex regex = new Regex(@"[[][CcSs¥-]=?[0-9a-zA-Z]*[]]");
		Queue<Match> queue = new Queue<Match>();
		foreach(Match match in regex.Matches(text))
		{
			queue.Enqueue(match);
		}
		return queue;
	}
	
	private void RegistToLabels(string text)
	{
		Queue<Match> queue = GetMatchQueue(text);
		
		Color color = Color.white;
		int size = 25;

		Stack<KeyValuePair<Type, object>> stack = new Stack<KeyValuePair<Type, object>>();
		
		int labelCount = 0;
		// Matches are taken in order of position and compared with i, so each tag is handled when
		// the scan reaches its opening bracket.
		Match match = queue.Count == 0 ? null : queue.Dequeue();
		
		useLabelLength = 0;
		
		for(int i = 0; i < text.Length; i++)
		{
			if(match != null && i == match.Index)
			{
				switch(text[i + 1])
				{
				case 'C':
				case 'c':
					stack.Push(new KeyValuePair<Type, object>(typeof(Color), color));
					color = GetColor(match.Value);
					break;
				case 'S':
				case 's':
					stack.Push(new KeyValuePair<Type, object>(typeof(int), size));
					size = GetSize(match.Value);
					break;
				case '-':
					// A close tag restores whichever style was pushed last; Stack.Pop throws
					// InvalidOperationException if closes outnumber opens.
					var pair = stack.Pop();
					if(pair.Key == typeof(Color))
					{
						color = (Color)pair.Value;
					}
					else if(pair.Key == typeof(int))
					{
						size = (int)pair.Value;
					}
					break;
				default:
					break;
				}
				// Moves i to the tag's closing bracket; the loop's i++ then steps past it.
				i += match.Length - 1;
				match = queue.Count == 0 ? null : queue.Dequeue();
				continue;
			}
			
			// labelCount and useLabelLength rise together, so both count the visible characters.
			SetWord(labelCount++, text[i].ToString(), color, size);
			++useLabelLength;
		}
	}
	
	//テキストの改行
	public void Reposition()
	{
		List<Line> lines = new List<Line>();
		
		var bounds0 = widget.localCorners[0];
		var bounds2 = widget.localCorners[2];
		float x = bounds0.x;
		
		Line line = new Line();
		
		// The true argument includes inactive and unused pool labels, so they take part in the
		// wrapping too.
		foreach(var label in GetComponentsInChildren<UILabel>(true))
		{
			// Starts a new line when the next label would cross the widget's right edge.
			if(x + label.width > bounds2.x)
			{
				lines.Add(line);
				line = new Line();
				x = bounds0.x;
			}
			label.transform.localPosition = new Vector3(x, 0, 0);
			line.Add(label);
			x += label.width;
		}
		
		if(line.Count != 0)
		{
			lines.Add(line);
		}
		
		// Each line sits 29 units below the one before it, starting at y 0.
		int y = 0;
		foreach(var l in lines)
		{
			l.Reposition(y);
			y -= l.MaxHeight;
		}
	}
	
	//文字の設置
	public void SetText(string text, bool showWordUnits = false, float showWordWaitTime = 0.1f)
	{
		this.showWordUnits = showWordUnits;
		this.showWordWaitTime = showWordWaitTime;
		Debug.Log("this.WaitTime" + this.showWordWaitTime);
		CreateLabels(text);
		RegistToLabels(text);
		Reposition();
		
		if(showWordUnits)
		{
			// Stopped by name first so two reveals never run at once.
			StopCoroutine("ShowWordUnits");
			StartCoroutine("ShowWordUnits");
		}
	}

	//ラベルをすべて表示
	public void ShowAll()
	{
		StopCoroutine("ShowWordUnits");
		for(int i = 0; i < useLabelLength; i++)
		{
			labels[i].gameObject.SetActive(true);
		}
	}
	
	IEnumerator ShowWordUnits()
	{
		for(int i = 0; i < useLabelLength; i++)
		{
			labels[i].gameObject.SetActive(true);
			// Waits the time passed to SetText between characters.
			yield return new WaitForSeconds(showWordWaitTime);
		}
	}

	//テキストをクリアする
	public void ClearText()
	{
		// Only the text is cleared; active states and useLabelLength are kept until the next
		// SetText.
		foreach(var label in labels)
		{
			label.text = string.Empty;
		}
	}
}
