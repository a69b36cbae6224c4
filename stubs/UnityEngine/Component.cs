// Stand-in for UnityEngine.Component and Behaviour: component lookup, tags and messages on the owning GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
		internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public virtual bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; if (owner != null) Engine.Refresh(owner); }
		}
		public bool isActiveAndEnabled { get { return enabled && owner != null && owner.activeInHierarchy; } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
