// Stand-in for Unity's assets and its renderer and audio devices, which are not rebuilt: textures,
// sprites and clips are plain named assets, Resources.Load reads a placeholder PNG's size, a blit
// is recorded, a camera, canvas, animator and audio source keep the values they are given.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public readonly Shader shader;
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader?.name;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			values[propertyName] = texture;
		}

		public void SetFloat(string propertyName, float value)
		{
			values[propertyName] = value;
		}
	}

	public static class Resources
	{
		// A Texture2D sized from the PNG's header in the Resources folder beside the program.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			byte[] header = new byte[24];
			using (FileStream stream = File.OpenRead(file))
				stream.ReadExactly(header, 0, 24);
			int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
			int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
			return new Texture2D(width, height) { name = path };
		}
	}

	public static class Graphics
	{
		public struct BlitRecord
		{
			public Texture source;
			public Texture destination;
			public Material material;
			public Dictionary<string, object> values;
		}

		// The last frame's blits.
		public static readonly List<BlitRecord> blits = new List<BlitRecord>();

		public static void Blit(Texture source, RenderTexture destination, Material material)
		{
			blits.Add(new BlitRecord { source = source, destination = destination, material = material, values = new Dictionary<string, object>(material.values) });
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }

		public void Play()
		{
			isPlaying = true;
			lastPlayed = clip;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			lastPlayed = oneShot;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
