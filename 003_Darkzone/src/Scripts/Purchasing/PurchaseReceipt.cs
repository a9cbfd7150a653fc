/*
 * Holds a receipt's store name, transaction ID and payload for serialization.
 */
namespace Scripts.Purchasing
{
    [System.Serializable]
    internal struct PurchaseReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }
}
