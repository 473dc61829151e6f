// Stand-in for Unity's rendering side (Camera, the renderers, Material, Texture2D, Sprite,
// TextMesh, RenderSettings, QualitySettings, Gizmos): nothing is drawn; the values the scripts
// set and read are kept. A Texture2D is a blank image of its size; EncodeToPNG writes a real PNG
// of it. Plain own code.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_instance;
		int m_instanceOwner;

		/// <summary>This renderer's own material, made on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (m_instance == null || m_instanceOwner != GetInstanceID())
				{
					m_instance = new Material();
					m_instanceOwner = GetInstanceID();
				}
				return m_instance;
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[2];

		public int positionCount
		{
			get => m_positions.Length;
			set => Array.Resize(ref m_positions, Math.Max(0, value));
		}
		public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
		public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_positions, Math.Min(positions.Length, m_positions.Length));
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>A blank image: every pixel zero (black, or transparent black with alpha).</summary>
	public sealed class Texture2D : Texture
	{
		readonly TextureFormat m_format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width; this.height = height; m_format = format;
		}

		public bool Resize(int newWidth, int newHeight) { width = newWidth; height = newHeight; return true; }
		/// <summary>The screen shows nothing here, so the pixels stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }

		/// <summary>Takes the size from a PNG's header; the pixels stay blank.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

		public byte[] EncodeToPNG()
		{
			bool alpha = m_format != TextureFormat.RGB24;
			int rowBytes = 1 + width * (alpha ? 4 : 3);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			WriteInt(header, width); WriteInt(header, height);
			header.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				var row = new byte[rowBytes];
				for (int y = 0; y < height; y++) z.Write(row);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(Stream s, int v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			WriteInt(s, data.Length);
			s.Write(typeBytes);
			s.Write(data);
			uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
			WriteInt(s, (int)crc);
		}

		static uint Crc(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public static class QualitySettings
	{
		public static float shadowDistance { get; set; } = 150f;
	}

	/// <summary>Nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
