/*
 * Holds a single static countdown to the next free spin, shared by every instance. The countdown
 * lasts four hours, and FreeSpinActive is true once it reaches zero or below. An enabled instance
 * counts it down in Update and shows hours, minutes and seconds. On pause the time left is saved
 * to PlayerPrefs, and on resume it is reloaded minus the seconds away reported by TimeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerTimer : MonoBehaviour
{
   /// <summary>
   /// 4 × 60 × 60 = 14400 seconds. This is also the value used when nothing has been saved yet.
   /// </summary>
   private static float m_freeSpinCooldown = 4 * 60 * 60;
   private static string m_keyID = "SpinnerTimeLeft";

   public System.Action OnFreeSpinEnabled;
   
   public GameObject m_content;
   public Text m_hours;
   public Text m_minutes;
   public Text m_seconds;

   public static float TimeLeftForSpinInSeconds
   {
      get; private set;
   }

   public static bool FreeSpinActive
   {
      get { return (TimeLeftForSpinInSeconds <= 0); }
   }

   /// <summary>
   /// Must run after TimeManager's Awake has set SecondsSinceSuspend. Example: a first run with
   /// nothing saved gives 14400 − 0.
   /// </summary>
   public static void InitializeTime()
   {
      float secondsSinceSuspend = TimeManager.Instance.SecondsSinceSuspend;
      float timeLeft = PlayerPrefs.GetFloat(m_keyID, m_freeSpinCooldown);
      TimeLeftForSpinInSeconds = timeLeft - secondsSinceSuspend;
   }

   /// <summary>
   /// The pause handlers are attached only while this component is enabled, which is also the only
   /// time Update counts down.
   /// </summary>
   private void OnEnable()
   {
      TimeManager.OnApplicationPaused += OnPause;
      TimeManager.OnApplicationUnpaused += OnUnpause;
   }

   private void OnDisable()
   {
      TimeManager.OnApplicationPaused -= OnPause;
      TimeManager.OnApplicationUnpaused -= OnUnpause;
   }

   public void SetEnabled(bool enabled)
   {
      m_content.SetActive(enabled);
   }

   private void OnPause()
   {
      PlayerPrefs.SetFloat(m_keyID, TimeLeftForSpinInSeconds);
   }

   private void OnUnpause(int secondsSinceSuspend)
   {
      float timeLeft = PlayerPrefs.GetFloat(m_keyID, m_freeSpinCooldown);
      TimeLeftForSpinInSeconds = timeLeft - secondsSinceSuspend;
   }

   private void Update()
   {
      // The value keeps falling below zero. FreeSpinActive only checks for less than or equal to
      // zero.
      TimeLeftForSpinInSeconds -= Time.deltaTime;
      SetTime((int)TimeLeftForSpinInSeconds);
   }

   public void SetTime(int seconds)
   {
      m_hours.text = TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Hours);
      m_minutes.text = " " + TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Minutes);
      m_seconds.text = " " + TimeFormat.GetTimeAsString(seconds, TimeFormat.Type.Seconds);
   }

   public void ResetTimer()
   {
      TimeLeftForSpinInSeconds = m_freeSpinCooldown;
      PlayerPrefs.SetFloat(m_keyID, m_freeSpinCooldown);
   }

   public static void SetTimerToZero()
   {
      TimeLeftForSpinInSeconds = 0;
      PlayerPrefs.SetFloat(m_keyID, TimeLeftForSpinInSeconds);
   }
}
