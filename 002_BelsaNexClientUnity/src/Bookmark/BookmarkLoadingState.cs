/*
 * Lists the three load states of a bookmark: not loaded, loading and loaded.
 */
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Bookmark
{
	public enum BookmarkLoadingState
	{
		NotLoaded,
		Loading,
		Loaded,
	};
}
