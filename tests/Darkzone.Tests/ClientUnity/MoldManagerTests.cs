/*
 * Parses a JSON mold document into a MoldManager that has creators for item and item_category. It
 * then checks lookups by type and subtype, and how a later packet is merged. A subtype takes the
 * fields it does not set from its type's default, as sword takes quantity 1 from item.
 * MergeWithMold returns a mold with the packet's fields and leaves the stored one as it was. An
 * unknown subtype is built from the default and is not stored.
 */
using System.IO;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Parser;
using LitJson;
using Xunit;

namespace Darkzone.Tests.ClientUnity
{
	[Collection("Framework")]
	public class MoldManagerTests
	{
		// The item comes before the category it names, so the category is read from the document.
		private const string Document = @"{
			""item"": { ""name"": ""item_default"", ""quantity"": 1,
				""subtypes"": { ""sword"": { ""name"": ""item_sword"", ""rarity"": 3, ""category"": { ""subtype"": ""weapon"" } } } },
			""item_category"": { ""name"": ""category_default"",
				""subtypes"": { ""weapon"": { ""name"": ""category_weapon"" } } }
		}";

		private static MoldManager CreateManager()
		{
			MoldManager manager = new MoldManager();
			manager.SetMoldReader(new MoldReaderJson());
			// Each creator registers the type key its molds are read under.
			manager.AddMoldCreator(new TestMoldCreator<ItemMold>("item"));
			manager.AddMoldCreator(new TestMoldCreator<ItemCategoryMold>("item_category"));
			return manager;
		}

		[Fact]
		public void TheGameDataBecomesMoldsAndALaterPacketUpdatesACopy()
		{
			TestProvider provider = new TestProvider("http://127.0.0.1:1");
			File.WriteAllText(provider.GetDataStorePath("molds.json"), Document);
			MoldManager manager = CreateManager();
			bool updated = false;
			manager.MoldsUpdatedEvent += (s, e) => updated = true;

			// ParseMolds reads molds.json from the provider's data store path and raises
			// MoldsUpdatedEvent.
			Assert.True(manager.ParseMolds(provider));
			Assert.True(updated);
			Assert.True(manager.HasMoldsLoaded());
			ItemMold sword = manager.GetMold<ItemMold>("sword");
			Assert.Equal("item_sword", sword.name);
			Assert.Equal(1, sword.quantity);
			Assert.Equal(3, sword.rarity);
			// The category is read from its own section even though item comes first in the
			// document.
			Assert.Equal("category_weapon", sword.category.name);
			Assert.Equal("item_default", manager.GetMold<ItemMold>("item").name);
			// Only sword is listed; the type's default is not counted among the molds.
			Assert.Single(manager.GetMolds<ItemMold>());

			ItemMold received = manager.MergeWithMold<ItemMold>(JsonMapper.ToObject("{\"subtype\":\"sword\",\"quantity\":5}"));
			Assert.Equal(5, received.quantity);
			Assert.Equal("item_sword", received.name);
			Assert.Equal(1, manager.GetMold<ItemMold>("sword").quantity);
		}

		[Fact]
		public void AnUnknownSubtypeIsMadeFromItsTypesDefault()
		{
			MoldManager manager = CreateManager();
			// This parses the text directly, with no file and no provider.
			manager.GetMoldReader().Parse(manager, Document);

			ItemMold received = manager.MergeWithMold<ItemMold>(JsonMapper.ToObject("{\"subtype\":\"axe\",\"rarity\":2}"));
			Assert.Equal("axe", received.subtype);
			Assert.Equal("item_default", received.name);
			Assert.Equal(2, received.rarity);
			// The merged mold for the unknown subtype is not added to the manager.
			Assert.False(manager.HasMold("item", "axe"));
		}
	}
}
