// Stand-in for Steamworks.NET's callbacks: Callback<T> registrations, the queued results SteamAPI.RunCallbacks delivers, and the result structs. The real package is not available here.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		Callback() { }

		public static Callback<T> Create(DispatchDelegate func)
		{
			// The handler stays registered whatever becomes of the returned object, whereas
			// Steamworks.NET's Callback can be disposed or unregistered to stop its calls.
			CallbackDispatcher.Register(typeof(T), result => func((T)result));
			return new Callback<T>();
		}
	}

	internal static class CallbackDispatcher
	{
		static readonly List<(Type type, Action<object> handler)> handlers = new List<(Type, Action<object>)>();
		static readonly Queue<object> pending = new Queue<object>();

		internal static void Register(Type type, Action<object> handler) { handlers.Add((type, handler)); }
		internal static void Post(object result) { pending.Enqueue(result); }

		internal static void RunPending()
		{
			int count = pending.Count;
			for (int i = 0; i < count; i++)
			{
				object result = pending.Dequeue();
				foreach (var (type, handler) in handlers.ToArray())
					if (type == result.GetType()) handler(result);
			}
		}

		internal static void Clear()
		{
			handlers.Clear();
			pending.Clear();
		}
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 8
	}
}
