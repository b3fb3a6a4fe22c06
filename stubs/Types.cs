// Stands in for the Unity engine: its value types, input, screen, GUI, camera, physics and the
// components that only hold what the game sets. The host sets input and screen for each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	/// <summary>A rotation kept as the three axes it turns x, y and z into.</summary>
	public struct Quaternion {
		private Vector3 right, up, forward;

		public static Quaternion identity => LookRotation(Vector3.forward, new Vector3(0, 1, 0));

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 right = Vector3.Cross(upwards, forward).normalized;
			return new Quaternion { right = right, up = Vector3.Cross(forward.normalized, right), forward = forward.normalized };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 v) => rotation.right * v.x + rotation.up * v.y + rotation.forward * v.z;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static float value => (float)random.NextDouble();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + value * (max - min);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
				} while (v.magnitude > 1);
				return v;
			}
		}
	}

	public static class Mathf {
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { Space = 32, Escape = 27 }

	public static class Input {
		public static Vector3 mousePosition;
		public static float scrollWheel;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly bool[] mouseDown = new bool[3], mouseHeld = new bool[3];

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => mouseDown[button];
		public static bool GetMouseButton(int button) => mouseHeld[button];
		/// <summary>
		/// Every other axis name gives 0 here, whereas Unity reads the axes set up in its input
		/// settings.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;

		internal static void clear() {
			keysDown.Clear();
			Array.Clear(mouseDown);
			Array.Clear(mouseHeld);
			scrollWheel = 0;
			GUI.pressed = null;
		}
	}

	public enum ScaleMode { ScaleToFit }

	/// <summary>Records what is drawn on a frame; a button is pressed when the host names it.</summary>
	public static class GUI {
		public static readonly List<string> drawn = new List<string>();
		public static string pressed;

		public static void Label(Rect position, string text) {
			drawn.Add(text.Trim());
		}

		public static bool Button(Rect position, string text) {
			drawn.Add("[" + text + "]");
			return text == pressed;
		}

		/// <summary>
		/// Draws and records nothing, so images never reach the printed GUI text.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect = 0) {
		}
	}

	public static class Debug {
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}
	}

	public static class Application {
		/// <summary>
		/// Unity closes the player; this only sets the flag that stops the host's loops, and the
		/// current frame still runs to its end.
		/// </summary>
		public static void Quit() {
			Engine.quit = true;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// Every camera is treated as orthographic, though a Unity camera is perspective unless set
		/// otherwise. At 1280 by 720 and size 15 a pixel spans 30/720 world units, so pixel (550,
		/// 390) lies 3.75 left of and 1.25 above the centre.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pos) {
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 offset = new Vector3((pos.x - Screen.width / 2f) * unit, (pos.y - Screen.height / 2f) * unit, 0);
			return new Ray { origin = transform.position + transform.rotation * offset, direction = transform.rotation * Vector3.forward };
		}
	}

	public static class Physics {
		/// <summary>The only collider is the ground, the square of the object named "Plane".</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			float distance = (AI.NavMesh.nearest(origin).y - origin.y) / direction.y;
			hitInfo = new RaycastHit { point = origin + direction * distance };
			return distance >= 0 && distance <= maxDistance && (AI.NavMesh.nearest(hitInfo.point) - hitInfo.point).magnitude < 1e-3f;
		}
	}

	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
		}
	}
}
