// Stand-in for the Unity engine (UnityEngine): Application, Input, Time, Screen, Handheld, Resources
// and Debug. With no browser, window or screen here, OpenURL, Quit, PlayFullScreenMovie and DrawLine
// say in the log what they were asked.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isPlaying = true;
		public static event Action<string> logMessageReceived;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "unity-persistent");

		public static void LoadLevel (int index) => LoadLevelAsync(index);

		public static void LoadLevel (string name) => LoadLevelAsync(name);

		public static AsyncOperation LoadLevelAsync (int index) => Player.RequestLoad(index, Player.SceneNames[index]);

		public static AsyncOperation LoadLevelAsync (string levelName)
		{
			int index = Array.IndexOf(Player.SceneNames, levelName);
			if (index < 0 && !AssetBundle.HasScene(levelName))
			{
				Debug.Log("Level '" + levelName + "' is neither a scene of the build nor in a loaded asset bundle");
				return null;
			}
			return Player.RequestLoad(index, levelName);
		}

		public static void Quit () => Debug.Log("Application.Quit");

		public static void OpenURL (string url) => Debug.Log("Application.OpenURL " + url);

		internal static void Log (string message) => logMessageReceived?.Invoke(message);
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0f;
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets () => new AsyncOperation { isDone = true };
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Console.WriteLine(line);
			Application.Log(line);
		}

		public static void DrawLine (Vector3 start, Vector3 end, Color color) => Log("Debug.DrawLine " + start + " " + end + " " + color);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int width = 720;
		public static int height = 1280;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path + " " + controlMode);
			return true;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	// Host side: SetTouches, PressKey and SetMouse stand for the user's hand.
	public static class Input
	{
		static Touch[] current = new Touch[0];
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool held;
		static Vector3 mouse;
		static float axisX, axisY;

		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Vector3 mousePosition => mouse;

		public static Touch GetTouch (int index) => current[index];

		public static bool GetKeyDown (KeyCode key) => down.Contains(key);

		public static bool GetMouseButton (int button) => button == 0 && held;

		public static float GetAxis (string axisName) => axisName == "Mouse X" ? axisX : axisName == "Mouse Y" ? axisY : 0;

		public static void SetTouches (params Touch[] touches) => current = touches;

		public static void PressKey (KeyCode key) => pressed.Add(key);

		public static void SetMouse (bool held, Vector3 position, float axisX, float axisY)
		{
			Input.held = held;
			mouse = position;
			Input.axisX = axisX;
			Input.axisY = axisY;
		}

		internal static void NextFrame ()
		{
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void Reset ()
		{
			current = new Touch[0];
			pressed.Clear();
			down.Clear();
			SetMouse(false, new Vector3(), 0, 0);
		}
	}
}
