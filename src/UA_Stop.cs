/*
 * A UA_Button that uses stop textures. Awake first runs the base setup, then replaces all three
 * textures. It then resizes the rect to match the new normal texture.
 */
using UnityEngine;

public class UA_Stop : UA_Button 
{
	public UA_Stop() : base()
	{

	}
	
	static public UA_Stop CreateStop()
	{
		return CreateStop(null);
	}

	static public UA_Stop CreateStop(Transform parent)
	{
		UA_Stop button = new GameObject ("UA_Stop").AddComponent<UA_Stop>();
		button.transform.parent = parent;
		
		return button;
	}

	protected override void Awake ()
	{
		base.Awake ();
		
		normal = Resources.Load("stop") as Texture2D;
		hover = Resources.Load("stop_active") as Texture2D;
		pressed= Resources.Load("stop_pressed") as Texture2D;
		
		rect.width = normal.width;
		rect.height = normal.height;
		current = normal;
	}
}
