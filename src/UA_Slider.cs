/*
 * Draws a horizontal slider with a UA_Thumb child whose press and release events Awake hooks up.
 * Update centres the thumb vertically on the track. Horizontally, the thumb follows the mouse
 * while dragging, or is placed from the 0–100 value otherwise. OnGUI draws the track, a fill up to
 * the thumb, and the thumb.
 */
using UnityEngine;

public class UA_Slider : MonoBehaviour {
	
	protected Rect rect = new Rect ();
	protected Texture2D bg;
	protected Texture2D fill;

	protected UA_Thumb thumb;
	protected Vector2 ThumbPos;

	public float dif;
	public bool OnDrag;
	public float _val;

	static public UA_Slider Create()
	{
		return Create (null);
	}

	static public UA_Slider Create(Transform parent)
	{
		UA_Slider slider = new GameObject ("UA_Slider").AddComponent<UA_Slider> ();
		slider.transform.parent = parent;
		return slider;
	}

	void Awake()
	{
		bg = Resources.Load("slider_line") as Texture2D;
		fill = Resources.Load("slider_fill") as Texture2D;

		rect.width = bg.width;
		rect.height = bg.height;

		thumb = UA_Thumb.CreateThumb (transform);
		thumb.OnDown += OnThumbDown;
		thumb.OnUp += OnThumbUp;
	}
	
	// Update is called once per frame
	void Update () 
	{
		thumb.y = rect.y - thumb.h / 2 + rect.height / 2;

		if (OnDrag) {
			// dif holds the grab offset from the press, so the thumb doesn't jump; the result is
			// clamped to the track span.
			thumb.x = Mathf.Clamp (dif + Input.mousePosition.x, rect.x, rect.x + rect.width);
		} else {
			// With x 200, width 100 and value 25, the thumb sits at x 225.
			thumb.x =rect.x + rect.width * (_val / 100);
		}
	}

	void OnGUI()
	{
		GUI.DrawTexture (rect, bg);
		Rect r = rect;
		r.width = thumb.x - r.x;
		GUI.DrawTexture (r, fill);

		thumb.draw ();
	}

	public void OnThumbDown()
	{
		OnDrag = true;
		dif = thumb.x - Input.mousePosition.x;
	}

	public void OnThumbUp()
	{	
		OnDrag = false;
		// Converts the release position back to percent: a thumb at 250 on a track starting at 200
		// with width 100 gives 50.
		_val = ((thumb.x - rect.x) / rect.width) * 100;
	}

	#region setters and getters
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

	public float val
	{
		get
		{
			return _val;
		}

		set
		{
			_val = Mathf.Clamp(value, 0, 100);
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
	
	public float width
	{
		get
		{
			return rect.width;
		}

		set
		{
			rect.width = value;
		}
	}
	#endregion
}
