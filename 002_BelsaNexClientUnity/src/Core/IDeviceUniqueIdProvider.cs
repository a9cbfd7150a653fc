/*
 * Returns a device id, given the device's current id as input.
 */
namespace BelsaNex.ClientUnity.Core {
	public interface IDeviceUniqueIdProvider {
		string GetDeviceUniqueId(string currentDeviceUid);
	}
}
