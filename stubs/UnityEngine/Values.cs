// Stand-in for the Unity engine (UnityEngine), which cannot be had here: colours, vectors,
// rectangles, textures and materials, with only the members the game's scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		/// <summary>Channels run from 0 to 1.</summary>
		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0}, y:{1}, width:{2}, height:{3})", x, y, width, height);
		}
	}

	/// <summary>Only the scale part, which is all the GUI's matrix is given.</summary>
	public struct Matrix4x4
	{
		public float m00, m11;

		public static Matrix4x4 identity { get { return Scale(new Vector3(1f, 1f, 1f)); } }

		public static Matrix4x4 Scale(Vector3 scale)
		{
			return new Matrix4x4 { m00 = scale.x, m11 = scale.y };
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		readonly int width;
		readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		/// <summary>Unity uploads the pixels to the graphics card; there is none here.</summary>
		public void Apply()
		{
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Texture mainTexture;

		public void SetColor(string property, Color color)
		{
			colors[property] = color;
		}

		public Color GetColor(string property)
		{
			return colors.TryGetValue(property, out Color color) ? color : new Color(0f, 0f, 0f, 0f);
		}

		/// <summary>The name, the colours set and the main texture: what a player would see.</summary>
		public override string ToString()
		{
			return name + string.Concat(colors.Values.Select(c => " " + c)) + (mainTexture ? " " + mainTexture.name : "");
		}
	}
}
