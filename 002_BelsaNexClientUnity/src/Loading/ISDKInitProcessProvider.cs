/*
 * Supplies the list of SDK init processes to run.
 */
using System.Collections.Generic;

namespace BelsaNex.ClientUnity.Loading {
	public interface ISDKInitProcessProvider {
		List<ISDKInitProcess> GetSDKInitProcesses();
	}
}
