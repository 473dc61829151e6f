namespace ALVORIA.CrossPromotion
{
    /// <summary>
    /// A button of a promoted item: "download", "youtube", "facebook" or "twitter".
    /// </summary>
    public class Link
    {
        public string Type;
    }
}
