using System;

/// <summary>
/// Game-wide events that any script can fire or listen to.
/// </summary>
public static class GameEventDispatcher {
	public class GameEvent {
		public event Action<string> Event;

		public void FireEvent(string arg) {
			if (Event != null) {
				Event(arg);
			}
		}
	}

	// Fired with the rocket's ID when a player shoots a rocket down.
	public static readonly GameEvent ROCKET_DESTROYED = new GameEvent();
}
