using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.Networking;

namespace ALVORIA.CrossPromotion
{
    /// <summary>
    /// This is the object that contains the downloaded CrossPromo data.
    /// </summary>
    public class CrossPromotion : SingletonBehaviour<CrossPromotion>
    {
        // OnInitialized
        public static Action OnInitialized;

        [Space(20f)]
        [Tooltip("ID used for filtering self from server data.")]
        public string ID;
        public static Data Data; // The downloaded data

        /// <summary>
        /// A convenience check method. Might return false when the pull fails and vice versa.
        /// </summary>
        public static bool IsInitialized { get { return m_dataLoaded; } }
        static bool m_dataLoaded = false;

        public static int AdInterval; // The Ad Interval 

        public static bool InterstitialEnabled;

        public static bool SquareEnabled;
        public static int SquareInterval; // The Square Interval 

        int m_adIntervalDefault = 5;
        int m_squareIntervalDefault = 4;
        float m_timer;

        Coroutine m_loadRoutine;
        Coroutine m_timeOutRoutine;
        float m_timeOutTime = 10f;


        static bool m_debugEnabled = false;

        /// <summary>
        /// On Start it already sets the default Square and Ad Interval for offline play instances.
        /// </summary>
        void Start()
        {
            SquareInterval = m_squareIntervalDefault;

            if (m_debugEnabled)
            {
                Debug.Log("SquareInterval set to offline value: " + SquareInterval);
            }

            AdInterval = m_adIntervalDefault;
            if (m_debugEnabled)
            {
                Debug.Log("AdInterval set to offline value: " + AdInterval);
            }

            if (IsInitialized)
            {
                return;
            }

            m_loadRoutine = StartCoroutine(LoadData());
            m_timeOutRoutine = StartCoroutine(Timer());
        }

