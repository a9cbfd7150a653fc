// Stand-in for Steamworks.NET (namespace Steamworks) and its SteamManager: the Steam client counts as
// running and logged on only while the setting SDK_LOCAL_USER names a local user, whose id must be a
// 64-bit number (the Steam id). Session tickets carry that id; results arrive through Callback<T> on
// the next frame, as Steam's callbacks do. No user has an avatar. Nothing reaches the network.
using System;
using System.Collections.Generic;
using System.Text;
using Sdk;

public static class SteamManager
{
	public static bool Initialized { get { return Steamworks.SteamAPI.LocalSteamId() != 0; } }
}

namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultNotLoggedOn = 21
	}

	public struct CSteamID : IEquatable<CSteamID>
	{
		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID)
		{
			m_SteamID = ulSteamID;
		}

		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public override bool Equals(object other) { return other is CSteamID && Equals((CSteamID)other); }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public override string ToString() { return m_SteamID.ToString(); }
		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
	}

	public struct HAuthTicket
	{
		internal static readonly HAuthTicket Invalid = new HAuthTicket(0);
		public uint m_HAuthTicket;

		public HAuthTicket(uint value)
		{
			m_HAuthTicket = value;
		}

		public override string ToString() { return m_HAuthTicket.ToString(); }
	}

	public struct GetAuthSessionTicketResponse_t
	{
		public HAuthTicket m_hAuthTicket;
		public EResult m_eResult;
	}

	public struct AvatarImageLoaded_t
	{
		public CSteamID m_steamID;
		public int m_iImage;
		public int m_iWide;
		public int m_iTall;
	}

	/// <summary>A registered handler of one kind of Steam callback.</summary>
	public sealed class Callback<T> where T : struct
	{
		public delegate void DispatchDelegate(T param);

		private static readonly List<Callback<T>> registered = new List<Callback<T>>();
		private readonly DispatchDelegate func;

		private Callback(DispatchDelegate func)
		{
			this.func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			var callback = new Callback<T>(func);
			registered.Add(callback);
			return callback;
		}

		public void Unregister()
		{
			registered.Remove(this);
		}

		/// <summary>Calls every handler registered when the callback runs, on the next frame.</summary>
		internal static void Post(T param)
		{
			Frames.Post(() =>
			{
				foreach (Callback<T> callback in registered.ToArray())
				{
					callback.func(param);
				}
			});
		}
	}

	public static class SteamAPI
	{
		internal static ulong LocalSteamId()
		{
			LocalUser user = LocalUser.Current;
			ulong id;
			return user != null && ulong.TryParse(user.Id, out id) ? id : 0;
		}
	}

	public static class SteamUser
	{
		private static uint lastTicket;

		public static bool BLoggedOn()
		{
			return SteamAPI.LocalSteamId() != 0;
		}

		/// <summary>The ticket holds the local Steam id as text; its answer follows as GetAuthSessionTicketResponse_t.</summary>
		public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
		{
			ulong steamId = SteamAPI.LocalSteamId();
			byte[] bytes = Encoding.ASCII.GetBytes(steamId.ToString());
			if (steamId == 0 || bytes.Length > cbMaxTicket || pTicket == null || pTicket.Length < bytes.Length)
			{
				pcbTicket = 0;
				Callback<GetAuthSessionTicketResponse_t>.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = HAuthTicket.Invalid, m_eResult = steamId == 0 ? EResult.k_EResultNotLoggedOn : EResult.k_EResultFail });
				return HAuthTicket.Invalid;
			}
			Array.Copy(bytes, pTicket, bytes.Length);
			pcbTicket = (uint)bytes.Length;
			var ticket = new HAuthTicket(++lastTicket);
			Callback<GetAuthSessionTicketResponse_t>.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = ticket, m_eResult = EResult.k_EResultOK });
			return ticket;
		}
	}

	public static class SteamFriends
	{
		/// <summary>0: the user has no avatar.</summary>
		public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
		{
			return 0;
		}
	}

	public static class SteamUtils
	{
		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = 0;
			pnHeight = 0;
			return false;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			return false;
		}
	}
}
