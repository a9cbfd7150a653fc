/*
 * Models an alliance rank: a name, a numeric position, and the permission subtypes it grants.
 * Ranks are built from AllianceRankMold entries held by MoldManager, either one subtype at a time
 * through Create or GetRankBySubtype, or by position through GetRankAtPosition. Promote and Demote
 * step the position up or down by one and look the neighbour up, returning null when nothing sits
 * there. Equality and hashing use only Position, so two rank objects with the same position count
 * as the same rank.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class AllianceRank : GameData, INameable
    {
        public string Name { get; set; }
        public int Position { get; set; }
        public List<AlliancePermission> permissions;

        public AllianceRank(string type, string subtype) :
            base(type, subtype)
        {
            permissions = new List<AlliancePermission>();
        }

        public AllianceRank(AllianceRankMold rank) : 
            this(rank.type, rank.subtype)
        {
            Name = rank.name;
            Position = rank.position;
            CopyArrayToList<AlliancePermissionMold, AlliancePermission>(rank.permissions, permissions);
        }

        public static explicit operator AllianceRank(AllianceRankMold mold)
        {
            if (null == mold)
            {
                return null;
            }

            return new AllianceRank(mold);
        }

        /// <summary>
        /// Looks the mold up by the given subtype. An unknown subtype logs an error and gives null,
        /// so callers must check the result.
        /// </summary>
        public static AllianceRank Create(string subtype)
        {
            AllianceRankMold rankMold = MoldManager.Get().GetMold<AllianceRankMold>(subtype);
            if (null == rankMold)
            {
                LogUtils.LogError("Unable to create rank of subtype: " + subtype);
                return null;
            }
            return new AllianceRank(rankMold);
        }

        /// <summary>
        /// A rank grants a permission only when its list holds an entry of that subtype.
        /// </summary>
        public bool HasPermission(string permissionSubtype)
        {
            return (null != permissions.Get(permissionSubtype));
        }

        /// <summary>
        /// Gets the leader rank definition.
        /// </summary>
        public static AllianceRank GetLeaderRank()
        {
            return GetRankBySubtype("leader");
        }

        public static AllianceRank GetColeaderRank()
        {
            return GetRankBySubtype("coleader");
        }

        /// <summary>
        /// Scans every rank mold for an exact subtype match and builds a new AllianceRank from it
        /// on each call; null if none matches or no molds are loaded.
        /// </summary>
        public static AllianceRank GetRankBySubtype(string subtype)
        {
            var manager = MoldManager.Get();
            var rankMolds = manager.GetMolds<AllianceRankMold>();
            if (null == rankMolds)
            {
                return null;
            }

            for (int i = 0, count = rankMolds.Count; i < count; ++i)
            {
                AllianceRankMold rank = rankMolds[i];
                if (rank.subtype.Equals(subtype))
                {
                    return (AllianceRank)rank;
                }
            }

            return null;
        }

        /// <summary>
        /// Position minus one, so the lowest position yields null when no rank exists below it.
        /// </summary>
        public static AllianceRank Demote(AllianceRank allianceRank)
        {
            if (null == allianceRank)
            {
                return null;
            }
            return GetRankAtPosition(allianceRank.Position - 1);
        }

        /// <summary>
        /// Position plus one; null once no rank mold sits above, for example from the highest rank.
        /// </summary>
        public static AllianceRank Promote(AllianceRank allianceRank)
        {
            if (null == allianceRank)
            {
                return null;
            }
            return GetRankAtPosition(allianceRank.Position + 1);
        }

        public static AllianceRank GetRankAtPosition(int position)
        {
            var manager = MoldManager.Get();
            var rankMolds = manager.GetMolds<AllianceRankMold>();
            if (null == rankMolds)
            {
                return null;
            }

            for (int i = 0, count = rankMolds.Count; i < count; ++i)
            {
                AllianceRankMold rank = rankMolds[i];
                // Molds whose type equals their subtype are skipped, so only molds with a distinct
                // subtype can be returned for a position.
                if( rank.type.Equals(rank.subtype))
                {
                    continue;
                }

                if (rank.position == position)
                {
                    return (AllianceRank)rank;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares Position alone, so ranks with different names or permissions but the same
        /// position are equal; GetHashCode returns Position to stay consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            var rank = obj as AllianceRank;
            if (null == rank)
            {
                return false;
            }

            return this.Position == rank.Position;
        }

        public override int GetHashCode()
        {
            return this.Position;
        }

        public string GetName()
        {
            return Name;
        }
    }
}
