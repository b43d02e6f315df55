// Stand-in for Unity's UI: UnityEngine.UI's Button, Slider, Image and Text, their UnityEvents, and the EventSystem that presses them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private List<Action> lCalls = new List<Action>();

		public void AddListener(Action call)
		{
			lCalls.Add(call);
		}

		public void Invoke()
		{
			foreach(Action call in lCalls.ToArray())
				call();
		}
	}

	public class UnityEvent<T0>
	{
		private List<Action<T0>> lCalls = new List<Action<T0>>();

		public void AddListener(Action<T0> call)
		{
			lCalls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach(Action<T0> call in lCalls.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}

	public class Text : Component
	{
		public string text = "";
	}

	public class Slider : Component
	{
		private float fValue;
		private float fMaxValue = 1.0f;

		public UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float maxValue
		{
			get { return fMaxValue; }
			set { fMaxValue = value; this.value = fValue; }
		}

		public float value
		{
			get { return fValue; }
			set
			{
				// Clamps between 0 and maxValue as no minValue exists here; Unity clamps from its
				// settable minValue.
				float fNew = Math.Clamp(value, 0.0f, fMaxValue);

				if(fNew == fValue)
					return;
				fValue = fNew;
				onValueChanged.Invoke(fNew);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public static class EventSystem
	{
		public static bool Click(string sPath)
		{
			Button B = Find<Button>(sPath);

			if(B == null)
				return false;
			// Invokes listeners directly with no interactable check, which Unity's Button makes
			// before firing onClick.
			SceneManager.Safe(B.onClick.Invoke, "click " + sPath);
			return true;
		}

		public static bool Slide(string sPath, float fValue)
		{
			Slider S = Find<Slider>(sPath);

			if(S == null)
				return false;
			SceneManager.Safe(() => S.value = fValue, "slide " + sPath);
			return true;
		}

		private static T Find<T>(string sPath) where T : Component
		{
			GameObject GO = GameObject.Find(sPath);
			return GO == null ? null : GO.GetComponent<T>();
		}
	}
}
