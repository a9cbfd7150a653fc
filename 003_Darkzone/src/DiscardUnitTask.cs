/*
 * Discards a quantity of one unit type from the player's home city. Validate rejects a quantity
 * larger than the city holds of that unit. The command sends the city uid, unit subtype and
 * quantity to the city "discard" endpoint. OnExecute lowers the player's power locally, and the
 * response handler does nothing.
 */
using BelsaNex.ClientFramework.Net.Command;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientFramework.Net.Common;

public class DiscardUnitTask : BaseTask
{

    private readonly string unitSubtype;
    private readonly long discardValue;

    protected const string taskCommand = "discard";

    public DiscardUnitTask(string unitSubtype, long discardValue)
    {
        this.unitSubtype = unitSubtype;
        this.discardValue = discardValue;
    }

    override public bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        City city = Player.GetCurrentHome();

        // A quantity equal to the city's count passes, so the player can discard every unit of
        // that type.
        if (discardValue > city.GetUnitCountByUnit(unitSubtype))
        {
            return false;
        }

        return true;

    }

    protected override NetCommand CreateNetCommand ()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder ();
        builder.AddParam ("city_uid", Player.GetCurrentHome().UniqueIdObject.GetUniqueId());
        builder.AddParam ("unit_subtype", unitSubtype);
        builder.AddParam ("quantity", discardValue);
        NetCommand command = new NetCommand (CommandInterface.City + taskCommand, builder.ToString ());

        return command;
    }

    protected override bool OnExecute ()
    {
        Player player = Player.GetCurrentPlayer ();
        UnitMold unitMold = MoldManager.Get().GetMold<UnitMold>(unitSubtype);
        if(unitMold != null)
        {
            // Power lost is the mold's power per unit times the quantity; for example, power 12
            // and 5 discarded subtracts 60. Power stays unchanged when no mold exists for the
            // subtype.
            long power = unitMold.power * discardValue;
            player.SubtractPower(power);
        }
        return true;
    }

    protected override void OnRequestReceived (NetCommandRequest request)
    {

    }
}
