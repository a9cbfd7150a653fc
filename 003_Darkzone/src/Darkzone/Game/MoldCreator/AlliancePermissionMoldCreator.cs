/*
 * Registers "alliance_permission" with the base MoldCreator; Create returns a new empty
 * AlliancePermissionMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AlliancePermissionMoldCreator : MoldCreator<AlliancePermissionMold>
    {
        public AlliancePermissionMoldCreator() : base("alliance_permission") { }
        public override AlliancePermissionMold Create()
        {
            return new AlliancePermissionMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AlliancePermissionMold);
        }
    }
}
