/*
 * A disposable player with a unique id and a language.
 */
using System;

namespace BelsaNex.ClientUnity.Data.Interfaces {
	public interface IPlayer : IDisposable {
	  long GetUniqueId();
    string GetUserLanguage();
	}
}
