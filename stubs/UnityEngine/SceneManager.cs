// Stand-in for Unity's scene loading and player loop: scenes built by the host, frames on a game clock, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		private class Routine
		{
			public MonoBehaviour MB;
			public string sName;
			public IEnumerator IT;
			public bool bDone;
			public int iFrame;
			public double dResume;
		}

		internal const int iFrameRate = 60;
		internal static List<GameObject> lObjects = new List<GameObject>();
		internal static string sPending;
		internal static KeyCode eKey;
		private static KeyCode eKeyNext;
		private static int iFrame;
		private static bool bLoading;
		private static List<Routine> lRoutines = new List<Routine>();
		private static Dictionary<(Type, string), MethodInfo> dMethods = new Dictionary<(Type, string), MethodInfo>();

		public static Action<string> builder;
		public static bool quitting;

		public static string sceneName { get; private set; }

		public static IEnumerable<GameObject> objects
		{
			get { return lObjects.Where(GO => GO.bLive).ToList(); }
		}

		public static void Reset()
		{
			lObjects.ForEach(GO => Destroy(GO));
			lObjects.Clear();
			lRoutines.Clear();
			sPending = null;
			eKey = eKeyNext = KeyCode.None;
			iFrame = 0;
			quitting = false;
			sceneName = null;
		}

		public static GameObject Prefab(GameObject GO)
		{
			GO.bPrefab = true;
			return GO;
		}

		public static void PressKey(KeyCode key)
		{
			eKeyNext = key;
		}

		/// <summary>
		/// Loads at once: objects whose root is not kept are destroyed and builder rebuilds the
		/// scene before this returns, whereas Unity finishes LoadScene in the next frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			lObjects.RemoveAll(GO => !GO.root.bKeep && Destroy(GO));
			lRoutines.RemoveAll(R => R.MB.bDestroyed);
			SceneManager.sceneName = sceneName;
			Debug.Log("scene " + sceneName);

			bLoading = true;
			builder(sceneName);
			bLoading = false;

			foreach(GameObject GO in lObjects.ToArray())
				Activate(GO);
		}

		/// <summary>
		/// A frame sends Start and Update only, and deactivating or destroying sends no OnDisable
		/// or OnDestroy, unlike Unity, which also runs FixedUpdate and LateUpdate.
		/// </summary>
		public static bool Step()
		{
			iFrame++;
			eKey = eKeyNext;
			eKeyNext = KeyCode.None;

			foreach(MonoBehaviour MB in Behaviours())
			{
				if(MB.bEnabled && !MB.bStarted)
				{
					MB.bStarted = true;
					Call(MB, "Start");
				}
			}

			foreach(MonoBehaviour MB in Behaviours())
			{
				if(MB.bEnabled && MB.bStarted)
					Call(MB, "Update");
			}

			foreach(Routine R in lRoutines.ToArray())
			{
				if(!R.bDone && R.iFrame < iFrame && Now() + 0.0001 >= R.dResume)
					Advance(R);
			}
			lRoutines.RemoveAll(R => R.bDone);

			foreach(GameObject GO in lObjects.ToArray())
			{
				if(GO.bLive)
					GO.lComponents.ToList().ForEach(C => C.Tick());
			}

			eKey = KeyCode.None;

			if(sPending == null)
				return false;

			string sScene = sPending;
			sPending = null;
			LoadScene(sScene);
			return true;
		}

		internal static double Now()
		{
			return (double)iFrame / iFrameRate;
		}

		internal static void Activate(GameObject GO)
		{
			if(bLoading || !GO.bLive)
				return;

			foreach(Component C in GO.lComponents.ToArray())
			{
				if(!C.bEnabled && GO.bLive)
				{
					C.bEnabled = true;
					C.Enable();
				}
			}

			foreach(Transform tChild in GO.transform.lChildren.ToArray())
				Activate(tChild.gameObject);
		}

		internal static void Deactivate(GameObject GO)
		{
			if(!GO.bLive)
				return;

			foreach(Component C in GO.lComponents)
			{
				C.bEnabled = false;
				lRoutines.ForEach(R => R.bDone |= ReferenceEquals(R.MB, C));
			}

			foreach(Transform tChild in GO.transform.lChildren)
				Deactivate(tChild.gameObject);
		}

		internal static void Send(GameObject GO, string sMethod)
		{
			foreach(MonoBehaviour MB in GO.GetComponents<MonoBehaviour>())
			{
				MethodInfo MI = Method(MB.GetType(), sMethod);

				if(MI == null)
					continue;
				if(MI.ReturnType == typeof(IEnumerator))
					StartRoutine(MB, sMethod, null);
				else
					Call(MB, sMethod);
			}
		}

		internal static void StartRoutine(MonoBehaviour MB, string sMethod, object oValue)
		{
			if(!MB.gameObject.activeInHierarchy)
				return;

			IEnumerator IT = Call(MB, sMethod, oValue) as IEnumerator;

			if(IT == null)
				return;

			Routine R = new Routine { MB = MB, sName = sMethod, IT = IT };
			lRoutines.Add(R);
			Advance(R);
		}

		internal static void StopRoutines(MonoBehaviour MB, string sMethod)
		{
			lRoutines.ForEach(R => R.bDone |= ReferenceEquals(R.MB, MB) && R.sName == sMethod);
		}

		internal static void Safe(Action call, string sWhere)
		{
			try
			{
				call();
			}
			catch(Exception e)
			{
				Debug.Log("exception in " + sWhere + ": " + (e.InnerException ?? e));
			}
		}

		private static void Advance(Routine R)
		{
			bool bMore = false;
			Safe(() => bMore = R.IT.MoveNext(), R.MB.GetType().Name + "." + R.sName);

			// Only WaitForSeconds delays, on the 60-per-second frame clock; any other yielded
			// value, a nested IEnumerator included, resumes next frame, whereas Unity waits for a
			// nested coroutine to finish.
			WaitForSeconds WFS = bMore ? R.IT.Current as WaitForSeconds : null;
			R.bDone |= !bMore;
			R.iFrame = iFrame;
			R.dResume = WFS == null ? 0.0 : Now() + WFS.fSeconds;
		}

		internal static object Call(MonoBehaviour MB, string sMethod, object oValue = null)
		{
			MethodInfo MI = Method(MB.GetType(), sMethod);
			object oResult = null;

			if(MI != null)
				Safe(() => oResult = MI.Invoke(MB, MI.GetParameters().Length == 0 ? null : new[] { oValue }), MB.GetType().Name + "." + sMethod);
			return oResult;
		}

		private static MethodInfo Method(Type tType, string sMethod)
		{
			MethodInfo MI;

			if(!dMethods.TryGetValue((tType, sMethod), out MI))
				dMethods[(tType, sMethod)] = MI = tType.GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return MI;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return lObjects.Where(GO => GO.bLive).SelectMany(GO => GO.GetComponents<MonoBehaviour>()).ToList();
		}

		private static bool Destroy(GameObject GO)
		{
			GO.bDestroyed = true;

			foreach(Component C in GO.lComponents)
			{
				C.bDestroyed = true;
				C.bEnabled = false;
			}
			return true;
		}
	}
}
