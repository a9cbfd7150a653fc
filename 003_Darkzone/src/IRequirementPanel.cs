/*
 * Panel set up from a requirement together with a city.
 */
using MeltaTro.Data;
 
public interface IRequirementPanel {
	void SetRequirement( Requirement requirement, City city );
}
