using UnityEngine;

namespace ALVORIA.CrossPromotion
{
    /// <summary>
    /// One promoted game as the JSON gives it: every value is a string, flags are "true" or
    /// "false". Sprite is not in the JSON; it is set from the downloaded image.
    /// </summary>
    public class ItemData
    {
        public string ID;
        public string Title;
        public string Description;
        public string ImagePath;
        public string Type;
        public string Priority;
        public string ShowOnAndroid;
        public string ShowOnIOS;
        public string SquareEnabled;
        public string InterstitialEnabled;
        public string SquareInterval;
        public string AdInterval;
        public string URLDownloadIOS;
        public string URLDownloadAndroid;
        public string URLYoutube;
        public Sprite Sprite;
        public Link[] Buttons;
    }
}
