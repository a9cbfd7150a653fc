// Part of the stand-in for the Unity engine: audio. No sound is played: a source keeps its clip,
// volume and play state, and plays for its clip's length (a blank clip has none).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		double m_StartedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		public bool isPlaying => m_Playing && clip != null && (loop || time < clip.length);
		public float time
		{
			get { return m_Playing ? (float)(Engine.s_Time - m_StartedAt) : 0f; }
			set { m_StartedAt = Engine.s_Time - value; }
		}

		public void Play()
		{
			m_Playing = true;
			m_StartedAt = Engine.s_Time;
		}
		public void Stop() => m_Playing = false;
		public void Pause() => m_Playing = false;
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly System.Collections.Generic.Dictionary<string, float> m_Parameters = new System.Collections.Generic.Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			m_Parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => m_Parameters.TryGetValue(name, out value);
	}
}
