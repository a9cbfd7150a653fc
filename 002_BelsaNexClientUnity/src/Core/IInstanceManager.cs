namespace BelsaNex.ClientUnity.Core
{
	/// <summary>
	/// Owns the game's data caches built from the molds.
	/// </summary>
	public interface IInstanceManager
	{
		void Init();

		void Clear();
	}
}
