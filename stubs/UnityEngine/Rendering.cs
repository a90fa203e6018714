// Stand-in for UnityEngine: art placeholders (Renderer, SpriteRenderer, Sprite, Texture(2D), Material, Shader, TextMesh, ParticleSystem, TrailRenderer) that keep what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared, instance;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }
		// As Unity: the first read makes a copy owned by this renderer (a clone made by Instantiate gets its own).
		public Material material {
			get {
				if (instance == null || instance.owner != this) {
					instance = new Material(shared ?? new Material(Shader.Find("Sprites/Default"))) { owner = this };
					instance.name = (shared != null ? shared.name : "Default") + " (Instance)";
					shared = instance;
				}
				return instance;
			}
			set { shared = value; instance = value != null && value.owner == this ? value : null; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class TrailRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		Shader() { }
		/// <summary>
		/// Any name gives a shader, made on first request and reused after that; Unity's
		/// Shader.Find returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			lock (found) {
				if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
				return s;
			}
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader; mainTexture = source.mainTexture; name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string property, Color c) => colors[property] = c;
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
		public void SetFloat(string property, float f) => floats[property] = f;
		public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0;
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] image;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		/// <summary>
		/// The mipmap and linear arguments are ignored, and no pixel storage is made; only size,
		/// format and name are kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width; this.height = height; this.format = format; name = "";
		}

		// Keeps the bytes; a PNG gives its size from the IHDR chunk. Other data gives Unity's 8x8 "unreadable" texture.
		public bool LoadImage(byte[] data)
		{
			image = data;
			// Only the PNG signature is checked and pixels are never decoded, so JPEG data, which
			// Unity's LoadImage decodes, also gives an 8x8 size and false here.
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				width = BigEndian(data, 16); height = BigEndian(data, 20);
				return true;
			}
			width = height = 8;
			return false;
		}

		// The loaded PNG bytes, or a blank (transparent) PNG of this size.
		public byte[] EncodeToPNG()
		{
			if (image != null && image.Length >= 24 && image[0] == 0x89 && image[1] == 'P') return (byte[])image.Clone();
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			PutBigEndian(ihdr, 0, (uint)width); PutBigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
			Chunk(png, "IHDR", ihdr);
			var raw = new byte[(width * 4 + 1) * height]; // filter byte 0 + transparent pixels, row by row
			var z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (var d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (byte x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
			var adler = new byte[4]; PutBigEndian(adler, 0, (b << 16) | a); z.Write(adler, 0, 4);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static int BigEndian(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
		static void PutBigEndian(byte[] d, int i, uint v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			PutBigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4]; PutBigEndian(c, 0, ~crc); s.Write(c, 0, 4);
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		// A blank placeholder: a 100x100 pixel texture at 100 pixels per unit, pivot in the centre.
		public Sprite() : this(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100) { }
		Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			this.texture = texture; this.rect = rect; this.pivot = pivot; this.pixelsPerUnit = pixelsPerUnit; name = "";
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite(texture, rect, pivot, pixelsPerUnit);

		// Local bounds: the rect in units, offset by the normalised pivot (as Unity's Sprite.bounds).
		public Bounds bounds {
			get {
				float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
				return new Bounds(new Vector3((0.5f - pivot.x) * w, (0.5f - pivot.y) * h, 0), new Vector3(w, h, 0.2f));
			}
		}
	}

	public sealed class TextMesh : Component
	{
		string _text = "";
		public string text { get => _text; set => _text = value ?? ""; }	// as Unity's, never null
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public float lineSpacing { get; set; } = 1;
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; } = true;
		public void Stop() => isPlaying = false;
	}
}
