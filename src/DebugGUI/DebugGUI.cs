/*
 * A small tree of immediate-mode debug widgets; each control emits its GUILayout calls whenever
 * Draw runs, so the root Draw has to be called from an OnGUI pass. Panels nest controls in a
 * scroll view. Value controls read through a getter and write through a setter on every draw, so
 * they show live state. TabControl pairs a ListBox of tab names with an inner Panel whose single
 * child is swapped to the selected page.
 */
using UnityEngine;

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace DebugGUI
{
		public class Control
		{
				public virtual void Draw ()
				{
				}
		}

		public class Panel : Control
		{
				private List<Control> _controls = new List<Control> ();
				public List<Control> controls { get { return _controls; } }

				/// <summary>
				/// Kept between draws so the scroll offset persists; GUILayout returns the updated
				/// offset each time.
				/// </summary>
				private Vector2 _scrollPosition = Vector2.zero;

				public Panel ()
				{
				}

				public Panel (IEnumerable<Control> controls)
				{
						_controls.AddRange (controls);
				}

				public override void Draw ()
				{
						// Controls are drawn in list order inside one scroll view.
						_scrollPosition = GUILayout.BeginScrollView (_scrollPosition);
						foreach (var control in _controls) {
								control.Draw ();
						}
						GUILayout.EndScrollView ();
				}
		}

		public class Space : Control
		{
				private float _height;

				public Space (float height)
				{
						_height = height;
				}

				/// <summary>
				/// Default gap of 20 layout units.
				/// </summary>
				public Space () : this(20f)
				{
				}

				public float height { get { return _height; } set { _height = value; } }

				public override void Draw ()
				{
						GUILayout.Space (_height);
				}
		}

		public class LabelField : Control
		{
				private string _label;
				private Func<string> _label2;

				/// <summary>
				/// The fixed text is wrapped in a lambda so both constructors share the per-draw
				/// evaluation.
				/// </summary>
				public LabelField (string label, string label2) : this(label, () => label2)
				{
				}

				public LabelField (string label, Func<string> label2)
				{
						_label = label;
						_label2 = label2;
				}

				public override void Draw ()
				{
						GUILayout.BeginHorizontal ();
						GUILayout.Label (_label);
						// Evaluated on each draw, so the right-hand label tracks changing values.
						GUILayout.Label (_label2 ());
						GUILayout.EndHorizontal ();
				}
		}

		public class Button : Control
		{
				private string _text;
				private ButtonCallback _callback;

				public Button (string text, ButtonCallback callback)
				{
						_text = text;
						_callback = callback;
				}

				public override void Draw ()
				{
						if (GUILayout.Button (_text)) {
								_callback ();
						}
				}
		}

		public class ListBox : Control
		{
				private string _label;
				private ListBoxCallback _callback;
				/// <summary>
				/// Evaluated on every draw so the option list can change; the array constructors
				/// wrap a fixed array.
				/// </summary>
				private Func<ListBoxOption[]> _options;
				private GUILayoutOption[] _buttonOptions;

				public ListBox (string label, Func<ListBoxOption[]> options, ListBoxCallback callback)
				{
						_label = label;
						_callback = callback;
						_options = options;
				}

				public ListBox (string label, ListBoxOption[] options, ListBoxCallback callback) : this(label, () => options, callback)
				{
				}

				public ListBox (Func<ListBoxOption[]> options, ListBoxCallback callback) : this(null, options, callback)
				{
				}

				public ListBox (ListBoxOption[] options, ListBoxCallback callback) : this(() => options, callback)
				{
				}

				public override void Draw ()
				{
						GUILayout.BeginHorizontal ();

						// The label is omitted when null or empty, as it is for the constructors
						// that take no label.
						if (!string.IsNullOrEmpty (_label)) {
								GUILayout.Label (_label);
						}
						foreach (var row in _options()) {
								// GUILayout.Button returns true on the frame it is clicked, and
								// the callback then receives the whole option, both name and
								// value.
								if (GUILayout.Button(row.name)) {
										_callback (row);
								}
						}
						GUILayout.EndHorizontal ();
				}
		}

		public class ListBoxOption
		{
				private string _name;
				private object _value;

				public ListBoxOption (string name, object value = null)
				{
						_name = name;
						_value = value;
				}

				public string name { get { return _name; } }

				public object value { get { return _value; } }
		}

		public class ScrollListBox : Control
		{
				private string _label;
				private ListBoxCallback _callback;
				private Func<ListBoxOption[]> _options;
				private GUILayoutOption[] _scrollViewOptions;
				private Vector2 _scrollPosition = Vector2.zero;

				public ScrollListBox (string label, Func<ListBoxOption[]> options, ListBoxCallback callback)
				{
						_label = label;
						_callback = callback;
						_options = options;					
				}

				public ScrollListBox (string label, ListBoxOption[] options, ListBoxCallback callback) : this(label, () => options, callback)
				{
				}

				public ScrollListBox (Func<ListBoxOption[]> options, ListBoxCallback callback) : this(null, options, callback)
				{
				}

				public ScrollListBox (ListBoxOption[] options, ListBoxCallback callback) : this(() => options, callback)
				{
				}

				public GUILayoutOption[] scrollViewOptions { get { return _scrollViewOptions; } set { _scrollViewOptions = value; } }

				public override void Draw ()
				{
						GUILayout.BeginHorizontal ();
						GUILayout.Label (_label);		
						GUILayout.BeginVertical ();
						// A null scrollViewOptions falls back to no layout options.
						_scrollPosition = GUILayout.BeginScrollView (_scrollPosition, scrollViewOptions ?? new GUILayoutOption[0]);
						foreach (var row in _options()) {
								if (GUILayout.Button(row.name)) {
										_callback (row);
								}
						}
						GUILayout.EndScrollView ();
						GUILayout.EndVertical ();
						GUILayout.EndHorizontal ();
				}
		}

		public class Toggle : Control
		{
				private string _label;
				private Func<bool> _getter;
				private Action<bool> _setter;

				public Toggle (string label, Func<bool> getter, Action<bool> setter)
				{
						_label = label;
						_getter = getter;
						_setter = setter;
				}

				public override void Draw ()
				{
						// The setter runs on every draw with the current toggle state, not only
						// when that state changes.
						_setter (GUILayout.Toggle (_getter(), _label));
				}
		}

		public class Slider : Control
		{
				private string _label;
				private float _leftValue;
				private float _rightValue;
				private Func<float> _getter;
				private Action<float> _setter;

				public Slider (string label, float leftValue, float rightValue, Func<float> getter, Action<float> setter)
				{
						_label = label;
						_leftValue = leftValue;
						_rightValue = rightValue;
						_getter = getter;
						_setter = setter;
				}

				public override void Draw ()
				{
						GUILayout.BeginHorizontal ();
						GUILayout.Label (_label);
						// As with Toggle, the setter receives the slider's value on each draw.
						_setter (GUILayout.HorizontalSlider (_getter (), _leftValue, _rightValue));
						GUILayout.EndHorizontal ();
				}
		}

		public class TabControl : Control
		{
				private Panel _basePanel = new Panel ();
				private Panel _pagePanel;
				private TabPage[] _tabPages;

				/// <summary>
				/// -1 means no page is selected.
				/// </summary>
				private int _selectedIndex = -1;

				public TabControl (TabPage[] tabPages)
				{
						_tabPages = tabPages;
						// Each tab's option carries its index as value, and the ListBox callback
						// casts it back to select the page.
						var options = tabPages.Select ((page, index) => new ListBoxOption (page.text, index)).ToArray ();
						_basePanel.controls.Add (new ListBox (options, selectedOption => {
								selectedIndex = (int)selectedOption.value;
						}));
						_pagePanel = new Panel ();
						_basePanel.controls.Add (_pagePanel);
						// Opens on the first tab; with no pages, the index is left at -1.
						selectedIndex = 0;
				}

				public int selectedIndex {
						get { return _selectedIndex; }
						set {
		// ElementAtOrDefault returns null for negative or too-large indices, so those set -1; the
		// page panel is not cleared then and keeps showing the previous page.
		var page = _tabPages.ElementAtOrDefault (value);
		if (page != null) {
			_selectedIndex = value;
			_pagePanel.controls.Clear ();
			_pagePanel.controls.Add (page.control);
		} else {
			_selectedIndex = -1;
		}
						}
				}

				public override void Draw ()
				{
						// Draws the tab buttons followed by the selected page.
						_basePanel.Draw ();
				}
		}

		public class TabPage
		{
				private string _text;
				private Control _control;

				public TabPage (string text, Control control)
				{
						_text = text;
						_control = control;
				}

				public string text { get { return _text; }}

				public Control control { get { return _control; } }
		}
}
