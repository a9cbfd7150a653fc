/*
 * Client-side slot value built from a SlotMold, copying its type, subtype, name and quantity; the
 * explicit cast turns a null mold into a null Slot instead of throwing.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data {

	public class Slot : GameData, INameable 
	{
		private string name;
		private int quantity;

		public Slot(SlotMold slot) : base(slot.type, slot.subtype) {
			name = slot.name;
			quantity = slot.quantity;
		}

		public static explicit operator Slot(SlotMold mold) {
			if (mold == null) {
				return null;
			}

			return new Slot(mold);
		}
	
		public string Name {
			get { 
				return name; 
			}
		}

		public int Quantity {
			get { 
				return quantity; 
			}
		}

        public string GetName() {
            return name;
        }
    }
}
