/*
 * Implements an immediate-mode GUI button as a Unity component. Awake loads three state textures
 * and sizes the rect from the normal one. Update polls the mouse each frame to pick the texture
 * and raise OnDown, OnClick and OnUp. OnGUI then draws the texture with the centred label.
 * Subclasses override Awake to swap textures and resize. Position lives in rect, in GUI
 * coordinates with y measured from the top of the screen.
 */
using UnityEngine;

public class UA_Button:MonoBehaviour {
	public delegate void EventHandlerFunction();

	protected Rect rect = new Rect ();
	protected Texture2D normal;
	protected Texture2D hover ;
	protected Texture2D pressed ;
	protected Texture2D current;

	protected bool IsDown;

	protected GUIStyle style;

	public string text;

	public EventHandlerFunction OnDown;
	public EventHandlerFunction OnUp;
	public EventHandlerFunction OnClick;

	static public UA_Button Create()
	{
		return Create (null);
	}

	static public UA_Button Create(Transform parent)
	{
		// AddComponent runs Awake immediately, so textures and size are set before the caller
		// assigns position or text.
		UA_Button button = new GameObject ("UA_Button").AddComponent<UA_Button> ();
		button.transform.parent = parent;
		return button;
	}

	protected virtual void Awake()
	{
		normal = Resources.Load("button") as Texture2D;
		hover = Resources.Load("button_hover") as Texture2D;
		pressed= Resources.Load("button_pressed") as Texture2D;

		rect.width = normal.width;
		rect.height = normal.height;
		current = normal;

		style = new GUIStyle ();
		style.normal.textColor = Color.white;
		style.alignment = TextAnchor.MiddleCenter;
		style.wordWrap = true;
		style.fontStyle = FontStyle.Bold;
		style.fontSize = 14;
	}
	
	// Update is called once per frame
	void Update () {
		// While pressed, the pressed texture stays even if the pointer leaves the rect.
		if (!IsDown) 
		{
			if (rect.Contains (mousePosition)) {
				current = hover;
			} else {
				current = normal;
			}
		}

		if (Input.GetMouseButtonDown (0) && rect.Contains(mousePosition)) {
			IsDown = true;
			current = pressed;

			if (OnDown != null) {
				OnDown ();
			}
		}

		// Release counts only after a press inside the rect; OnClick needs the pointer still
		// inside, OnUp fires either way.
		if(Input.GetMouseButtonUp(0) && IsDown)
		{
			IsDown = false;

			if( rect.Contains(mousePosition ) && OnClick != null)
				OnClick();

			if(OnUp != null)
				OnUp();
		}
	}

	void OnGUI()
	{
		draw ();
	}

	public void draw()
	{
		GUI.DrawTexture (rect, current);
		GUI.Label (rect, text, style);
	}

	Vector2 mousePosition
	{ 
		get 
		{
			Vector2 p = Input.mousePosition;
			// Input.mousePosition counts y from the bottom and GUI rects from the top; on a
			// 600-pixel screen, mouse y 100 becomes 500.
			p.y = Screen.height - p.y;

			return p;
		}
	}

	#region setters_and_getters
	public Vector2 pos
	{
		get
		{
			return new Vector2(rect.x, rect.y);
		}

		set
		{
			rect.x = value.x;
			rect.y = value.y;
		}
	}

	public float x
	{
		get
		{
			return rect.x;
		}

		set
		{
			rect.x = value;
		}
	}

	public float y
	{
		get
		{
			return rect.y;
		}

		set
		{
			rect.y = value;
		}
	}

	public float w
	{
		get
		{
			return rect.width;
		}
	}

	public float h
	{
		get
		{
			return rect.height;
		}
	}

	#endregion
}
