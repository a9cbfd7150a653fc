/*
 * Reports an alliance invite as expired once more seconds than the configured invite timeout have
 * passed since it was created, by server time.
 */
using BelsaNex.ClientFramework.Time;
using MeltaTro.Utils;
// ReSharper disable ArrangeNamespaceBody
// ReSharper disable RedundantNameQualifier

namespace MeltaTro.Data {
	public static class AllianceInviteExtensions {
		public static bool IsExpired(this AllianceInvite invite) {
			long offset = TimerManager.GetServerTimeSeconds() - invite.CreatedTime;
			if (offset > AllianceUtils.GetAllianceInviteTimeout()) {
				return true;
			}
			return false;
		}
	}
}
