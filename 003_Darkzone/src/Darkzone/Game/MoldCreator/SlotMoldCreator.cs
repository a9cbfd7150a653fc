/*
 * Supplies the MoldCreator base with slot handling: the base gets the key "slot", Create returns
 * an empty SlotMold, and Convert casts through SlotMold to Slot.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class SlotMoldCreator : MoldCreator<SlotMold>
    {
        public SlotMoldCreator() : base("slot") { }
        public override SlotMold Create() { return new SlotMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Slot)(SlotMold)mold; }
        public override Type GetMoldClassType() { return typeof(SlotMold); }
    }
}
