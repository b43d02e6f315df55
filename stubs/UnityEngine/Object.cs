// Stand-in for UnityEngine's objects: Object, GameObject, Component, MonoBehaviour and Transform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		private string sName = "";
		internal bool bDestroyed;

		public virtual string name
		{
			get { return sName; }
			set { sName = value; }
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject GO_Original = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> dCopies = new Dictionary<Object, Object>();
			GameObject GO_Copy = GO_Original.Copy(null, dCopies);

			foreach(KeyValuePair<Object, Object> kv in dCopies)
			{
				if(kv.Key is Component && !(kv.Key is Transform))
					((Component)kv.Value).CopyFields((Component)kv.Key, dCopies);
			}

			GO_Copy.name = GO_Original.name + "(Clone)";
			GO_Copy.transform.position = position;
			GO_Copy.transform.rotation = rotation;
			SceneManager.Activate(GO_Copy);
			return (T)dCopies[original];
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject GO_Target = target as GameObject ?? (target as Component).gameObject;
			GO_Target.bKeep = true;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool bNullA = ReferenceEquals(a, null) || a.bDestroyed;
			bool bNullB = ReferenceEquals(b, null) || b.bDestroyed;

			if(bNullA || bNullB)
				return bNullA && bNullB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> lComponents = new List<Component>();
		internal bool bActive = true;
		internal bool bPrefab;
		internal bool bKeep;
		private Transform tTransform;

		public GameObject(string name)
		{
			this.name = name;
			tTransform = new Transform();
			tTransform.GO = this;
			lComponents.Add(tTransform);
			SceneManager.lObjects.Add(this);
		}

		public Transform transform { get { return tTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return bActive; } }

		public bool activeInHierarchy
		{
			get { return bActive && (ReferenceEquals(tTransform.tParent, null) || tTransform.tParent.GO.activeInHierarchy); }
		}

		internal GameObject root
		{
			get { return ReferenceEquals(tTransform.tParent, null) ? this : tTransform.tParent.GO.root; }
		}

		internal bool bLive
		{
			get { return !bDestroyed && !root.bPrefab && activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			if(bActive == value)
				return;

			if(value)
			{
				bActive = true;
				SceneManager.Activate(this);
			}
			else
			{
				SceneManager.Deactivate(this);
				bActive = false;
			}
		}

		public static GameObject Find(string name)
		{
			string[] sPath = name.Split('/');

			foreach(GameObject GO in SceneManager.lObjects)
			{
				if(GO.bLive && GO.Matches(sPath, sPath.Length - 1))
					return GO;
			}
			return null;
		}

		private bool Matches(string[] sPath, int iIndex)
		{
			if(name != sPath[iIndex])
				return false;
			if(iIndex == 0)
				return true;
			return !ReferenceEquals(tTransform.tParent, null) && tTransform.tParent.GO.Matches(sPath, iIndex - 1);
		}

		public T GetComponent<T>()
		{
			return lComponents.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return lComponents.OfType<T>().ToArray();
		}

		/// <summary>
		/// Also searches inactive children, unlike Unity's default, which returns only components
		/// on active objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T C = GetComponent<T>();

			foreach(Transform tChild in tTransform.lChildren)
			{
				if(C != null)
					break;
				C = tChild.GO.GetComponentInChildren<T>();
			}
			return C;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component C = (Component)Activator.CreateInstance(componentType);
			C.GO = this;
			lComponents.Add(C);
			SceneManager.Activate(this);
			return C;
		}

		internal GameObject Copy(Transform tParent, Dictionary<Object, Object> dCopies)
		{
			GameObject GO_Copy = new GameObject(name);
			GO_Copy.bActive = bActive;
			GO_Copy.tTransform.parent = tParent;
			GO_Copy.tTransform.localPosition = tTransform.localPosition;
			GO_Copy.tTransform.localRotation = tTransform.localRotation;
			GO_Copy.tTransform.localScale = tTransform.localScale;
			dCopies[this] = GO_Copy;
			dCopies[tTransform] = GO_Copy.tTransform;

			foreach(Component C in lComponents.Where(C => !(C is Transform)))
			{
				Component C_Copy = (Component)Activator.CreateInstance(C.GetType());
				C_Copy.GO = GO_Copy;
				GO_Copy.lComponents.Add(C_Copy);
				dCopies[C] = C_Copy;
			}

			foreach(Transform tChild in tTransform.lChildren)
				tChild.GO.Copy(GO_Copy.tTransform, dCopies);
			return GO_Copy;
		}
	}

	public class Component : Object
	{
		internal GameObject GO;

		public GameObject gameObject { get { return GO; } }
		public Transform transform { get { return GO.transform; } }

		public override string name
		{
			get { return GO.name; }
			set { GO.name = value; }
		}

		public T GetComponent<T>()
		{
			return GO.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return GO.GetComponents<T>();
		}

		internal bool bEnabled;

		internal virtual void Enable()
		{
		}

		internal virtual void Tick()
		{
		}

		internal void CopyFields(Component C_Original, Dictionary<Object, Object> dCopies)
		{
			for(Type tType = GetType(); tType != typeof(Component) && tType != typeof(MonoBehaviour); tType = tType.BaseType)
			{
				foreach(FieldInfo fi in tType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Copies every instance field, private and unserialized ones included,
					// swapping references to copied objects for their copies; Unity's Instantiate
					// carries over only serialized fields.
					object oValue = fi.GetValue(C_Original);
					Object oCopy;

					if(oValue is Object && dCopies.TryGetValue((Object)oValue, out oCopy))
						oValue = oCopy;
					fi.SetValue(this, oValue);
				}
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool bAwoken;
		internal bool bStarted;

		internal override void Enable()
		{
			if(!bAwoken)
			{
				bAwoken = true;
				SceneManager.Call(this, "Awake");
			}
			if(bEnabled)
				SceneManager.Call(this, "OnEnable");
		}

		public void StartCoroutine(string methodName)
		{
			SceneManager.StartRoutine(this, methodName, null);
		}

		public void StartCoroutine(string methodName, object value)
		{
			SceneManager.StartRoutine(this, methodName, value);
		}

		public void StopCoroutine(string methodName)
		{
			SceneManager.StopRoutines(this, methodName);
		}
	}

	public class Transform : Component
	{
		internal Transform tParent;
		internal List<Transform> lChildren = new List<Transform>();
		private Vector3 V_LocalEuler;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1.0f, 1.0f, 1.0f);

		public Transform parent
		{
			get { return tParent; }
			set
			{
				if(!ReferenceEquals(tParent, null))
					tParent.lChildren.Remove(this);
				tParent = value;
				if(!ReferenceEquals(value, null))
					value.lChildren.Add(this);
			}
		}

		public Vector3 position
		{
			// Adds the parent's position only, ignoring parent rotation and scale, which Unity
			// applies; eulerAngles below likewise just adds the parent's angles.
			get { return ReferenceEquals(tParent, null) ? localPosition : tParent.position + localPosition; }
			set { localPosition = ReferenceEquals(tParent, null) ? value : value - tParent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return ReferenceEquals(tParent, null) ? V_LocalEuler : tParent.eulerAngles + V_LocalEuler; }
			set { V_LocalEuler = ReferenceEquals(tParent, null) ? value : value - tParent.eulerAngles; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(V_LocalEuler); }
			set { V_LocalEuler = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Rotate(Vector3 eulers)
		{
			// Adds angles component-wise instead of composing rotations as Unity does.
			V_LocalEuler = V_LocalEuler + eulers;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public Transform Find(string n)
		{
			// Matches only a direct child's exact name; Unity's Transform.Find also accepts a
			// slash-separated path.
			return lChildren.FirstOrDefault(t => t.name == n);
		}
	}
}
