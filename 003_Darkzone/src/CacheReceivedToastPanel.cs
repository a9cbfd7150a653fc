/*
 * Toast naming the alliance member who sent a cache and which cache it was. Init only enqueues the
 * cache. The QueuedToastPanel base later passes each queued cache to SetDetails, which fills the
 * title, the message and the image.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/**
 * Toast to alert players when they received a cache from an alliance member
 */
public class CacheReceivedToastPanel : QueuedToastPanel<MeltaTro.Data.Cache> {

	public Text titleText;
	public Text messageText;
	public Image cacheImage;

	[Translate("Cache Received From {0}", false)]
	public const string title = "alliance_toast_cache_received_title";

	[Translate("Obtained {0}", false)]
	public const string message = "alliance_toast_cache_received_message";

	//### QueuedToastPanel Implementations ###

	override public bool IsActionResponse {
		get {
			return false;
		}
	}
	//### Public ###

	public void Init(MeltaTro.Data.Cache cache) {
		Enqueue( cache );
	}

	//### Protected ###

	override protected void SetDetails( MeltaTro.Data.Cache cache) {
        // The sender's name is wrapped in bold rich-text tags before it fills the title's {0}
        // slot.
        titleText.text = string.Format( LanguageContext.GetScriptLanguageEntry(title), "<b>" + cache.SourcePlayerName + "</b>");
		messageText.text = string.Format( LanguageContext.GetScriptLanguageEntry(message), LanguageContext.GetServerLanguageEntry( cache.Name ));
		// The sprite is resolved in three steps: cache subtype to alliance cache type, type to
		// sprite name, then name to sprite resource.
		cacheImage.sprite = ResourceManager.GetAllianceCacheSpriteResource( EnumUtils.GetAllianceCacheSpriteName (EnumUtils.GetAllianceCacheType(cache.Subtype)));
	}
}
