/*
 * Outcome codes for an in-app purchase and for fulfilling it afterwards; each enum has its own
 * Succeeded member.
 */
namespace CI.WSANative.IAPStore
{
    public enum WSAPurchaseResultStatus
    {
        AlreadyPurchased,
        NotFulfilled,
        NotPurchased,
        Succeeded
    }
    
    public enum WSAFulfillmentResult
    {
        NothingToFulfill,
        PurchasePending,
        PurchaseReverted,
        ServerError,
        Succeeded
    }   
}
