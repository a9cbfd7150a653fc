/*
 * Builds an order record from an OrderMold: the mold constructor hands type and subtype to the
 * GameData base through the two-string constructor, then copies each remaining mold field into a
 * settable property.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.Data
{
    public class Order : GameData
    {
        public Order(string type, string subtype) : base(type, subtype) { }        
        /// <summary>
        /// Chaining through this(...) sets the base type and subtype before the property
        /// assignments below run.
        /// </summary>
        public Order(OrderMold mold) : this(mold.type, mold.subtype)
        {
            TargetPurchase = mold.target_purchase;
            Currency = mold.currency;
            UniqueId = mold.uid;
            Quantity = mold.quantity;
            Price = mold.price;
            CreatedTime = mold.created_ts;
            FinalizedTime = mold.finalized_ts;
            TransactionId = mold.transaction_id;
        }

        public string TargetPurchase { get; set; }
        public string Currency { get; set; }
        public Int64 UniqueId { get; set; }
        public int Quantity { get; set; }
        public int Price { get; set; }
        public Int64 CreatedTime { get; set; }
        public Int64 FinalizedTime { get; set; }
        public string TransactionId { get; set; }
    }
}
