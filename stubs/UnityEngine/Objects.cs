// Stands in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>
	/// Takes one required type only, unlike Unity's attribute, which also has constructors for two
	/// and three types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string _name = string.Empty;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		// Carried out at the end of the frame.
		public static void Destroy(Object obj) { if (obj) Player.destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool activeFlag = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer here, whereas Unity only allows layers 0 to 31 and reports
		/// an error otherwise.
		/// </summary>
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Player.buildingAsset;
			AddComponent(typeof(Transform));
			if (!isAsset) Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			if (value) Player.AwakeHierarchy(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Player.Added(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, so a string with slashes finds nothing unless an object
			// is literally named that way; Unity treats slashes in the string as a path through
			// the hierarchy.
			foreach (GameObject g in Player.objects)
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Player.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent)
				any |= Player.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, value, options); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Player.FindMethod(GetType(), methodName, 0).Invoke(this, null);
			Coroutine c = new Coroutine(this, routine);
			if (c.Step()) Player.coroutines.Add(c);
			return c;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
		// Runs to the next yield; false once the routine has ended or its object is gone.
		internal bool Step()
		{
			if (!owner || !owner.gameObject.activeInHierarchy) return false;
			return routine.MoveNext();
		}
		internal bool Waiting
		{
			get
			{
				WWW www = routine.Current as WWW;
				AsyncOperation op = routine.Current as AsyncOperation;
				return (www != null && !www.isDone) || (op != null && !op.isDone);
			}
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized(); } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				_localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		internal void SetParentLocal(Transform value)
		{
			_parent = value;
			value.children.Add(this);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
			return _parent == null ? local : _parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(v.x / _localScale.x, v.y / _localScale.y, v.z / _localScale.z);
		}
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
