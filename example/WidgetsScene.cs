using UnityEngine;

/// <summary>
/// The widgets scene: one object holding Test, whose Start creates the widgets.
/// </summary>
public static class WidgetsScene
{
	public static GameObject Build()
	{
		GameObject test = new GameObject("Test");
		test.AddComponent<Test>().RectStyle = new GUIStyle();
		return test;
	}
}
