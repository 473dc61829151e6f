namespace ALVORIA.CrossPromotion
{
    /// <summary>
    /// The downloaded cross-promotion JSON: every promoted item and the shared social links.
    /// </summary>
    public class Data
    {
        public ItemData[] ItemData;
        public string URLFacebook;
        public string URLTwitter;
    }
}
