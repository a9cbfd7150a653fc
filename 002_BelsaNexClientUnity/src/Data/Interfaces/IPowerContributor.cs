/*
 * Anything that reports its current power as a long.
 */
namespace BelsaNex.ClientUnity.Data.Interfaces {
	public interface IPowerContributor {
		long GetCurrentPower();
	}
}