        /// <summary>
        /// Main method that downloads, parses and sets the relevant data of the downloaded Json string.
        /// </summary>
        /// <returns></returns>
        IEnumerator LoadData()
        {
            // Skips the whole download once the data has loaded, so a second run leaves Data and
            // the intervals as they are.
            if (!IsInitialized)
            {
                if (m_debugEnabled)
                {
                    Debug.Log("Downloading cross promotion data.");
                }

                WWW www = null;

                // Connect to URL and retrieve the Json String.
                try
                {
                    // Constructing the request can throw, for example on a malformed address; the
                    // catch ends the routine with the offline defaults from Start kept.
                    www = new WWW("https://promo.example/crosspromotion/crosspromo.json");
                }
                catch(Exception e)
                {
                    if (m_debugEnabled)
                    {
                        Debug.Log("Catching WWW error with exception: " + e.Message);
                    }

                    yield break;
                }

                // Make Request.
                yield return www;

                // Parse Json string.
                try
                {
                    // A body that is not valid JSON throws here and leaves Data unchanged; the
                    // routine then stops without marking the data loaded.
                    Data = JsonReader.Deserialize<Data>(www.text);
                }
                catch(Exception)
                {
                    if (m_debugEnabled)
                    {
                        Debug.Log("JSON parsing failed.");
                    }

                    yield break;
                }
                finally
                {
                    www.Dispose();
                }

                // Stop routine if your data is null or downloading fails.
                if (Data == null || www == null)
                {
                    if (m_debugEnabled)
                    {
                        Debug.Log("Couldn't load cross promotion data, stopping.");
                    } 

                    yield break;
                }

                if (m_debugEnabled)
                {
                    Debug.Log("Downloaded Json data for cross promotion.");
                }

                // Data setup.
                ItemData[] items = Data.ItemData;

                // Images are fetched one after another, each yield waiting for its download, so
                // the total time grows with the item count.
                for (int i = 0; i < items.Length; i++)
                {
                    ItemData item = items[i];

                    // Download each images and add them to the ItemData.
                    if (m_debugEnabled)
                    {
                        Debug.Log("Downloading cross promotion image for " + item.Title);
                    }

                    WWW textureLoader = new WWW(item.ImagePath);
                    yield return textureLoader;

                    Texture2D downloadedTexture = textureLoader.texture;
                    // Pivot is Vector2.zero, the bottom-left corner, unlike GetWWWTexture which
                    // uses the centre.
                    item.Sprite = Sprite.Create(downloadedTexture, new Rect(0.0f, 0.0f, downloadedTexture.width, downloadedTexture.height), Vector2.zero);
                    textureLoader.Dispose();
                }

                // Find self in Data to initialize Square And Ad Interval.
                bool found = false;

                // Matches this game's own entry by ID; only the first match is used.
                foreach (ItemData d in Data.ItemData)
                {
                    if (d.ID == this.ID)
                    {
                        // Convert.ToInt32 throws on a non-numeric string and returns 0 for null.
                        AdInterval = Convert.ToInt32(d.AdInterval);
                        // Only the exact lowercase string "true" enables the flag; "True" or "1"
                        // count as false.
                        SquareEnabled = (d.SquareEnabled == "true") ? true : false;
                        SquareInterval = Convert.ToInt32(d.SquareInterval);
                        InterstitialEnabled = (d.InterstitialEnabled == "true") ? true : false;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    if (m_debugEnabled)
                    {
                        Debug.LogWarning("Game ID of " + ID + " wasn't found in downloaded Cross Promodata!");
                    }

                    // Without a matching entry the square is still enabled, while the intervals
                    // keep their offline defaults.
                    SquareEnabled = true;
                }
                else
                {
                    if (m_debugEnabled)
                    {
                        Debug.Log("Ad Interval set to: " + AdInterval);
                    }

                    if (m_debugEnabled)
                    {
                        Debug.Log("Cross promo InterstitialEnabled: " + InterstitialEnabled);
                    }

                    if (m_debugEnabled)
                    {
                        Debug.Log("Cross promo Square enabled: " + SquareEnabled);
                    }

                    if (m_debugEnabled)
                    {
                        Debug.Log("Cross promo SquareInterval set to online value: " + SquareInterval);
                    }
                }

                // Listeners run before m_dataLoaded is set, so IsInitialized still reads false
                // inside OnInitialized handlers.
                if (OnInitialized != null)
                {
                    OnInitialized();
                }

                m_dataLoaded = true;

                if (m_timeOutRoutine != null)
                {
                    StopCoroutine(m_timeOutRoutine);
                }
            }
        }

        /// <summary>
        /// Times out the download call.
        /// </summary>
        /// <returns></returns>
        IEnumerator Timer()
        {
            while (m_timer <= m_timeOutTime)
            {
                m_timer += Time.deltaTime;
                yield return null;
            }

            if(m_timer > m_timeOutTime)
            {
                if(m_loadRoutine != null)
                {
                    StopCoroutine(m_loadRoutine);
                }

                if (m_debugEnabled)
                {
                    Debug.Log("Loading Cross Promotion data timed out.");
                }
            }
        }

        /// <summary>
        /// Helper method to get a random item.
        /// </summary>
        /// <param name="onlyDisplayItems"></param>
        /// <returns></returns>
        public static ItemData GetRandomPromoItem(bool onlyDisplayItems = false)
        {
            List<ItemData> possibleItems = new List<ItemData>();
            RuntimePlatform platform = Application.platform;

            foreach (ItemData item in Data.ItemData)
            {
                // Continue if itself.
                if (item.ID == SingletonBehaviour<CrossPromotion>.Instance.ID)
                {
                    continue;
                }

                // If we only want displays.
                if (onlyDisplayItems)
                {
                    if (item.Type != "game") // "game" defines displays.
                    {
                        continue;
                    }
                }

                // Allow for the item to be shown on the current platforms.
                switch (platform)
                {
                    case (RuntimePlatform.Android):
                        if (item.ShowOnAndroid == "true")
                        {
                            possibleItems.Add(item);
                        }
                        break;
                    case (RuntimePlatform.IPhonePlayer):
                        if (item.ShowOnIOS == "true")
                        {
                            possibleItems.Add(item);
                        }
                        break;
                    // On any platform other than Android or iOS, including the editor, every item
                    // passes the platform filter.
                    default:
                        possibleItems.Add(item);
                        break;
                }
            }

            // Add all the priorities up to figure out what's the sum.
            int totalPriority = 0;

            foreach(ItemData item in possibleItems)
            {
                totalPriority += Convert.ToInt32(item.Priority); // Convert from string to int.
            }

            // Randomize number between 0 and the sum of all priorities
            int randomInt = UnityEngine.Random.Range(0,totalPriority);

            int total = 0;

            // Iterate that random number from the combined priority value
            foreach(ItemData d in possibleItems)
            {
                total += Convert.ToInt32(d.Priority); // Convert from string to int.

                // If that iteration passes the range, that is the random data.
                if(randomInt < total)
                {
                    return d;
                }
            }

            // We did not find anything.
            if (m_debugEnabled)
            {
                Debug.LogWarning("Couldn't find a Cross Promo object!");
            }

            return null;
        }

        /// <summary>
        /// Essentially packs up the link data for the CrossPromotion object to use.
        /// </summary>
        /// <param name="link"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string[] GetLinkData(Link link, ItemData item)
        {
            string[] strings = new string[2];
            strings[0] = "Default";
            strings[1] = "www.promo.example";

            if (link.Type == "download")
            {
                strings[0] = "Download";
                // The Windows editor is treated as iOS here so links can be tried in the editor.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    strings[1] = item.URLDownloadIOS;
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    strings[1] = item.URLDownloadAndroid;
                }
            }
            else if (link.Type == "youtube")
            {
                strings[0] = "Watch Video";
                strings[1] = item.URLYoutube;
            }
            else if (link.Type == "facebook")
            {
                strings[0] = "Facebook";
                strings[1] = Data.URLFacebook;
            }
            else if (link.Type == "twitter")
            {
                strings[0] = "Twitter";
                strings[1] = Data.URLTwitter;
            }
            else
            {
                if (m_debugEnabled)
                {
                    Debug.LogWarning("Link Type not defined!");
                }
            }

            return strings;
        }
    }



}
