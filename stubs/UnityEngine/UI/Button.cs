// Stand-in for UnityEngine.UI's Button (the host fills onClick and onPointerEnter with the scene's handlers and clicks it); the real engine is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public readonly List<Action> onClick = new List<Action>();
		public readonly List<Action> onPointerEnter = new List<Action>();
		public bool Click()
		{
			if (!IsActive() || !IsInteractable()) return false;
			foreach (Action a in onClick.ToArray()) a();
			return true;
		}
		public bool PointerEnter()
		{
			if (!IsActive()) return false;
			foreach (Action a in onPointerEnter.ToArray()) a();
			return true;
		}
	}
}
