// Stand-in for the Unity engine's built-in components, renderer and physics: cameras, textures (blank
// PNGs), GUI, renderers, audio (the device stand-in logs what it plays), rigidbodies and colliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		Rect? rect;
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public Rect pixelRect { get => rect ?? new Rect(0, 0, Screen.width, Screen.height); set => rect = value; }
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;

		/// <summary>The renderer stand-in draws nothing.</summary>
		public void Render() { }

		/// <summary>An orthographic ray: from the point on the camera's plane, along its forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = orthographicSize / (Screen.height / 2f);
			Vector3 offset = transform.right * ((position.x - Screen.width / 2f) * scale) + transform.up * ((position.y - Screen.height / 2f) * scale);
			return new Ray(transform.position + offset, transform.forward);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipmap = false) { this.width = width; this.height = height; }
		/// <summary>
		/// ReadPixels and Apply do nothing here, unlike Unity, where ReadPixels copies pixels from
		/// the active render target; so EncodeToPNG always yields a black image of the texture's
		/// size.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply(bool updateMipmaps) { }
		public byte[] EncodeToPNG() => Png(width, height);

		/// <summary>A valid black RGB PNG of that size.</summary>
		internal static byte[] Png(int width, int height)
		{
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
				z.Write(new byte[(width * 3 + 1) * height]);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored in this stub; Unity's sprite uses them to pick the area
		/// of the texture and its origin.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Host.GuiDraws.Add((position, image));
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class Material
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() => PlayOneShot(clip);
		/// <summary>
		/// This only logs the clip, with no check that the source is enabled, whereas Unity plays
		/// the clip and does not play from a disabled source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Debug.Log("play " + clip);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	/// <summary>A box of size round its object's position.</summary>
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>The active colliders ahead on the ray and within half a unit of it.</summary>
		public static RaycastHit[] RaycastAll(Ray ray) => Host.Live().SelectMany(g => g.components).OfType<Collider>().Where(c =>
		{
			Vector3 v = c.transform.position - ray.origin;
			float along = Vector3.Dot(v, ray.direction);
			return c.enabled && along > 0 && (v - ray.direction * along).magnitude <= 0.5f;
		}).Select(c => new RaycastHit { transform = c.transform }).ToArray();
	}

	public class Canvas : Behaviour { }

	public class CanvasRenderer : Component
	{
		float alpha = 1;
		public void SetAlpha(float alpha) => this.alpha = alpha;
		public float GetAlpha() => alpha;
	}
}
