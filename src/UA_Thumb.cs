/*
 * A UA_Button used as a slider's thumb. All three states load the same texture, so its look
 * doesn't change on hover or press. Awake resizes the rect to that texture after the base setup.
 */
using UnityEngine;

public class UA_Thumb : UA_Button 
{
	public UA_Thumb() : base()
	{

	}

	static public UA_Thumb CreateThumb()
	{
		return CreateThumb(null);
	}

	static public UA_Thumb CreateThumb(Transform parent)
	{
		UA_Thumb button = new GameObject ("UA_Thumb").AddComponent<UA_Thumb>();
		button.transform.parent = parent;
		
		return button;
	}

	protected override void Awake ()
	{
		base.Awake ();
		
		normal = Resources.Load("slider") as Texture2D;
		hover = Resources.Load("slider") as Texture2D;
		pressed= Resources.Load("slider") as Texture2D;
		
		rect.width = normal.width;
		rect.height = normal.height;
		current = normal;
	}
}
