// Stand-in for the Unity engine: textures (decoded and encoded with StbImageSharp), materials and fonts.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		// RGBA, top row first; null while the texture is blank.
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}

		public byte[] EncodeToJPG(int quality)
		{
			byte[] data = pixels;
			if (data == null)
				Array.Fill(data = new byte[width * height * 4], (byte)255);
			var stream = new MemoryStream();
			new ImageWriter().WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
			return stream.ToArray();
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		/// <summary>
		/// Unity's Material has no parameterless constructor; it needs a shader or a material to
		/// copy.
		/// </summary>
		public Material() { }

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public void SetColor(string name, Color value)
		{
			if (name == "_Color")
				color = value;
			else
				colors[name] = value;
		}

		public Color GetColor(string name) { return name == "_Color" ? color : colors.TryGetValue(name, out Color c) ? c : Color.clear; }
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
		public int fontSize { get; set; }
	}
}
