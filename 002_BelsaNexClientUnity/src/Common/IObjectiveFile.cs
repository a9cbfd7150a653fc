/*
 * A sink for objective entries, given a subtype name and a level.
 */
namespace BelsaNex.ClientUnity.Common {
	public interface IObjectiveFile {
		void Add(string objectiveSubtype, int level);
	}
}
