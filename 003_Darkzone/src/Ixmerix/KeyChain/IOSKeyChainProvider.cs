using BelsaNex.ClientUnity.Core;
using UnityEngine;

namespace Ixmerix.KeyChain
{
	/// <summary>
	/// On iOS the first device id is kept and given again later, as the keychain keeps it when the
	/// system hands out a new one; other platforms keep the device's own id.
	/// </summary>
	public class IOSKeyChainProvider : IDeviceUniqueIdProvider
	{
		private const string keyChainKey = "keychain_device_uid";

		public string GetDeviceUniqueId(string currentDeviceUid)
		{
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				return currentDeviceUid;
			}

			string storedUid = PlayerPrefs.GetString(keyChainKey, null);
			if (string.IsNullOrEmpty(storedUid))
			{
				PlayerPrefs.SetString(keyChainKey, currentDeviceUid);
				PlayerPrefs.Save();
				return currentDeviceUid;
			}
			return storedUid;
		}
	}
}
