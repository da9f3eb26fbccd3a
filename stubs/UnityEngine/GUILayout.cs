// Stand-in for Unity's GUILayout: Label records its text, Button and Toggle answer what the host set for their text.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;

		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static readonly Dictionary<string, bool> toggles = new Dictionary<string, bool>();

		// Stand-in: every label text drawn since the last Clear, in order.
		public static readonly List<string> Labels = new List<string>();

		// Stand-in: forgets the labels and the answers the host set.
		public static void Clear()
		{
			Labels.Clear();
			buttons.Clear();
			toggles.Clear();
		}

		// Stand-in: the answer Button(text) gives until set again.
		public static void SetButton(string text, bool pressed) { buttons[text] = pressed; }

		// Stand-in: the value Toggle(..., text) gives until set again.
		public static void SetToggle(string text, bool value) { toggles[text] = value; }

		public static void Label(string text, params GUILayoutOption[] options) { Labels.Add(text); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			bool pressed;
			return buttons.TryGetValue(text, out pressed) && pressed;
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			bool set;
			return toggles.TryGetValue(text, out set) ? set : value;
		}

		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView() { }

		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
	}
}
