// Stand-in for the Unity engine API: Resources.Load from the Resources folder beside the program.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
				{
					Object asset = Asset(file, systemTypeInstance);
					if (asset != null)
					{
						return asset;
					}
				}
			}
			return null;
		}

		private static Object Asset(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			// Only .png, .wav and .txt files are recognized here and any other file gives null,
			// whereas Unity also imports formats such as .jpg or .ogg.
			Type kind = ext == ".png" ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
				: ext == ".wav" ? typeof(AudioClip)
				: ext == ".txt" ? typeof(TextAsset) : null;
			if (kind == null || !type.IsAssignableFrom(kind))
			{
				return null;
			}
			string key = kind.Name + ":" + file;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}
			byte[] bytes = File.ReadAllBytes(file);
			// Sprites and textures are created empty, unlike Unity, which fills them with the
			// image's pixels and size.
			if (kind == typeof(Sprite))
			{
				asset = new Sprite();
			}
			else if (kind == typeof(Texture2D))
			{
				asset = new Texture2D(0, 0);
			}
			else if (kind == typeof(AudioClip))
			{
				asset = new AudioClip { length = WavLength(bytes) };
			}
			else
			{
				asset = new TextAsset(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			cache[key] = asset;
			return asset;
		}

		private static float WavLength(byte[] b)
		{
			int channels = 1, rate = 44100, bits = 16, data = 0;
			for (int p = 12; p + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, p, 4);
				int size = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(p + 4));
				if (id == "fmt " && p + 24 <= b.Length)
				{
					channels = BinaryPrimitives.ReadInt16LittleEndian(b.AsSpan(p + 10));
					rate = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(p + 12));
					bits = BinaryPrimitives.ReadInt16LittleEndian(b.AsSpan(p + 22));
				}
				else if (id == "data")
				{
					data = size;
					break;
				}
				if (size < 0)
				{
					break;
				}
				p += 8 + size + (size & 1);
			}
			int perSecond = rate * channels * bits / 8;
			return perSecond > 0 ? data / (float)perSecond : 0f;
		}
	}
}
