// Stand-in for UnityEngine.Audio's AudioMixer (holds exposed parameters and named snapshots; mixes nothing); the real engine is not available here.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		public bool SetFloat(string name, float value) { floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
		public bool ClearFloat(string name) => floats.Remove(name);
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (!snapshots.TryGetValue(name, out AudioMixerSnapshot s)) snapshots[name] = s = new AudioMixerSnapshot { name = name };
			return s;
		}
	}
}
