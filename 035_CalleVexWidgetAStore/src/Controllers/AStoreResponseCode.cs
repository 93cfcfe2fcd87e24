namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// The resultCode of the store's answers that the dialogs tell apart. 0 is success (the model
    /// factory reads "0" as no error); the store's numbers for the failures are not in the first
    /// commit, so they are placeholders after it, and an answer with another number takes the
    /// dialogs' default branch.
    /// </summary>
    public enum AStoreResponseCode
    {
        ResponseSuccess = 0,
        UnknownExceptionError = 1,
        SellerNotFoundException = 2,
        SellerFreeAlreadyDownException = 3,
        DuplicateCreateCouponException = 4
    }
}
