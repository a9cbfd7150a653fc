/*
 * Wraps a SlotMold as read-only game data: the name and quantity are copied once in the
 * constructor and exposed through getters.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;

namespace Darkzone.Game.Data
{
    public class Slot : GameData, INameable
    {
        private string name;
        private int quantity;

        public Slot(SlotMold slot) : base(slot.type, slot.subtype)
        {
            name = slot.name;
            quantity = slot.quantity;
        }

        public string Name
        {
            get { return name; }
        }

        public int Quantity
        {
            get { return quantity;}
        }

        /// <summary>
        /// Serves INameable and returns the same value as the Name property.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
