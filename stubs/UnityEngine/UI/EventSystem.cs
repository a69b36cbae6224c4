// Stand-in for UnityEngine.EventSystems' EventSystem (holds the UI selection; the current one is the last enabled); the real engine is not available here.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static EventSystem last;
		public static EventSystem current
		{
			get
			{
				if (!(last && last.isActiveAndEnabled))
				{
					last = null;
					foreach (EventSystem e in Engine.Live<EventSystem>()) if (e.enabled) last = e;
				}
				return last;
			}
			set => last = value;
		}
		public GameObject firstSelectedGameObject { get; set; }
		[field: NonSerialized] public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
		void OnEnable() => last = this;
		void Start() { if (!currentSelectedGameObject) currentSelectedGameObject = firstSelectedGameObject; }
		[ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => last = null;
	}
}
