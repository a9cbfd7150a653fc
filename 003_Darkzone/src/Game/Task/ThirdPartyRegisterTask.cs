/*
 * Base class for linking the current player to a third-party social account. CreateNetCommand
 * posts the type string plus the subclass's parameters from AddParams to the thirdparty_register
 * endpoint. Validate needs a current player and then defers to the subclass's AdditionalValidation
 * hook. A reply whose data contains value is a fresh registration: the player's name may be
 * updated, and OnRegisterReceived handles the rest. Otherwise the reply describes an account
 * already linked to another player and goes to OnExistingPlayerLinkReceived. Results reach both
 * PlayerEvents and RegisterResultEvent subscribers as register account events tagged with the
 * social type.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using LitJson;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Task;

namespace Game.Task
{
	public abstract class ThirdPartyRegisterTask : BaseTask
	{			
		/// <summary>
		/// Passed unchanged into every account event this task fires.
		/// </summary>
		private SocialType socialType;	
		/// <summary>
		/// Sent as the type parameter ahead of the subclass's own parameters.
		/// </summary>
		private string type;
	    	    
		public ThirdPartyRegisterTask(SocialType socialType, string type) 
		{
		    this.socialType = socialType;
		    this.type = type;
		} 	
		public event System.EventHandler RegisterResultEvent;
		
		protected override NetCommand CreateNetCommand()
		{						
		    HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();				
		    paramBuilder.AddParam("type", type);
		    
		    AddParams(paramBuilder);

		    return new NetCommand(CommandInterface.Player + "thirdparty_register", paramBuilder.ToString());
		}

		/// <summary>
		/// Subclasses add their own fields here; it runs after the type parameter has been added.
		/// </summary>
		protected abstract void AddParams(HttpPostParamBuilder builder);
		
		override protected bool OnExecute()
		{	            	    
		    return true;
		}
		
		override public bool Validate()
		{
		    Player player = Player.GetCurrentPlayer();
		    
		    if(player == null)
		        return false;
	
		    if (!AdditionalValidation())
		        return false;

		    return true;
		}

		/// <summary>
		/// Returns true by default. Subclasses override it to add checks that run after the player
		/// check.
		/// </summary>
		protected virtual bool AdditionalValidation()
		{
		    return true;
		}

		
		override protected void OnRequestReceived(NetCommandRequest request)
		{
		    Player player = Player.GetCurrentPlayer();

		    if (player == null)
		        return;
		   
		    JsonData requestRootData = request.JsonData;

            JsonData dataRoot = requestRootData.Get("data");
            if (dataRoot == null)
            {
                LogUtils.LogError("Failed to find [data] in Json");
	            return;
            }

            JsonData valueRoot = dataRoot.Get("value");
		    // Whether data.value is present decides the path: present means a new link, absent
		    // means the server returned an existing player.
		    if (valueRoot != null)
            {
                JsonData playerNameRoot = dataRoot.Get("player_name");
                if(playerNameRoot != null)
                {
                    // The assignment inside the log call updates the player's name before
                    // OnRegisterReceived runs, so the override sees the new name.
                    LogUtils.Log("Display Name is = " + (player.Name = playerNameRoot.GetString()));
                }
                OnRegisterReceived(player, dataRoot, valueRoot);
            }
            else
            {
                JsonData existingPlayerDataRoot = dataRoot.Get("player");
                OnExistingPlayerLinkReceived(player, dataRoot, existingPlayerDataRoot);
            }
		}

		protected abstract void OnRegisterReceived(Player player, JsonData dataRoot, JsonData valueRoot);
		
		
		protected virtual void OnExistingPlayerLinkReceived(Player player, JsonData dataRoot, JsonData playerRoot)
		{
		    // The code from data.code is forwarded as the third-party code in the fired event.
		    string code = dataRoot.Get("code").GetString();
		    
		    Player receivedPlayer = (Player)playerRoot.ParseBaseObject<PlayerMold>(MoldManager.Get(), false);
		    if (receivedPlayer != null)
		    {
		        LogUtils.Log("Existing player name was: " + receivedPlayer.Name);
		        
		        long existingPlayerPower = receivedPlayer.NetworkPower;
		        // The event carries the existing player's NetworkPower and the level of their
		        // headquarters.
		        int level = TryGetLevel(receivedPlayer);
		        FireEvent(code, true, receivedPlayer.Name, existingPlayerPower, level);
            }
		    else
            {
		        LogUtils.LogError("Did not receive a player in the expected location in json");
		    }            		        
		}
		
		/// <summary>
		/// Returns the headquarters level of the player's home city. When the home city or its
		/// headquarters is missing, it logs an error and returns 0, so 0 means the level could not
		/// be found.
		/// </summary>
		protected int TryGetLevel(Player receivedPlayer)
        {
            City receivedPlayerHome = receivedPlayer.GetHome();
            if (receivedPlayerHome == null)
            {
               LogUtils.LogError("Could not get Home city for receivedPlayer");
               return 0;
            }
            
            Structure hqStructure = receivedPlayerHome.GetStructureByBuildingType(StructureType.Headquarters);
            if (hqStructure == null)
            {
                LogUtils.LogError("Could not find HQ in Home city for receivedPlayer");
                return 0;
            }

            return hqStructure.GetLevel();
        }
		
		
		/// <summary>
		/// Overload for callers without a third-party code; it passes null in its place.
		/// </summary>
		protected void FireEvent(bool hasExistingPlayer, string playerName, long playerPower, int level)
		{
		    FireEvent(null, hasExistingPlayer, playerName, playerPower, level);
        }
		
		protected void FireEvent(string thirdPartyCode, bool hasExistingPlayer, string playerName, long playerPower, int level)
        {
		    
		    // The action is always Register. PlayerEvents receives the event directly, while
		    // RegisterResultEvent subscribers get it through the message queue with this task as
		    // sender.
		    AccountEventArgs args = new AccountEventRegisterArgs(socialType, thirdPartyCode, hasExistingPlayer, playerName, playerPower, level, ThirdPartyAction.Register);
		    PlayerEvents.FireAccountEvent(args);
		    BelsaNex.ClientFramework.Threading.Messaging.MessageQueue.Invoke(RegisterResultEvent, this, args);
		}	
	}
}
