/*
 * Supplies the MoldCreator base with order handling: the base constructor gets the key "order",
 * Create returns an empty OrderMold, and Convert casts a mold through OrderMold to Order.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class OrderMoldCreator : MoldCreator<OrderMold>
    {
        public OrderMoldCreator() : base("order") { }
        public override OrderMold Create() { return new OrderMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Order)(OrderMold)mold; }
        public override Type GetMoldClassType() { return typeof(OrderMold); }
    }
}
