// Stand-in for the Unity engine (namespace UnityEngine): input, which the host sets before a frame, and
// the immediate-mode GUI, which records what each frame drew so the host can print it and click it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	/// <summary>A finger on the screen; positions count y from the bottom.</summary>
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, TouchPhase phase, Vector2 position) { this.fingerId = fingerId; this.phase = phase; this.position = position; }
	}

	/// <summary>Buttons, keys and touches last one frame; axes, the mouse and the tilt stay until changed.</summary>
	public static class Input
	{
		static readonly HashSet<string> buttonsUp = new HashSet<string>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];

		/// <summary>A button name nobody set reads as not pressed.</summary>
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static void SetButtonUp(string buttonName) { buttonsUp.Add(buttonName); }

		public static void SetKeyUp(KeyCode key) { keysUp.Add(key); }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void EndFrame()
		{
			buttonsUp.Clear();
			keysUp.Clear();
			touches = new Touch[0];
		}

		internal static void Clear()
		{
			EndFrame();
			axes.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public static class GUI
	{
		public struct Drawn
		{
			public string kind, text;
			public Rect rect;

			public override string ToString() { return kind + " \"" + text + "\" " + rect; }
		}

		public static Color color = Color.white;
		public static GUISkin skin;
		/// <summary>What the last frame drew.</summary>
		public static List<Drawn> lastFrame = new List<Drawn>();
		/// <summary>Set by the host for one frame: a click at this point (GUI coordinates), and typed text.</summary>
		public static Vector2? click;
		public static string typed;
		static List<Drawn> frame = new List<Drawn>();

		static void Add(string kind, string text, Rect rect) { frame.Add(new Drawn { kind = kind, text = text, rect = rect }); }

		public static void Label(Rect position, string text) { Add("label", text, position); }

		public static void DrawTexture(Rect position, Texture2D image) { Add("texture", image ? image.name : "", position); }

		/// <summary>True when the host's click falls inside it.</summary>
		public static bool Button(Rect position, string text)
		{
			Add("button", text, position);
			return click.HasValue && position.Contains(click.Value);
		}

		/// <summary>Gives back what the user typed this frame, else the text it was given.</summary>
		public static string TextField(Rect position, string text)
		{
			if (typed != null)
				text = typed;
			Add("field", text, position);
			return text;
		}

		internal static void BeginFrame() { frame = new List<Drawn>(); }

		internal static void EndFrame()
		{
			lastFrame = frame;
			click = null;
			typed = null;
		}

		internal static void Clear()
		{
			BeginFrame();
			EndFrame();
			color = Color.white;
			skin = null;
		}
	}
}
