// Stand-in for UnityEngine's values, assets and static services: vectors, colours, resources, application, random, time and input.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object, new()
		{
			return new T { name = path };
		}

		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			string sSheet = path.Split('/').Last();
			// Always returns 63 empty assets named after the last path part, whatever is at the
			// path; Unity returns only the assets found there.
			return Enumerable.Range(0, 63).Select(i => new T { name = sSheet + "_" + i }).ToArray();
		}
	}

	public enum SystemLanguage
	{
		English,
		Japanese,
		Korean
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static void LoadLevel(string name)
		{
			SceneManager.sPending = name;
		}

		public static void Quit()
		{
			Debug.Log("application quit");
			SceneManager.quitting = true;
		}
	}

	public static class Random
	{
		private static System.Random R_Random = new System.Random(0);

		public static void InitState(int seed)
		{
			R_Random = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			return min < max ? R_Random.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			// Never returns max, while Unity's float Range includes it.
			return min + (float)R_Random.NextDouble() * (max - min);
		}

		public static float value
		{
			get { return (float)R_Random.NextDouble(); }
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			// Fixed 1/60 s every frame, unlike Unity's measured frame time.
			get { return 1.0f / SceneManager.iFrameRate; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && SceneManager.eKey == key;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds
	{
		internal float fSeconds;

		public WaitForSeconds(float seconds)
		{
			fSeconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
