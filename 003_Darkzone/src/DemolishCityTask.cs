/*
 * Starts the timed demolition of a city other than the home. Validate rejects a null city, one
 * whose Subtype is "home", one with no positive DemolitionDuration and one already demolishing.
 * CreateNetCommand posts the city uid to the demolish endpoint, and OnExecute starts the timer
 * locally.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;

public class DemolishCityTask : BaseTask
{
    protected const string taskCommand = "demolish";
    private readonly City city;

    public DemolishCityTask( City city )
    {
        this.city = city;
    }

    public override bool Validate()
    {
        if ( city == null )
        {
            return false;
        }

        if (city.Subtype.Equals("home"))
        {
            return false;
        }

        if (city.DemolitionDuration <= 0)
        {
            return false;
        }

        // A positive DemolitionCompleteTime means a demolition is already scheduled.
        if (city.DemolitionCompleteTime > 0)
        {
            return false;
        }
        
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        var postData = new HttpPostParamBuilder();
        UniqueIdObject cityUidObject = city.UniqueIdObject;
        postData.AddParam( "city_uid", cityUidObject.GetUniqueIdString() );

        NetCommand command = new NetCommand( CommandInterface.City + taskCommand, postData.ToString() );

        if ( !cityUidObject.HasUniqueId() )
        {
            command.Prerequisite = new UniqueIdPrerequisite( command, cityUidObject );
        }

        return command;
    }

    protected override bool OnExecute()
    {
        // The end time is server time plus the duration, for example 10000 + 3600 = 13600.
        city.StartDemolish(TimerManager.GetServerTimeSeconds() + city.DemolitionDuration);
        
        return true;
    }
}
