/*
 * Builds a demo at startup: a button, then play and stop buttons in a row, each 100 pixels right
 * of the last, and a slider, while OnGUI draws a styled box.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	public GUIStyle RectStyle;

	// Use this for initialization
	void Start () {
		UA_Button button = UA_Button.Create(transform);
		button.pos = new Vector2(100, 100);
		button.text = "hello hello hello hello hello";

		UA_Play play = UA_Play.CreatePlay();
		play.pos = button.pos;
		// The offset is added after copying the position, so play lands at x 200.
		play.x += 100;

		UA_Stop stop = UA_Stop.CreateStop ();
		stop.pos = play.pos;
		stop.x += 100;

		UA_Slider slider = UA_Slider.Create();
		slider.pos = new Vector2(200, 300);
	}

	void OnGUI()
	{
		GUI.Box (new Rect (-100, 100, 400, 500), string.Empty, RectStyle);
	}
}
