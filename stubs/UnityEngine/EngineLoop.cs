// Stand-in for the Unity engine: the player loop, as a small API of the stand-in's own for the start
// and the tests, and the scene manager. A frame advances Time.time, runs Update, then a Repaint pass;
// an input event is one OnGUI pass. A scene load takes effect after the current pass.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static bool s_bInPass;
		private static Vector2 s_v2Mouse;

		// what the last Repaint pass drew
		public static IReadOnlyList<DrawnControl> Drawn { get { return GUI.s_drawn; } }

		public static void Frame()
		{
			Pass(() =>
			{
				Time.time += 1 / 60f;
				foreach (MonoBehaviour behaviour in Behaviours())
					behaviour.Call("Update");
			});
			Send(new Event { type = EventType.Repaint, mousePosition = s_v2Mouse });
		}

		// a key event happens where the mouse last was
		public static void Send(Event a_event)
		{
			if (a_event.type == EventType.KeyDown)
				a_event.mousePosition = s_v2Mouse;
			s_v2Mouse = a_event.mousePosition;
			Pass(() =>
			{
				Event.current = a_event;
				GUI.BeginPass();
				foreach (MonoBehaviour behaviour in Behaviours())
					behaviour.Call("OnGUI");
				GUI.EndPass();
			});
		}

		// the live objects, the scene handlers and the GUI state go
		public static void Reset()
		{
			GameObject.s_live.Clear();
			SceneManager.Reset();
			GUI.Reset();
			Time.time = 0;
		}

		private static void Pass(Action a_pass)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (!behaviour._bStarted)
				{
					behaviour._bStarted = true;
					behaviour.Call("Start");
				}
			}
			s_bInPass = true;
			a_pass();
			s_bInPass = false;
			SceneManager.LoadPending();
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
				if (behaviour.enabled)
					behaviours.Add(behaviour);
			return behaviours;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single
	}

	public static class SceneManager
	{
		private static string s_strPending;

		// raised once the objects of the previous scene are gone, so that the host builds the new one
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string a_strName)
		{
			s_strPending = a_strName;
			if (!EngineLoop.s_bInPass)
				LoadPending();
		}

		internal static void LoadPending()
		{
			string strName = s_strPending;
			if (strName == null)
				return;
			s_strPending = null;
			GameObject.s_live.RemoveAll(a_gameObject => !a_gameObject._bKeepOnLoad);
			sceneLoaded?.Invoke(new Scene { name = strName }, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			s_strPending = null;
			sceneLoaded = null;
		}
	}
}
