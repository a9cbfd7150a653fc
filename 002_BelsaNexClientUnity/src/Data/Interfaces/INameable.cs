/*
 * Anything that can report a display name.
 */
namespace BelsaNex.ClientUnity.Data.Interfaces {
	public interface INameable {
		string GetName();
	}
}
