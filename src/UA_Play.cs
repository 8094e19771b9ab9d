/*
 * A UA_Button that uses play textures. Awake first runs the base setup, then replaces all three
 * textures. It then resizes the rect to match the new normal texture.
 */
using UnityEngine;

public class UA_Play : UA_Button 
{
	public UA_Play() : base()
	{
	}

	static public UA_Play CreatePlay()
	{
		return CreatePlay(null);
	}

	static public UA_Play CreatePlay(Transform parent)
	{
		UA_Play button = new GameObject ("UA_Play").AddComponent<UA_Play>();
		button.transform.parent = parent;

		return button;
	}

	protected override void Awake ()
	{
		base.Awake ();

		normal = Resources.Load("play") as Texture2D;
		hover = Resources.Load("play_active") as Texture2D;
		pressed= Resources.Load("play_pressed") as Texture2D;

		rect.width = normal.width;
		rect.height = normal.height;
		current = normal;
	}
}
