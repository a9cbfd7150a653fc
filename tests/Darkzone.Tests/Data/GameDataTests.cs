using System.Text;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using Xunit;

namespace Darkzone.Tests.Data
{
	public class GameDataTests
	{
		private static string ReadDataFile(string name)
		{
			// Reads the named file as bytes from the server data's default location and decodes it
			// as UTF-8 text.
			return Encoding.UTF8.GetString(new ServerData(ServerData.DefaultPath()).Read(name));
		}

		/// <summary>
		/// The game manager as UnityLoader builds it, with the game data the server serves read in.
		/// </summary>
		private static MoldManager LoadGameData()
		{
			var manager = new GameManager();
			MoldManager moldManager = MoldManagerInit.Init();
			manager.SetMoldManager(moldManager);
			manager.SetInstanceManager(new InstanceManager(moldManager));
			GameClient.SetManager(manager);
			moldManager.GetMoldReader().Parse(moldManager, ReadDataFile("molds.json"));
			manager.InstanceManager.PlayerDataCache.Init();
			return moldManager;
		}

		[Fact]
		public void TheGameDataAndTheNewPlayerAreBuiltByTheMoldCreators()
		{
			MoldManager moldManager = LoadGameData();

			// The map's values are the registered creators. Each type they name must have molds
			// loaded, and the type name doubles as the assertion's failure message.
			foreach (IMoldCreator creator in moldManager.emptyMoldMap.Values)
			{
				string type = creator.GetMoldType();
				Assert.True(moldManager.HasMolds(type), type);
				foreach (JsonGameMold mold in moldManager.GetMolds(type))
				{
					Assert.IsType(creator.GetMoldClassType(), mold);
					// Tiles stay molds; every other kind becomes its game object.
					Assert.True(type == "tile" || creator.Convert(mold) != null, type);
				}
			}

			// A subtype is its type's default with its own values on top, nested molds included.
			StructureMold barracksMold = moldManager.GetMold<StructureMold>("barracks");
			Assert.Equal("infantry", barracksMold.target_production_queue);
			Assert.Equal("slot6", barracksMold.slot.subtype);
			Assert.Equal("headquarters", barracksMold.levels[2].requirements[0].target_subtype);
			Assert.Equal(2, barracksMold.levels[2].requirements[0].level);

			// ParsePlayer's result is cast to Player; the second test shows it comes back null
			// once the type field is gone.
			Player player = (Player)moldManager.ParsePlayer(JsonMapper.ToObject(ReadDataFile("player.json")));

			Assert.Equal(2000, player.CurrencySet.Quantity(CurrencyType.Alloy));
			Assert.Equal(5, player.Inventory.Quantity("boost_3m"));
			Assert.Equal("offensivescouting", player.GetResearch()[0].Subtype);
			City home = player.GetHome();
			Structure barracks = home.GetStructureByBuildingType(StructureType.Barracks);
			Assert.Equal(1, barracks.GetLevel());
			Assert.Equal(20, home.GetUnit("tier_1_light_infantry").Quantity);
		}

		[Fact]
		public void PlayerDataWithoutItsTypeBuildsNoPlayer()
		{
			MoldManager moldManager = LoadGameData();
			JsonData playerData = JsonMapper.ToObject(ReadDataFile("player.json"));
			playerData.Remove("type");

			Assert.Null(moldManager.ParsePlayer(playerData));
		}
	}
}
