// Stand-in for the Unity engine: sound, animation, camera, values, input and randomness, only what src/ and the start use.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// The sources that started playing this frame.
		/// </summary>
		public static readonly List<AudioSource> started = new List<AudioSource>();
		public AudioClip clip;
		public float pitch = 1f;
		/// <summary>
		/// Stays true until Stop is called, because no clip is ever played out. In Unity it turns
		/// false when the clip ends.
		/// </summary>
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			started.Add(this);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Animation : Behaviour { }

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => values[name] = value;
		public void SetFloat(string name, float value) => values[name] = value;
		public bool GetBool(string name) => values.TryGetValue(name, out object v) && (bool)v;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color from, Color to, float t)
		{
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString() => $"({x}, {y})";
	}

	public enum KeyCode { None, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		/// <summary>
		/// Keys held down beyond the frame they were typed in.
		/// </summary>
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static string inputString = "";
		public static bool anyKeyDown;
		static KeyCode pressed;

		public static bool anyKey => anyKeyDown || held.Count > 0;

		public static bool GetKey(KeyCode key) => anyKeyDown && key == pressed || held.Contains(key);

		public static KeyCode KeyOf(char c)
		{
			return c == ' ' ? KeyCode.Space : char.IsAsciiLetter(c) ? KeyCode.A + (char.ToUpper(c) - 'A') : KeyCode.None;
		}

		internal static void Press(string typed)
		{
			inputString = typed;
			anyKeyDown = typed != "";
			pressed = anyKeyDown ? KeyOf(typed[0]) : KeyCode.None;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
		/// <summary>
		/// NextDouble stays below 1, so the maximum is never returned, unlike Unity's float Range,
		/// which includes it.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}
}
