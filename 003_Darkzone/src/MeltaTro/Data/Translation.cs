/*
 * Builds a client translation from a server mold, copying its content text and language. A null
 * mold converts to null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Translation : GameData
	{
		public Translation(string type, string subtype) : base(type, subtype) { }

        public Translation(TranslationMold mold)
			: this(mold.type, mold.subtype)
		{
			Content = mold.content;
			Language = mold.language;
		}

        public string Content { get; set; }
        
        public string Language { get; set; }
        
		/// <summary>
		/// Null passes through this conversion, so callers must null-check the result.
		/// </summary>
		public static explicit operator Translation(TranslationMold mold)
		{
			if (mold == null)
				return null;
			
			return new Translation(mold);
		}        
	}
}
