/*
 * Picks a random loading tip. The general tips are always in the pool, and the dash tips join it
 * only after SaveData reports that a dash level has been completed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tips : MonoBehaviour 
{
   public static string[] TipList =
   {
      "Any purchase removes ads!",
      "Finish Missions to earn Stars.",
      "Try new characters!",
      "Tap fast -> go fast.",
      "Skip cutscenes by tapping.",
      "Collect Sugar, it's good!",
      "Hopefully you're having fun. :)",
      "Take your time, there's no rush (usually)",
   };

   public static string[] TipDash =
   {
      "You can Dash by Swiping!",
      "Tried Unlimited Dash yet?",
      "Some places you can only reach with Dash.",
      "Break obstacles by Dashing!",
   };
 
   public static string GetRandomTip()
   {
      List<string> tips = new List<string>();
      
      for (int i = 0; i < TipList.Length; i++)
      {
         tips.Add(TipList[i]);
      }

      if (SaveData.HasDashLevelCompleted())
      {
         for (int i = 0; i < TipDash.Length; i++)
         {
            tips.Add(TipDash[i]);
         }
      }

      // The upper bound of the int overload is excluded. Example: 8 + 4 = 12 tips gives an index
      // from 0 to 11, each equally likely.
      int randomNum = Random.Range(0, tips.Count);

      return tips[randomNum];
   }
}
