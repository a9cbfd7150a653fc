/*
 * Holds a piece of text and its language, read from the content and language keys. Both stay null
 * if absent, and cloning copies both references.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TranslationMold : JsonGameMold {
		public string content = null;
		public string language = null;


		#region constructor
		public TranslationMold() : base("translation") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TranslationMold();
		}

		protected override System.Object DoClone() {
			return new TranslationMold() {
				content = content,
				language = language,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "content":
				content = (string) value;
				break;
			case "language":
				language = (string) value;
				break;
			}
		}
	}
}
