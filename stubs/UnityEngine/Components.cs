// Stand-in for the Unity engine, written for this project (not Unity's code): cameras, lights,
// renderers, physics, animation, particles, audio and assets. These hold what is set and
// return it; no device or renderer is rebuilt.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine.Audio;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		/// <summary>
		/// Renders nothing in this stub, unlike Unity, which draws the camera's view into its
		/// target texture or onto the screen.
		/// </summary>
		public void Render() {
		}

		// A plain orthographic mapping around the camera's position.
		private float UnitsPerPixel {
			get { return 2f * orthographicSize / Screen.height; }
		}

		/// <summary>
		/// Rotation, perspective and the viewport rect are ignored, unlike Unity, which uses the
		/// camera's full projection; with orthographicSize 5 and a 1080-pixel-high screen, one
		/// pixel is 10/1080 world units.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public enum LightType {
		Point
	}

	public class Light : Behaviour {
		public float intensity = 1f, range = 10f;
		public Color color = Color.white;
		public LightType type = LightType.Point;
	}

	public class Renderer : Component {
		private Material mat;
		public bool enabled = true;
		public string sortingLayerName = "Default";

		public Material material {
			get {
				if ((object)mat == null) {
					mat = new Material();
				}
				return mat;
			}
			set { mat = value; }
		}

		/// <summary>
		/// Gives a box at the object's position sized by its lossyScale, as if the object were a
		/// unit cube, unlike Unity, which bounds the rendered geometry in world space.
		/// </summary>
		public Bounds bounds {
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		private Dictionary<int, float> weights = new Dictionary<int, float>();
		public Mesh sharedMesh = new Mesh();

		public void SetBlendShapeWeight(int index, float value) {
			weights[index] = value;
		}
	}

	public class Mesh : Object {
		public int blendShapeCount;
	}

	public class Collider : Component {
		public bool enabled = true;

		/// <summary>
		/// Ignores the collider's own shape, including a BoxCollider's center and size, unlike
		/// Unity, which bounds that shape in world space.
		/// </summary>
		public Bounds bounds {
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}

	public class Rigidbody : Component {
		public bool isKinematic, useGravity = true;
	}

	public class Material : Object {
		private Dictionary<string, object> props = new Dictionary<string, object>();
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public void SetFloat(string name, float value) {
			props[name] = value;
		}

		/// <summary>
		/// Only stored in this stub: SetColor with "_Color" leaves color unchanged, whereas in
		/// Unity color reads and writes that property.
		/// </summary>
		public void SetColor(string name, Color value) {
			props[name] = value;
		}

		public void SetTextureOffset(string name, Vector2 value) {
			props[name + "_ST.offset"] = value;
			if (name == "_MainTex") {
				mainTextureOffset = value;
			}
		}

		public void SetTextureScale(string name, Vector2 value) {
			props[name + "_ST.scale"] = value;
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat {
		RGB24
	}

	public class Texture2D : Texture {
		internal Texture2D() {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Copies nothing in this stub, unlike Unity, which reads pixels from the active render
		/// target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) {
		}

		// Nothing is drawn, so there is nothing to upload.
		public void Apply() {
		}

		// Nothing is drawn, so the renderer's blank placeholder: a black RGB PNG of the texture's size.
		public byte[] EncodeToPNG() {
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal)) {
				// Each row: filter byte 0, then three zero bytes a pixel.
				byte[] row = new byte[1 + 3 * width];
				for (int y = 0; y < height; y++) {
					z.Write(row, 0, row.Length);
				}
			}
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// A PNG chunk: length, type, data, and the CRC-32 of type and data.
		private static void Chunk(MemoryStream png, string type, byte[] data) {
			byte[] word = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(word, data.Length);
			png.Write(word, 0, 4);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			png.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			BinaryPrimitives.WriteUInt32BigEndian(word, ~crc);
			png.Write(word, 0, 4);
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;

		internal RenderTexture() {
		}

		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}
	}

	public class MovieTexture : Texture {
		public AudioClip audioClip = new AudioClip();
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Sprite : Object {
	}

	public class Font : Object {
	}

	public class RuntimeAnimatorController : Object {
	}

	public class TextAsset : Object {
		internal string content = "";

		public string text {
			get { return content; }
		}

		public override string ToString() {
			return content;
		}
	}

	public class Animator : Behaviour {
		private Dictionary<string, object> parameters = new Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController;
		internal string state;

		public void Play(string stateName) {
			state = stateName;
		}

		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}

		public void SetFloat(string name, float value) {
			parameters[name] = value;
		}

		public void SetInteger(string name, int value) {
			parameters[name] = value;
		}
	}

	public enum ParticleSystemStopBehavior {
		StopEmittingAndClear
	}

	public class ParticleSystem : Component {
		private bool playing = true, paused;
		public int maxParticles = 1000;
		public Color startColor = Color.white;
		internal int particleCount;

		public struct MinMaxGradient {
			public Color color;

			public MinMaxGradient(Color color) {
				this.color = color;
			}

			public static implicit operator MinMaxGradient(Color color) {
				return new MinMaxGradient(color);
			}
		}

		public struct MainModule {
			internal ParticleSystem system;

			public MinMaxGradient startColor {
				get { return new MinMaxGradient(system.startColor); }
				set { system.startColor = value.color; }
			}
		}

		public MainModule main {
			get { return new MainModule { system = this }; }
		}

		public bool isPlaying {
			get { return playing && !paused; }
		}

		public bool isPaused {
			get { return paused; }
		}

		public bool isStopped {
			get { return !playing && !paused; }
		}

		public void Play(bool withChildren = true) {
			playing = true;
			paused = false;
			ForChildren(withChildren, p => p.Play(false));
		}

		public void Stop(bool withChildren = true) {
			playing = false;
			paused = false;
			ForChildren(withChildren, p => p.Stop(false));
		}

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) {
			Stop(withChildren);
			Clear(withChildren);
		}

		public void Pause(bool withChildren = true) {
			paused = true;
			ForChildren(withChildren, p => p.Pause(false));
		}

		public void Clear(bool withChildren = true) {
			particleCount = 0;
			ForChildren(withChildren, p => p.Clear(false));
		}

		public void Emit(int count) {
			particleCount = Mathf.Min(particleCount + count, maxParticles);
		}

		private void ForChildren(bool withChildren, System.Action<ParticleSystem> action) {
			if (withChildren) {
				foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) {
					if (p != this) {
						action(p);
					}
				}
			}
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}

		public void Pause() {
			isPlaying = false;
		}
	}

	public class AudioHighPassFilter : Behaviour {
		public float cutoffFrequency = 5000f;
	}

	public class AudioLowPassFilter : Behaviour {
		public float cutoffFrequency = 5000f;
	}
}
