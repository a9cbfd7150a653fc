using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator turns into
    /// TargetUnitTypeMold.
    /// </summary>
    public class TargetUnitTypeMoldCreator : MoldCreator<TargetUnitTypeMold>
    {
        public TargetUnitTypeMoldCreator() : base("target_unit_type") { }
        public override TargetUnitTypeMold Create() { return new TargetUnitTypeMold(); }
        public override Type GetMoldClassType() { return typeof(TargetUnitTypeMold); }
    }
}
