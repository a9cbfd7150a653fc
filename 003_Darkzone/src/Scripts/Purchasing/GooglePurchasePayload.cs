/*
 * Pairs a purchase's json text with its signature for serialization.
 */
namespace Scripts.Purchasing
{
    [System.Serializable]
    internal struct GooglePurchasePayload
    {
        public string json;
        public string signature;
    }
}
