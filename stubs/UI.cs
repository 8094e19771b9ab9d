// Stand-in for Unity's UI components (UnityEngine.UI): they keep what the game sets on them, for
// the host to show; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class RawImage : Behaviour
	{
		public Texture texture;
	}

	public class Outline : Behaviour
	{
		public Color effectColor;
	}
}
