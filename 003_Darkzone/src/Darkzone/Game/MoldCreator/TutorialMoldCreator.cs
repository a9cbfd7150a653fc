using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as TutorialMold.
    /// </summary>
    public class TutorialMoldCreator : MoldCreator<TutorialMold>
    {
        public TutorialMoldCreator() : base("tutorial") { }
        public override TutorialMold Create() { return new TutorialMold(); }
        public override Type GetMoldClassType() { return typeof(TutorialMold); }
    }
}
