/*
 * Treats an alliance invite as expired once the server seconds since its creation strictly exceed
 * the alliance invite timeout.
 */
using Darkzone.Game.Data;
using BelsaNex.ClientFramework.Time;
using Darkzone.Game.Utils;

namespace Darkzone.Game.Data
{
	public static class AllianceInviteExtensions
	{
		public static bool IsExpired(this AllianceInvite invite)
		{
			long deltaTime = TimerManager.GetServerTimeSeconds() - invite.CreatedTime;
			if (deltaTime > AllianceUtils.GetAllianceInviteTimeout())
			{
				return true;
			}

			return false;
		}
	}
}
