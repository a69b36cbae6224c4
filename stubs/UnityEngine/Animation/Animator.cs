// Stand-in for UnityEngine's Animator (reports the state last played and its normalized time, each state lasting 1 s; animates nothing but sends its controller's clip events); the real engine is not available here.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		[NonSerialized] int state;
		[NonSerialized] bool played;
		[NonSerialized] float since, atSince, rate = 1f, clip;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public float speed { get => rate; set { Rebase(); rate = value; } }
		float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.realtimeSinceStartup : Time.time;
		float Normalized => played ? atSince + (Now - since) * rate : 0f;
		void Rebase() { atSince = Normalized; since = Now; }
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (played && state == stateNameHash) return;
				normalizedTime = 0f;
			}
			played = true;
			state = stateNameHash;
			atSince = normalizedTime;
			since = Now;
		}
		[ModuleInitializer]
		internal static void Init() => Engine.AfterUpdate += () => { foreach (Animator a in Engine.Live<Animator>()) a.Animate(); };
		// Runs the controller's clip on by the frame's time and sends, as SendMessage does, the events it passes.
		void Animate()
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (!enabled || c?.events == null) return;
			float from = clip;
			clip += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * rate;
			foreach (var (time, method) in c.events)
				if (from <= time && time < clip || time < clip - c.loopLength) SendMessage(method);
			if (clip >= c.loopLength) clip -= c.loopLength;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(played ? state : 0, Normalized);
		public bool IsInTransition(int layerIndex) => false;
	}
}
