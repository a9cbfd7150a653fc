/*
 * Holds a purchase order: the target purchase, currency and transaction id as strings, a uid,
 * quantity and price, and creation and finalization timestamps. OnParseKey assigns each field from
 * the JSON key of the same name and ignores any other key. Every field is a string or a number, so
 * DoClone yields a copy that shares no mutable state with its source.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class OrderMold : JsonGameMold
    {
        public string target_purchase;
        public string currency;
        public long uid;
        public int quantity;
        public int price;
        public long created_ts;
        public long finalized_ts;
        public string transaction_id;

        public OrderMold()
            : base("order")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new OrderMold();
        }

        protected override object DoClone()
        {
            return new OrderMold()
            {
                target_purchase = this.target_purchase,
                currency = this.currency,
                uid = this.uid,
                quantity = this.quantity,
                price = this.price,
                created_ts = this.created_ts,
                finalized_ts = this.finalized_ts,
                transaction_id = this.transaction_id,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "target_purchase":
                    // The string fields here use LitJson's explicit cast, which expects the value
                    // to hold a string.
                    target_purchase = ((string)value);
                    break;

                case "currency":
                    currency = ((string)value);
                    break;

                case "uid":
                    uid = value.GetLong();
                    break;

                case "quantity":
                    // quantity and price go through the int cast, while uid and the timestamps go
                    // through GetLong.
                    quantity = ((int)value);
                    break;

                case "price":
                    price = ((int)value);
                    break;

                case "created_ts":
                    created_ts = value.GetLong();
                    break;

                case "finalized_ts":
                    // finalized_ts stays 0 until its key is parsed. The mold itself cannot tell a
                    // missing value from a zero timestamp.
                    finalized_ts = value.GetLong();
                    break;

                case "transaction_id":
                    transaction_id = ((string)value);
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
