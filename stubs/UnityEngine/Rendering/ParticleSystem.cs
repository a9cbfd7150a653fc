// Part of the stand-in for the Unity engine: particle systems. No particles are made: a system keeps
// its play state.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => Play(true);
		public void Play(bool withChildren) => Each(withChildren, p => p.isPlaying = true);
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => Each(withChildren, p => p.isPlaying = false);
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { }

		void Each(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (!withChildren)
				action(this);
			else
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
					action(p);
		}
	}
}
