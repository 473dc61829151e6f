/*
 * Measures time spent away from the app. Pausing raises OnApplicationPaused and then saves a UTC
 * timestamp. Resuming computes the whole seconds since that timestamp and passes them to
 * OnApplicationUnpaused. Awake computes the same figure on a cold start.
 */
using UnityEngine;
using System;
using System.Globalization;

public class TimeManager : SingletonBehaviour<TimeManager> 
{
   public static System.Action<int> OnApplicationUnpaused;
   public static System.Action OnApplicationPaused;

   public int SecondsSinceSuspend
   {
      get; private set;
   }

   public override void Awake()
   {
      base.Awake();

      // With no saved timestamp, SecondsSinceSuspend stays 0.
      if (PlayerPrefs.HasKey("SuspendTimeStamp"))
      {
         DateTime time = ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp"));
         SecondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, time);
      }
   }

   public void SaveCurrentTimeStamp()
   {
      // Stored in the round-trip format, which reads the same whatever the device's region or
      // language.
      PlayerPrefs.SetString("SuspendTimeStamp", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
   }

   int SecondsBetweenDateTimes(DateTime dt1, DateTime dt2)
   {
      // The cast truncates toward zero. The result is negative if the device clock has moved back.
      return (int)dt1.Subtract(dt2).TotalSeconds;
   }

   DateTime ConvertStringToDateTime(string str)
   {
      // An empty stored value counts as now, which gives zero seconds away.
      if (str == string.Empty) return DateTime.UtcNow;
      DateTime time;
      if (DateTime.TryParseExact(str, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time)) return time;
      // A timestamp saved before in the device's own format; one that no longer reads counts as now.
      return DateTime.TryParse(str, out time) ? time : DateTime.UtcNow;
   }

   public void OnApplicationPause(bool paused)
   {
      if (paused)
      {
         if (OnApplicationPaused != null)
         {
            OnApplicationPaused();
         }

         SaveCurrentTimeStamp();
      }
      else
      {
         // The first resume ever only clears the flag. It raises no event and leaves
         // SecondsSinceSuspend unchanged.
         bool isFirstLaunch = PlayerPrefsX.GetBool("IsFirstLaunchEver", true);
         if (isFirstLaunch)
         {
            PlayerPrefsX.SetBool("IsFirstLaunchEver", false);
            return;
         }
   
         SecondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp")));

         if (OnApplicationUnpaused != null)
         {
            OnApplicationUnpaused(SecondsSinceSuspend);
         }
      }
   }
}
