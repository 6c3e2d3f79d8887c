// The start: it does the Unity player's part. It creates the managers that every scene finds, builds
// each scene that is loaded with its objects and the scripts' content, runs the frames, and reads the
// commands typed on standard input (click, type, drag, frames, screen, scene).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CPlayer
{
	public static readonly string[] Scenes = { "Exercice1", "Exercice2", "Exercice3", "Exercice4", "Exercice5", "Exercice6", "Conclusion" };

	/// <summary>
	/// Takes every line the player writes: scene names, screen and scene dumps, and the error
	/// messages. Main passes standard output.
	/// </summary>
	private readonly TextWriter _output;

	/// <summary>
	/// An optional first argument names the scene, with Scenes[0] as the default. An unknown name
	/// returns 1; otherwise each input line is run as one command until the end of input.
	/// </summary>
	public static int Main(string[] a_args)
	{
		string strScene = a_args.Length > 0 ? a_args[0] : Scenes[0];
		if (Array.IndexOf(Scenes, strScene) < 0)
		{
			Console.Error.WriteLine("unknown scene: " + strScene + " (" + string.Join(", ", Scenes) + ")");
			return 1;
		}
		// The player must be built before Load: the constructor subscribes BuildScene to
		// sceneLoaded, and without that the loaded scene would have none of its objects.
		CPlayer player = new CPlayer(Console.Out);
		player.Load(strScene);
		string strLine;
		while ((strLine = Console.ReadLine()) != null)
			player.Execute(strLine);
		return 0;
	}

	public CPlayer(TextWriter a_output)
	{
		_output = a_output;
		SceneManager.sceneLoaded += (a_scene, a_mode) => BuildScene(a_scene.name);
		new GameObject("_game_manager").AddComponent<CGameManager>();
		new GameObject("_GUI_manager").AddComponent<CGUIManager>();
		FillContent(new GameObject("_stickers_manager").AddComponent<CStickersManager>());
	}

	public void Load(string a_strScene)
	{
		// Outside a pass, the load and BuildScene happen at once. The frame then sends Start, runs
		// Update and a Repaint, so Drawn holds the first screen before any command is read.
		SceneManager.LoadScene(a_strScene);
		EngineLoop.Frame();
	}

	/// <summary>
	/// One object named after the scene carries that scene's script, filled with its JSON content
	/// or with blank textures. A name not listed gets only the empty object.
	/// </summary>
	private void BuildScene(string a_strScene)
	{
		_output.WriteLine("scene: " + a_strScene);
		GameObject scene = new GameObject(a_strScene);
		switch (a_strScene)
		{
			case "Exercice1":
				scene.AddComponent<AudioSource>();
				FillContent(scene.AddComponent<CGUIExercice1>());
				break;
			case "Exercice2":
				scene.AddComponent<CGUIExercice2>();
				break;
			case "Exercice3":
				SetField(scene.AddComponent<CGUIExercice3>(), "m_txt2SelectedZone", Blanks(4));
				break;
			case "Exercice4":
				scene.AddComponent<CGUIExercice4>();
				break;
			case "Exercice5":
				CGUIExercice5 exercice5 = scene.AddComponent<CGUIExercice5>();
				SetField(exercice5, "m_txt2Screenshot", Blanks(2));
				SetField(exercice5, "m_txt2ScreenshotHelper", Blanks(2));
				break;
			case "Exercice6":
				BuildBleachers();
				break;
			case "Conclusion":
				scene.AddComponent<CGUIConclusion>();
				break;
		}
	}

	// the rows of the stand, each with its spectators; the last row is always green (CBleacherRow)
	private void BuildBleachers()
	{
		for (int iRow = 1; iRow <= 5; iRow++)
		{
			GameObject row = new GameObject("Rangée " + iRow);
			// Row n stands at z = n and its seats at x = 1 to 3, so spectator 2.3 is at (3, 0, 2).
			row.transform.position = new Vector3(0, 0, iRow);
			row.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
			CBleacherRow bleacherRow = row.AddComponent<CBleacherRow>();
			bleacherRow.m_iRow = iRow;
			bleacherRow.m_bCanBeRed = iRow < 5;
			for (int iSeat = 1; iSeat <= 3; iSeat++)
			{
				GameObject dummy = new GameObject("Spectateur " + iRow + "." + iSeat);
				dummy.transform.parent = row.transform;
				dummy.transform.position = new Vector3(iSeat, 0, iRow);
				dummy.AddComponent<Renderer>();
				dummy.AddComponent<CDummy>();
			}
		}
		CGUIExercice6 exercice6 = new GameObject("_guiExercice6").AddComponent<CGUIExercice6>();
		FillContent(exercice6);
		// The names come from the JSON loaded just above, so FillContent must run first. Each name
		// gets one disabled Camera, kept in the same order in _cameras.
		string[] cameraNames = (string[])Field(exercice6, "_camerasNames").GetValue(exercice6);
		Camera[] cameras = new Camera[cameraNames.Length];
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i] = new GameObject(cameraNames[i]).AddComponent<Camera>();
			cameras[i].enabled = false;
		}
		SetField(exercice6, "_cameras", cameras);
	}

	public void Execute(string a_strCommand)
	{
		// "drag A -> B" splits into "drag" and "A -> B". Click, type and drag break to one frame
		// at the end, so their effect shows on the next screen; the other commands return without
		// a frame.
		string[] words = a_strCommand.Trim().Split(' ', 2);
		string strArgument = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "click":
				Vector2? v2Point = Point(strArgument);
				if (v2Point == null)
					return;
				Mouse(EventType.MouseDown, v2Point.Value);
				Mouse(EventType.MouseUp, v2Point.Value);
				break;
			case "type":
				// Each character is its own KeyDown pass, with keyCode left at None.
				foreach (char cCharacter in strArgument)
					EngineLoop.Send(new Event { type = EventType.KeyDown, character = cCharacter });
				break;
			case "drag":
				string[] ends = strArgument.Split(" -> ");
				Vector2? v2From = Point(ends[0]);
				// Without " -> " there is no second end, so nothing at all is sent.
				Vector2? v2To = ends.Length == 2 ? Point(ends[1]) : null;
				if (v2From == null || v2To == null)
					return;
				Mouse(EventType.MouseDown, v2From.Value);
				Vector2 v2Delta = v2To.Value - v2From.Value;
				// One MouseDrag is sent per 10 units along the longer axis, rounded up. From (0,
				// 0) to (25, 5) this gives 3 steps, at about (8.3, 1.7), (16.7, 3.3) and (25, 5).
				// Equal ends give 0 steps, so only the press and the release are sent.
				int iSteps = (int)Math.Ceiling(Math.Max(Math.Abs(v2Delta.x), Math.Abs(v2Delta.y)) / 10);
				for (int i = 1; i <= iSteps; i++)
					Mouse(EventType.MouseDrag, new Vector2(v2From.Value.x + v2Delta.x * i / iSteps, v2From.Value.y + v2Delta.y * i / iSteps));
				Mouse(EventType.MouseUp, v2To.Value);
				break;
			case "frames":
				// Text that does not parse leaves iFrames at 0, so no frame runs.
				int.TryParse(strArgument, out int iFrames);
				for (int i = 0; i < iFrames; i++)
					EngineLoop.Frame();
				return;
			case "screen":
				foreach (DrawnControl control in EngineLoop.Drawn)
					_output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} \"{2}\" ({3:0.#}, {4:0.#}, {5:0.#}, {6:0.#})", control.Kind, control.Style, control.Text.Replace("\n", "\\n"), control.Rect.x, control.Rect.y, control.Rect.width, control.Rect.height));
				return;
			case "scene":
				foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType<Renderer>())
				{
					Vector3 v3Position = renderer.transform.position;
					// A colour never set with SetColor prints as RGBA(0.000, 0.000, 0.000, 0.000),
					// since the stub's GetColor returns the default Color.
					_output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1}, {2:0.###}, {3}) {4}", renderer.gameObject.name, v3Position.x, v3Position.y, v3Position.z, renderer.material.GetColor("_Color")));
				}
				return;
			case "":
				return;
			default:
				_output.WriteLine("unknown command: " + words[0] + " (click, type, drag, frames, screen, scene)");
				return;
		}
		EngineLoop.Frame();
	}

	// "X Y", or the centre of the control drawn last whose text (without its rich text tags) or style name is a_strTarget
	private Vector2? Point(string a_strTarget)
	{
		// Two tokens that both parse as invariant floats, as "120 45.5", are taken as a point.
		a_strTarget = a_strTarget.Trim();
		string[] coordinates = a_strTarget.Split(' ');
		if (coordinates.Length == 2 && float.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float fX)
			&& float.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float fY))
			return new Vector2(fX, fY);
		for (int i = EngineLoop.Drawn.Count - 1; i >= 0; i--)
		{
			DrawnControl control = EngineLoop.Drawn[i];
			// Tags are stripped and the text is trimmed, so a label "<b>OK</b> " matches "OK". The
			// rect already includes the group offset, so its centre is in screen coordinates.
			if (Regex.Replace(control.Text, "<[^>]*>", string.Empty).Trim() == a_strTarget || control.Style == a_strTarget)
				return control.Rect.center;
		}
		_output.WriteLine("no control: " + a_strTarget);
		return null;
	}

	private static void Mouse(EventType a_type, Vector2 a_v2Position)
	{
		EngineLoop.Send(new Event { type = a_type, mousePosition = a_v2Position });
	}

	// the content that the engine would give from the scene
	private static void FillContent(MonoBehaviour a_script)
	{
		// Reads Content/<runtime type name>.json under the program's folder; File.ReadAllText
		// throws when that file is absent.
		JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Content", a_script.GetType().Name + ".json")), a_script);
	}

	private static Texture2D[] Blanks(int a_iCount)
	{
		Texture2D[] textures = new Texture2D[a_iCount];
		for (int i = 0; i < a_iCount; i++)
			textures[i] = new Texture2D(1, 1);
		return textures;
	}

	private static FieldInfo Field(object a_script, string a_strField)
	{
		// Finds instance fields of the runtime type, public or not; GetField gives null for a name
		// that is not found.
		return a_script.GetType().GetField(a_strField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
	}

	// a reference that the engine would set from the scene
	private static void SetField(object a_script, string a_strField, object a_value)
	{
		Field(a_script, a_strField).SetValue(a_script, a_value);
	}
}
