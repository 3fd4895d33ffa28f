// Stand-in for Epic Online Services' Ecom interface: the service cannot be reached, so checkout and ownership
// queries answer NoConnection through their callbacks; nothing is ever owned (see README).
namespace Epic.OnlineServices.Ecom
{
    public enum OwnershipStatus
    {
        NotOwned = 0,
        Owned = 1
    }

    public partial struct ItemOwnership
    {
        public Utf8String Id { get; set; }
        public OwnershipStatus OwnershipStatus { get; set; }
    }

    public partial struct QueryOwnershipOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public Utf8String[] CatalogItemIds { get; set; }
    }

    public partial struct QueryOwnershipCallbackInfo
    {
        public Result ResultCode { get; set; }
        public ItemOwnership[] ItemOwnership { get; set; }
    }

    public delegate void OnQueryOwnershipCallback(ref QueryOwnershipCallbackInfo data);

    public partial struct CheckoutEntry
    {
        public Utf8String OfferId { get; set; }
    }

    public partial struct CheckoutOptions
    {
        public EpicAccountId LocalUserId { get; set; }
        public CheckoutEntry[] Entries { get; set; }
    }

    public partial struct CheckoutCallbackInfo
    {
        public Result ResultCode { get; set; }
    }

    public delegate void OnCheckoutCallback(ref CheckoutCallbackInfo data);

    public partial class EcomInterface
    {
        public void QueryOwnership(ref QueryOwnershipOptions options, object clientData, OnQueryOwnershipCallback completionDelegate)
        {
            // Answers at once with an empty ownership list. The SDK asks the service and calls
            // back later, during the platform's Tick.
            QueryOwnershipCallbackInfo info = new QueryOwnershipCallbackInfo { ResultCode = Result.NoConnection, ItemOwnership = new ItemOwnership[0] };
            if (completionDelegate != null)
            {
                completionDelegate(ref info);
            }
        }

        public void Checkout(ref CheckoutOptions options, object clientData, OnCheckoutCallback completionDelegate)
        {
            CheckoutCallbackInfo info = new CheckoutCallbackInfo { ResultCode = Result.NoConnection };
            if (completionDelegate != null)
            {
                // No purchase overlay opens; the callback runs at once with NoConnection.
                completionDelegate(ref info);
            }
        }
    }
}
