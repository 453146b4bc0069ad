/*
 * In debug builds only, adds a debug window with one tab for sprite performance tests, and the
 * window is shown when the device is shaken. The tab lets the user pick a plugin and a test type,
 * then loads a prefab from a path built from both. That prefab is handed to the scene's
 * SpritePerformanceTester. The labels read the tester's state, count and fps through lambdas.
 */
using UnityEngine;

public class DevelopDebug : MonoBehaviour
{
	private string pluginName = "NGUI";
	private string testType = "Simple";

	void Start()
	{
		if (!Debug.isDebugBuild)
		{
			return;
		}

		var window = gameObject.AddComponent<DebugGUI.Window>();

		window.controls.Add(new DebugGUI.TabControl(new[]
		{
			new DebugGUI.TabPage("性能テスト", CreateSpritePerformanceTestTab()),
		}));

		gameObject.AddComponent<DoOnShake>().onShake += () =>
		{
			window.visible = true;
		};
	}

	private DebugGUI.Control CreateSpritePerformanceTestTab()
	{
		var tester = FindObjectOfType<SpritePerformanceTester>();

		// The tester keeps spawning while fps stays above this, so devices are allowed a lower
		// floor than the editor.
		tester.minFpsForInterrupt = Application.isEditor ? 40 : 20;

		var panel = new DebugGUI.Panel();

		panel.controls.Add(new DebugGUI.LabelField("selected", () => pluginName + " " + testType));
		panel.controls.Add(new DebugGUI.ListBox(
			"Plugin",
			new[]
			{
				new DebugGUI.ListBoxOption("NGUI", "NGUI"),
				new DebugGUI.ListBoxOption("Uni2D", "Uni2D"),
			},
			option => pluginName = option.value.ToString()));
		panel.controls.Add(new DebugGUI.ScrollListBox(
			"TestType",
			new[]
			{
				new DebugGUI.ListBoxOption("Simple", "Simple"),
				new DebugGUI.ListBoxOption("Swap", "Swap"),
			},
			option => testType = option.value.ToString()));
		panel.controls.Add(new DebugGUI.LabelField("status", () => tester.state));
		panel.controls.Add(new DebugGUI.LabelField("count", () => tester.count.ToString()));
		panel.controls.Add(new DebugGUI.LabelField("fps", () => tester.fps.fps.ToString()));
		panel.controls.Add(
			new DebugGUI.Button
			(
				"Start",
				() =>
				{
					// NGUI with Swap gives "Develop/NGUI Swap". If nothing is found, Load returns
					// null and the tester reports that it can't start.
					var resourceName = "Develop/" + pluginName + " " + testType;
					var resource = Resources.Load<GameObject>(resourceName);

					tester.InfiniteInstantiate(resource);
				}
			)
		);

		panel.controls.Add(new DebugGUI.Button("Stop!", () => tester.Interrupt()));

		return panel;
	}
}
