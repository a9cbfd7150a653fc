/*
 * Models one open alliance help request: who asked, for what, how many helpers it allows, and who
 * has helped already. Requests are built from AllianceHelpRequestMold data and kept in
 * Alliance.helpRequests. There, CanHelp, with a predicate identifying a player among the helpers,
 * decides whether a given player may still help. RequestHelp starts the server task that asks the
 * alliance for help on a timer.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

namespace MeltaTro.Data
{
    public class AllianceHelpRequest : GameData
    {
        public string TargetSubtype { get; set; }
        public long Id { get; set; }
        public int Level { get; set; }
        public int Limit { get; set; }
        public long Player { get; set; }
        public string PlayerName { get; set; }
        public long ExpireTime { get; set; }
        public long CreatedTime { get; set; }
        /// <summary>
        /// Each AllianceHelp entry records a helper by player uid; CanHelp compares the count of
        /// entries against Limit.
        /// </summary>
        public List<AllianceHelp> helpers;

        public AllianceHelpRequest(string type, string subtype) :
            base(type, subtype)
        {
            helpers = new List<AllianceHelp>();
        }

        public AllianceHelpRequest(AllianceHelpRequestMold mold) :
            this(mold.type, mold.subtype)
        {
            TargetSubtype = mold.target_subtype;
            Id = mold.id;
            Level = mold.level;
            Limit = mold.limit;
            Player = mold.player;
            PlayerName = mold.playerName;
            ExpireTime = mold.expire_ts;
            CreatedTime = mold.created_ts;
            CopyArrayToList<AllianceHelpMold, AllianceHelp>(mold.helpers, helpers);
        }

        public static explicit operator AllianceHelpRequest(AllianceHelpRequestMold mold)
        {
            if (null == mold)
            {
                return null;
            }

            return new AllianceHelpRequest(mold);
        }

        public override string ToString()
        {
            return "AllianceHelpRequest" +
                " [TargetSubtype=" + TargetSubtype + 
                ", Subtype=" + Subtype + 
                ", Type=" + Type +
                ", Id=" + Id +
                ", Level=" + Level +
                ", Limit=" + Limit +
                ", Player=" + Player +
                ", CreatedTime=" + CreatedTime + "]";
        }

        /// <summary>
        /// Works only for a non-null timer that allows alliance help. The timer's boostable goes
        /// into a RequestHelpTask, and false comes back, with a logged warning, if that task fails
        /// to execute.
        /// </summary>
        public static bool RequestHelp(ITimer timer)
        {
            if(null != timer && timer.IsAllianceHelpAllowed())
            {
                var boostable = GameTimer.GetBoostable(timer);
                BaseTask requestHelpTask = new RequestHelpTask(boostable);
                if(requestHelpTask.Execute())
                {
                    return true;
                }
                LogUtils.LogWarning("Alliance Help Failed");
            }
            return false;
        }

        public bool CanHelp(Player player, Predicate<AllianceHelp> helperPredicate)
        {
            if(null == player)
            {
                return false;
            }
            // A player can never help their own request.
            if (this.Player == player.UniqueId)
            {
                return false;
            }

            // Full once the helper count reaches Limit: a Limit of 3 with 3 helpers gives false. A
            // Limit of 0 refuses even an empty list here, since 0 >= 0.
            if(null != helpers && helpers.Count >= this.Limit )
            {
                return false;
            }

            if(null == helpers || helpers.Count == 0)
            {
                return true;
            }

            // Otherwise the player may help only if the predicate matches none of the helpers.
            if(!helpers.Exists(helperPredicate))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches help given by the current player. Player.GetCurrentPlayer must not be null when
        /// this is used.
        /// </summary>
        public static bool AlreadyHelpedPredicate(AllianceHelp help)
        {
            Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
            return (help.Player == currentPlayer.UniqueId);
        }
    }
}
