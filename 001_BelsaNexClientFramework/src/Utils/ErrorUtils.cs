using System;
using BelsaNex.ClientFramework.Net.Common;

namespace BelsaNex.ClientFramework.Utils
{
	/// <summary>
	/// Sorts the server's error codes: a desync error ends the session and needs a reload, a retry
	/// error may be resent as it is, a client-safe error is the game's own answer to a valid request
	/// and is handled like a reply, not retried.
	/// </summary>
	public static class ErrorUtils
	{
		/// <summary>
		/// A code that the enum does not hold gives Error.Unknown.
		/// </summary>
		public static Error GetError(this int code)
		{
			if (Enum.IsDefined(typeof(Error), code))
				return (Error)code;
			return Error.Unknown;
		}

		public static bool IsDesyncError(this Error error)
		{
			switch (error)
			{
				case Error.FatalSyncError:
				case Error.InvalidRequest:
				case Error.SecurityLimit:
				case Error.ReLoginRequired:
				case Error.HwidKeyNotActive:
				case Error.CallHistoryLost:
				case Error.PlayerMaintenance:
				case Error.Suspended:
				case Error.Maintenance:
				case Error.ShutdownInProgress:
				case Error.ClientVersionMismatch:
				case Error.PhpFatalError:
					return true;
				default:
					return false;
			}
		}

		public static bool IsRetryError(this Error error)
		{
			switch (error)
			{
				case Error.RetryRequest:
				case Error.WaitingOnCron:
				case Error.NetworkError:
				case Error.InternalServerError:
				case Error.DatabaseError:
				case Error.PlayerStuckOnline:
					return true;
				default:
					return false;
			}
		}

		public static bool IsClientSafeError(this Error error)
		{
			if (IsMarchError(error))
				return true;
			switch (error)
			{
				case Error.Sync:
				case Error.InvalidReceipt:
				case Error.PlayerChatMuted:
				case Error.PlayerError:
					return true;
				case Error.WaitingOnCron:
				case Error.CallHistoryLost:
					return false;
				default:
					return error >= Error.AllianceTagTaken && error <= Error.LookupNotFound;
			}
		}

		/// <summary>
		/// The codes of march, rally and target commands (the 10100 range).
		/// </summary>
		public static bool IsMarchError(this Error error)
		{
			return error >= Error.MarchComposition && error <= Error.UnitsAlreadySent;
		}

		/// <summary>
		/// Account states that only the game's support can resolve.
		/// </summary>
		public static bool IsSupportError(this Error error)
		{
			switch (error)
			{
				case Error.SecurityLimit:
				case Error.HwidKeyNotActive:
				case Error.PlayerError:
				case Error.Suspended:
					return true;
				default:
					return false;
			}
		}
	}
}
