// Stand-in for the Unity engine: immediate mode GUI. Controls take the current event (and Use it);
// each Repaint pass records what it draws, so that the start can print the screen and tests can read it.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		MouseDrag,
		KeyDown,
		Repaint,
		Used
	}

	public enum KeyCode
	{
		None,
		Backspace
	}

	public class Event
	{
		public static Event current;

		public EventType type;
		public char character;
		public KeyCode keyCode;
		private Vector2 _v2ScreenPosition;

		// local to the group being drawn
		public Vector2 mousePosition
		{
			get { return _v2ScreenPosition - GUI.s_v2Offset; }
			set { _v2ScreenPosition = value + GUI.s_v2Offset; }
		}

		public void Use()
		{
			type = EventType.Used;
		}
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;

		public static implicit operator GUIStyle(string a_strName)
		{
			return new GUIStyle { name = a_strName };
		}
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public GUIContent()
		{
		}

		public GUIContent(string a_strText, Texture a_image)
		{
			text = a_strText;
			image = a_image;
		}
	}

	// what a Repaint pass drew: kind, style, text and rect on the screen
	public class DrawnControl
	{
		public readonly string Kind, Style, Text;
		public readonly Rect Rect;

		internal DrawnControl(string a_strKind, string a_strStyle, string a_strText, Rect a_rect)
		{
			Kind = a_strKind;
			Style = a_strStyle;
			Text = a_strText;
			Rect = a_rect;
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;

		internal static Vector2 s_v2Offset;
		private static readonly Stack<Vector2> s_groups = new Stack<Vector2>();
		internal static List<DrawnControl> s_drawing = new List<DrawnControl>();
		internal static List<DrawnControl> s_drawn = new List<DrawnControl>();
		private static string s_strNextName;
		private static int s_iTextFields;
		private static int s_iFocused;			// 0: none, -1: named by FocusControl, else the text field
		private static string s_strFocusedName = string.Empty;
		private static bool s_bFocusDrawn;

		internal static void BeginPass()
		{
			s_v2Offset = new Vector2();
			s_groups.Clear();
			s_strNextName = null;
			s_iTextFields = 0;
			s_bFocusDrawn = false;
			s_drawing = new List<DrawnControl>();
		}

		internal static void EndPass()
		{
			if (Event.current.type != EventType.Repaint)
				return;
			s_drawn = s_drawing;
			// a text field that is no longer drawn loses the focus
			if (s_iFocused > 0 && !s_bFocusDrawn)
				s_iFocused = 0;
		}

		internal static void Reset()
		{
			s_drawn = new List<DrawnControl>();
			s_iFocused = 0;
		}

		private static void Record(string a_strKind, GUIStyle a_style, string a_strText, Rect a_rect)
		{
			if (Event.current.type == EventType.Repaint)
				s_drawing.Add(new DrawnControl(a_strKind, a_style?.name, a_strText, new Rect(a_rect.x + s_v2Offset.x, a_rect.y + s_v2Offset.y, a_rect.width, a_rect.height)));
		}

		private static string NextControlName()
		{
			string strName = s_strNextName ?? string.Empty;
			s_strNextName = null;
			return strName;
		}

		private static bool Takes(EventType a_type, Rect a_rect)
		{
			return Event.current.type == a_type && a_rect.Contains(Event.current.mousePosition);
		}

		public static void DrawTexture(Rect a_rect, Texture a_texture) { DrawTexture(a_rect, a_texture, ScaleMode.StretchToFill); }

		public static void DrawTexture(Rect a_rect, Texture a_texture, ScaleMode a_scaleMode)
		{
			if (a_texture != null)
				Record("DrawTexture", null, string.Empty, a_rect);
		}

		public static void Label(Rect a_rect, string a_strText) { Record("Label", "label", a_strText, a_rect); }
		public static void Label(Rect a_rect, string a_strText, GUIStyle a_style) { Record("Label", a_style, a_strText, a_rect); }

		public static void Label(Rect a_rect, Texture a_texture, GUIStyle a_style)
		{
			if (a_texture != null)
				Record("Label", a_style, string.Empty, a_rect);
		}

		public static void Box(Rect a_rect, string a_strText, GUIStyle a_style) { Record("Box", a_style, a_strText, a_rect); }

		/// <summary>
		/// Here any MouseUp inside the rect returns true, even with no press on this button first;
		/// Unity returns true only when the same button took the press.
		/// </summary>
		public static bool Button(Rect a_rect, string a_strText, GUIStyle a_style)
		{
			NextControlName();
			Record("Button", a_style, a_strText, a_rect);
			if (Takes(EventType.MouseDown, a_rect))
				Event.current.Use();
			else if (Takes(EventType.MouseUp, a_rect))
			{
				Event.current.Use();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The texture is ignored and the button records empty text, whereas Unity draws the image.
		/// </summary>
		public static bool Button(Rect a_rect, Texture a_texture, GUIStyle a_style) { return Button(a_rect, string.Empty, a_style); }
		public static bool Button(Rect a_rect, GUIContent a_content, GUIStyle a_style) { return Button(a_rect, a_content.text, a_style); }

		public static string TextField(Rect a_rect, string a_strText, GUIStyle a_style)
		{
			int iId = ++s_iTextFields;
			string strName = NextControlName();
			bool bClicked = Takes(EventType.MouseDown, a_rect);
			if (bClicked || (s_iFocused == -1 && strName == s_strFocusedName))
				s_iFocused = iId;
			if (bClicked)
				Event.current.Use();
			if (s_iFocused == iId)
			{
				s_strFocusedName = strName;
				s_bFocusDrawn = true;
				if (Event.current.type == EventType.KeyDown)
				{
					if (Event.current.keyCode == KeyCode.Backspace)
						a_strText = a_strText.Length > 0 ? a_strText.Substring(0, a_strText.Length - 1) : a_strText;
					else if (Event.current.character != '\0')
						a_strText += Event.current.character;
					Event.current.Use();
				}
			}
			Record("TextField", a_style, a_strText, a_rect);
			return a_strText;
		}

		/// <summary>
		/// Clicks are ignored and the selection comes back unchanged, unlike Unity, where clicking
		/// a cell returns that cell's index.
		/// </summary>
		public static int SelectionGrid(Rect a_rect, int a_iSelected, Texture[] a_textures, int a_iColumns, GUIStyle a_style)
		{
			NextControlName();
			Record("SelectionGrid", a_style, a_iSelected.ToString(), a_rect);
			return a_iSelected;
		}

		// a press or a drag inside maps linearly from a_fTopValue at the top edge to a_fBottomValue at the bottom edge
		public static float VerticalSlider(Rect a_rect, float a_fValue, float a_fTopValue, float a_fBottomValue, GUIStyle a_slider, GUIStyle a_thumb)
		{
			NextControlName();
			if (Takes(EventType.MouseDown, a_rect) || Takes(EventType.MouseDrag, a_rect))
			{
				a_fValue = a_fTopValue + (a_fBottomValue - a_fTopValue) * (Event.current.mousePosition.y - a_rect.y) / a_rect.height;
				Event.current.Use();
			}
			Record("VerticalSlider", a_slider, a_fValue.ToString(CultureInfo.InvariantCulture), a_rect);
			return a_fValue;
		}

		public static void BeginGroup(Rect a_rect)
		{
			s_groups.Push(s_v2Offset);
			s_v2Offset = new Vector2(s_v2Offset.x + a_rect.x, s_v2Offset.y + a_rect.y);
		}

		public static void BeginGroup(Rect a_rect, string a_strTitle, GUIStyle a_style)
		{
			Record("Group", a_style, a_strTitle, a_rect);
			BeginGroup(a_rect);
		}

		public static void EndGroup()
		{
			s_v2Offset = s_groups.Pop();
		}

		public static void SetNextControlName(string a_strName)
		{
			s_strNextName = a_strName;
		}

		public static string GetNameOfFocusedControl()
		{
			return s_iFocused == 0 ? string.Empty : s_strFocusedName;
		}

		public static void FocusControl(string a_strName)
		{
			s_iFocused = -1;
			s_strFocusedName = a_strName;
		}
	}
}
