/*
 * Loads client and server language files from a temp folder into the shared LanguageContext
 * singleton, then checks how keys resolve. Load starts an async load and pumps the framework until
 * the success or failure event fires. It unhooks its handlers either way. Dispose unloads the
 * languages and drops the loader, so each test starts with nothing loaded.
 */
using System;
using System.IO;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Loader;
using Darkzone.Tests.Framework;
using Xunit;

namespace Darkzone.Tests.ClientUnity
{
	[Collection("Framework")]
	public class LanguageContextTests : IDisposable
	{
		/// <summary>
		/// The provider is used only for its fresh folder; the address is never contacted.
		/// </summary>
		private readonly string folder = new TestProvider("http://127.0.0.1:1").folder;
		private readonly LanguageContext context = LanguageContext.Instance;

		public LanguageContextTests()
		{
			context.LanguageLoader = new DefaultLanguageLoader(folder);
		}

		public void Dispose()
		{
			context.UnloadLanguages();
			context.LanguageLoader = null;
		}

		private LanguageLoadRequest Load(LanguageFileType type, string code)
		{
			LanguageLoadRequest ended = null;
			// One handler serves both events; the sender is the request that ended.
			EventHandler handler = (s, e) => ended = (LanguageLoadRequest)s;
			context.OnLanguageRequestSuccess += handler;
			context.OnLanguageRequestFailure += handler;
			try
			{
				// LoadLanguageFileAsync returns whether the load was started.
				Assert.True(context.LoadLanguageFileAsync(new LanguageLoadRequest(type, new LanguageVersionInfo(code, 3))));
				Assert.True(FrameworkPump.Until(() => ended != null));
				return ended;
			}
			finally
			{
				context.OnLanguageRequestSuccess -= handler;
				context.OnLanguageRequestFailure -= handler;
			}
		}

		[Fact]
		public void AKeyIsAnsweredFromTheLoadedFileElseByItsTranslateDefault()
		{
			// The client file is named client_<code>.json and the server file <code>.json.
			File.WriteAllText(Path.Combine(folder, "client_de-DE.json"), "{\"greeting\":\"Hallo\",\"seconds_long\":\"Sekunden\"}");
			File.WriteAllText(Path.Combine(folder, "de-DE.json"), "{\"item_sword\":\"Schwert\"}");

			Assert.Equal(LanguageFileState.Loaded, Load(LanguageFileType.Client, "de-DE").GetState());
			Assert.Equal(LanguageFileState.Loaded, Load(LanguageFileType.Server, "de-DE").GetState());

			Assert.True(context.HasClientLanguageLoaded());
			Assert.Equal("Hallo", LanguageContext.GetScriptLanguageEntry("greeting"));
			Assert.Equal("Hallo", "greeting".GetScriptLanguageEntry());
			Assert.Equal("Schwert", LanguageContext.GetServerLanguageEntry("item_sword"));
			// TimeUtils: [Translate("s", true)] secondsShort = "seconds_short".
			Assert.Equal("s", LanguageContext.GetScriptLanguageEntry(TimeUtils.secondsShort));
			// The GUI lookup has no entry for this key and does not use the Translate default.
			Assert.Null(LanguageContext.GetGuiLanguageEntry(TimeUtils.secondsShort));
			// The null argument is the default returned for an unknown key.
			Assert.Null(LanguageContext.GetScriptLanguageEntry("no_such_key", null));
		}

		[Fact]
		public void AMissingFileFallsBackToTheDefaultLanguage()
		{
			File.WriteAllText(Path.Combine(folder, "client_en-US.json"), "{\"greeting\":\"Hello\"}");

			// No file exists for fr-FR. The client load still ends Loaded, with en-US in its
			// place.
			LanguageLoadRequest request = Load(LanguageFileType.Client, "fr-FR");

			Assert.Equal(LanguageFileState.Loaded, request.GetState());
			Assert.Equal("en-US", context.GetClientLanguage().version.languageCode);
			Assert.Equal("Hello", LanguageContext.GetScriptLanguageEntry("greeting"));
			// No server file exists in any language, so that load fails.
			Assert.Equal(LanguageFileState.Failed, Load(LanguageFileType.Server, "fr-FR").GetState());
		}
	}
}
