using System.Linq;
using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using UnityEngine.UI;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// A start whose player already belongs to an alliance of the realm's data (realm.json), with a rank,
	/// as the server would have it after the player joined it.
	/// </summary>
	public abstract class AllianceMemberStart : GameStartFixture
	{
		protected abstract long AllianceUid { get; }
		protected abstract string Rank { get; }

		protected override void Arrange(GameServer server)
		{
			Join(server, AllianceUid, Rank);
		}

		public static void Join(GameServer server, long allianceUid, string rank)
		{
			lock (server.State.Lock)
			{
				JsonData player = server.State.Player;
				foreach (JsonData alliance in server.State.ReadJson("realm.json")["alliances"])
				{
					if ((int)alliance["uid"] == allianceUid)
						player["_alliance"] = alliance;
				}
				player["alliance"] = allianceUid;
				JsonData allianceRank = new JsonData();
				allianceRank["subtype"] = rank;
				player["alliance_rank"] = allianceRank;
			}
		}
	}

	/// <summary>
	/// A member of Iron Wolves, whose members ask for help, with two caches from them.
	/// </summary>
	public class IronWolvesMemberStart : AllianceMemberStart
	{
		protected override long AllianceUid { get { return 501; } }
		protected override string Rank { get { return "member"; } }

		protected override void Arrange(GameServer server)
		{
			base.Arrange(server);
			lock (server.State.Lock)
			{
				JsonData caches = server.State.Player["caches"];
				caches.Add(JsonMapper.ToObject(caches[0].ToJson()));
			}
		}
	}

	/// <summary>
	/// The leader of Silent Order (members Vale and Quill).
	/// </summary>
	public class SilentOrderLeaderStart : AllianceMemberStart
	{
		protected override long AllianceUid { get { return 503; } }
		protected override string Rank { get { return "leader"; } }
	}

	/// <summary>
	/// The alliance's buttons that no screen names, which the player taps.
	/// </summary>
	public static class AllianceHud
	{
		public static Button AllianceButton()
		{
			return UIController.GetUIController().mainHudPanel.GetCurrentHUD().allianceHUDPanel.GetComponents<Button>().Single();
		}

		/// <summary>
		/// The bulletin board's save button.
		/// </summary>
		public static Button Save(AllianceEditBulletinBoardPanel bulletin)
		{
			return bulletin.GetComponentsInChildren<Button>().Single(button => button != bulletin.toggleButton);
		}
	}
}
