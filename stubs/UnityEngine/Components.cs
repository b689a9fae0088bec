// Stand-in for the Unity engine's camera, textures, renderers, physics and assets (Camera, Texture,
// Texture2D, Material, Renderer, MeshFilter, Mesh, Rigidbody, Collider, SphereCollider, TextAsset,
// Resources). The renderer is not rebuilt: the screen is a blank framebuffer.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Maps orthographically: screen = screen centre + (world - camera position) x Screen.height / 2.
	/// </summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy)
						return c;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2f + d.x * Screen.height / 2f, Screen.height / 2f + d.y * Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * 2 / Screen.height, c.y + (position.y - Screen.height / 2f) * 2 / Screen.height, c.z + position.z);
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public enum TextureFormat { RGB24 }

	/// <summary>
	/// Keeps its size and RGB pixels, rows from the bottom up.
	/// </summary>
	public class Texture2D : Texture
	{
		static readonly byte[] framebuffer = new byte[Screen.width * Screen.height * 3];
		byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>
		/// Copies the source area of the screen into this texture at the destination.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int x = (int)source.x;
			int count = Math.Min((int)source.width, Math.Min(Screen.width - x, width - destX));
			for (int row = 0; row < (int)source.height && count > 0; row++)
			{
				int y = (int)source.y + row;
				if (y < Screen.height && destY + row < height)
					Array.Copy(framebuffer, (y * Screen.width + x) * 3, pixels, ((destY + row) * width + destX) * 3, count * 3);
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream data = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(pixels, y * width * 3, width * 3);
				}
			}
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number);
			png.Write(body);
			BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
			png.Write(number);
		}
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	/// <summary>
	/// Each frame the engine moves its object by velocity x deltaTime.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider
	{
		public float radius;
	}

	public class TextAsset : Object
	{
		string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Returns a texture named after the file Resources/path.png of the program's folder, with the
		/// file's size, or null where there is none.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			byte[] png = File.ReadAllBytes(file);
			Texture2D texture = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)), TextureFormat.RGB24, false);
			texture.name = Path.GetFileName(path);
			return texture;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
