/*
 * Runs the spinner screen. Open shows the content, plays the appear clip and audio, and hides the
 * main page buttons. InitializeState then moves the page through its spin states by switching
 * buttons, dim overlays, highlights and the swipe tutorial. A prize spin or a multiplier spin is
 * unlocked either by a free spin from SpinnerTimer or by a rewarded ad, and the ad's success
 * callback moves the page to the matching waiting state. While the spinner is active, Update turns
 * one horizontal drag per press into a spin of the bottom or top ring. Close plays the disappear
 * clip and turns the content off once no clip is playing.
 */
using UnityEngine;
using System.Collections;

public class SpinnerPage : SingletonBehaviour<SpinnerPage>
{
   public Spinner m_spinner;
   public GameObject m_content;

   [Header("Animations")]
   public Animation m_animator;
   public AnimationClip m_appearClip;
   public AnimationClip m_disappearClip;
   


   [Header("Buttons")]
   public GameObject m_buttonSpin;
   public GameObject m_buttonBonusSpin;
   public SpinnerButtonCollect m_buttonCollect;
   public GameObject m_buttonClose;

   [Header("Tutorials")]
   public GameObject m_swipeTutorial;
   public Transform m_swipeFinger;

   [Header("Misc")]
   public GameObject m_adFailedPopup; 

   private SpinnerTimer m_spinTimer;
   private SpinnerOpenButton m_openSpinnerButton;
   private SpinnerAudio m_audio;
   /// <summary>
   /// Set to Prize in the Initial state and to Multiplier in AfterSpin. The ad handlers and
   /// CloseAdResult use it to pick the ad placement and the state to return to.
   /// </summary>
   private Spinner.SpinType m_currentSpinType;

   /// <summary>
   /// Whether a free spin was already available when the page opened. CheckFreeSpinWhenActive
   /// compares against it so that a cooldown ending while the page is open resets the page only
   /// once.
   /// </summary>
   private bool m_hadFreeSpin;

   private bool m_down;
   private bool m_wasDown;
   private Vector3 m_downPos;
   private bool m_swiped;
   /// <summary>
   /// The drag distance, in Input.mousePosition units (screen pixels), that a press must cover
   /// before it counts as a swipe.
   /// </summary>
   private float m_swipeThreshold = 40f;


   /// <summary>
   /// Must run before Open or Update, because both use the components cached here. The open-spinner
   /// button is found by a scene search and may be absent, which is why it is checked here.
   /// </summary>
   public void Initialize()
   {
      m_spinner._Active = false;

      m_spinTimer = GetComponent<SpinnerTimer>();
      m_audio = GetComponentInChildren<SpinnerAudio>(true);
      m_openSpinnerButton = FindObjectOfType<SpinnerOpenButton>();

      if (m_openSpinnerButton != null)
      {
         m_openSpinnerButton.SetNotificationEnabled(SpinnerTimer.FreeSpinActive);
      }
   }

   public void Open()
   {
      // Clears any ad callbacks that were registered before, so that only the callbacks this page
      // sets later can fire.
      AdManager.RemoveCallbacks();

      m_spinner._Active = true;
      // Records whether the free spin was already available at opening, so CheckFreeSpinWhenActive
      // does not react to a spin that was ready from the start.
      m_hadFreeSpin = SpinnerTimer.FreeSpinActive;
      m_content.SetActive(true);
      m_animator.Play(m_appearClip.name);
      
      m_spinner.OnPageOpen();
      m_audio.PlayAppear();
      InitializeState(Spinner.State.Initial);
      
      MainMenu.Instance.MainPage.HideButtons();
   }

   /// <summary>
   /// collectPrize is read only by AfterSpin and AfterBonusSpin. A value of zero or less leaves the
   /// collect button's amount as it was.
   /// </summary>
   public void InitializeState(Spinner.State state, int collectPrize = 0)
   {
      // The close button is hidden first. Only Initial and WaitingForPrizeSpin turn it back on, so
      // it stays hidden for the rest of the multiplier and bonus flow.
      m_buttonClose.SetActive(false);

      m_spinner._State = state;
      
      switch (state)
      {
         case Spinner.State.Initial:
            m_buttonBonusSpin.SetActive(false);
            m_buttonCollect.gameObject.SetActive(false);
            m_spinner.SetDim(Spinner.Dim.Bottom_Full);
            m_spinner.SetHighlight(Spinner.Highlight.Prize);
            m_buttonClose.SetActive(true);

            // With a free spin ready, the call recurses straight into WaitingForPrizeSpin, which
            // overwrites _State. The dim and highlight set just above stay in place.
            if (SpinnerTimer.FreeSpinActive)
            {
               InitializeState(Spinner.State.WaitingForPrizeSpin);
            }
            else
            {
               m_spinTimer.SetEnabled(true);
               m_swipeTutorial.SetActive(false);
            }

            // Runs after the recursive call returns, so both branches leave the spin type as
            // Prize.
            m_currentSpinType = Spinner.SpinType.Prize;

         break;

         case Spinner.State.WaitingForPrizeSpin:
            m_spinTimer.SetEnabled(false);
            m_buttonBonusSpin.SetActive(false);
            m_buttonCollect.gameObject.SetActive(false);
            StartCoroutine(WaitAndShowSwipe());
            // The finger's x scale is 1 here and -1 in WaitingForMultiplierSpin, which mirrors the
            // swipe hint for the other direction.
            m_swipeFinger.localScale = new Vector3(1f, 1f, 1f);
            m_buttonClose.SetActive(true);
         break;

         case Spinner.State.AfterSpin:
            m_buttonBonusSpin.SetActive(true);
            m_buttonCollect.gameObject.SetActive(true);
            m_spinner.SetHighlight(Spinner.Highlight.Multiplier);
            m_spinner.SetDim(Spinner.Dim.Top_Hole);
            // The arrow plays only when an amount was passed in. Returning here from a failed ad
            // passes zero, so the existing collect amount is kept.
            if (collectPrize > 0)
            {
               m_buttonCollect.Initialize(collectPrize);
               m_spinner.m_arrow.Play();
            }
            m_currentSpinType = Spinner.SpinType.Multiplier;
            break;

         case Spinner.State.WaitingForMultiplierSpin:
            m_buttonBonusSpin.SetActive(false);
            m_buttonCollect.gameObject.SetActive(false);
            StartCoroutine(WaitAndShowSwipe());
            m_swipeFinger.localScale = new Vector3(-1f, 1f, 1f);
            m_buttonClose.SetActive(false);
         break;

         case Spinner.State.AfterBonusSpin:
            m_buttonBonusSpin.SetActive(false);
            m_buttonCollect.gameObject.SetActive(true);
            m_spinner.SetHighlight(Spinner.Highlight.Full);
            m_spinner.m_arrow.gameObject.SetActive(false);
            m_spinner.SetDim(Spinner.Dim.All_Holes);
            if (collectPrize > 0)
            {
               m_buttonCollect.Initialize(collectPrize);
            }
         break;

         case Spinner.State.Spinning:
            m_swipeTutorial.SetActive(false);
            m_buttonBonusSpin.SetActive(false);
            m_buttonCollect.gameObject.SetActive(false);
            m_openSpinnerButton.SetNotificationEnabled(false);
            // Starting any spin restarts the four-hour cooldown, which uses up a free spin or a
            // spin earned from an ad.
            m_spinTimer.ResetTimer();
         break;

      }

   }

   /// <summary>
   /// Waits one second before showing the tutorial. If a spin has started during the wait, the
   /// tutorial stays hidden.
   /// </summary>
   private IEnumerator WaitAndShowSwipe()
   {
      yield return new WaitForSeconds(1f);
      if (m_spinner._State == Spinner.State.Spinning) yield break;
      m_swipeTutorial.SetActive(true);
   }

   public void ActivateSpinThroughVideo()
   {
      m_swipeTutorial.SetActive(false);
      m_buttonBonusSpin.SetActive(false);
      m_buttonCollect.gameObject.SetActive(false);

      // In the Windows editor no ad is shown, and the success path runs at once.
      if (Application.platform == RuntimePlatform.WindowsEditor)
      {
         OnVideoSuccess();
         return;
      }

      // The callbacks are registered before the ad is requested, so a result that arrives
      // immediately is still handled.
      AdManager.SetCallbacks(OnVideoSuccess, OnVideoFailed);
      if (m_currentSpinType == Spinner.SpinType.Prize)
      {
         AdManager.ShowRewardedAd(AdManager.AdPlacement.Spin);
      }
      else if (m_currentSpinType == Spinner.SpinType.Multiplier)
      {
         AdManager.ShowRewardedAd(AdManager.AdPlacement.BonusSpin);
      }

   }

   /// <summary>
   /// Moves to the waiting state for the current spin type. It then zeroes the shared timer, which
   /// makes FreeSpinActive true until the spin calls ResetTimer.
   /// </summary>
   void OnVideoSuccess()
   {
      if (m_currentSpinType == Spinner.SpinType.Prize)
      {
         InitializeState(Spinner.State.WaitingForPrizeSpin);
      }
      else if (m_currentSpinType == Spinner.SpinType.Multiplier)
      {
         InitializeState(Spinner.State.WaitingForMultiplierSpin);
      }
      
      AdManager.RemoveCallbacks();
      SpinnerTimer.SetTimerToZero();
   }
   
   /// <summary>
   /// Shows the failure popup. CloseAdResult hides the popup and restores the state that the ad was
   /// requested from.
   /// </summary>
   void OnVideoFailed()
   {
      m_adFailedPopup.SetActive(true);
      AdManager.RemoveCallbacks();
   }
   
   public void CloseAdResult()
   {
      if (m_currentSpinType == Spinner.SpinType.Prize)
      {
         InitializeState(Spinner.State.Initial);
      }
      else if (m_currentSpinType == Spinner.SpinType.Multiplier)
      {
         InitializeState(Spinner.State.AfterSpin);
      }
      
      m_adFailedPopup.SetActive(false);
   }

   public void Close()
   {
      m_spinner._Active = false;
      m_buttonBonusSpin.SetActive(false);
      m_buttonCollect.gameObject.SetActive(false);
      m_swipeTutorial.SetActive(false);
      m_animator.Play(m_disappearClip.name);
      m_audio.PlayDisappear();

      MainMenu.Instance.MainPage.ShowButtons();

      // The coroutine keeps the content visible until the disappear clip has finished.
      StartCoroutine(CloseSequence());
   }

   IEnumerator CloseSequence()
   {
      while (m_animator.isPlaying)
      {
         yield return null;
      }

      m_content.SetActive(false);
   }

   /// <summary>
   /// Called every frame while the page is active. It catches the cooldown reaching zero with the
   /// page open and resets to Initial, which then continues to WaitingForPrizeSpin.
   /// </summary>
   private void CheckFreeSpinWhenActive()
   {
      if (SpinnerTimer.FreeSpinActive && !m_hadFreeSpin)
      {
         InitializeState(Spinner.State.Initial);
         m_hadFreeSpin = true;
      }
   }

   private void Update()
   {
      if (!m_spinner._Active) return;

      CheckFreeSpinWhenActive();

      m_down = Input.GetMouseButton(0);

      // The first frame of a press stores the start point and re-arms the swipe.
      if (m_down && !m_wasDown)
      {
         m_downPos = Input.mousePosition;
         m_wasDown = true;
         m_swiped = false;
      }

      if (m_down)
      {
         // The direction points from the current position back to the start, so a drag to the
         // right has a negative x. Example: start (100,200), now (160,210). The difference is
         // (-60,-10), its length is about 60.8, which is at least 40, and |x| > |y| with x < 0, so
         // this is a Right swipe and SpinTop runs.
         Vector3 dir = (m_downPos - Input.mousePosition).normalized;
         if ((m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold) 
         {
            // Only one swipe counts per press. A drag that is mostly vertical also uses up the
            // press, even though it spins nothing.
            if (!m_swiped)
            {
               m_swiped = true;

               if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
               {
                  if (dir.x > 0)
                  {
                     Swipe(SwipeDirection.Left);
                  }
                  else
                  {
                     Swipe(SwipeDirection.Right);
                  }
               }
            }
         }
      }

      // Releasing the button clears the press state, so the next press records a new start point.
      if (Input.GetMouseButtonUp(0))
      {
         m_down = false;
         m_wasDown = false;
         m_swiped = false;
      }
   }

   private void Swipe(SwipeDirection dir)
   {
      if (dir == SwipeDirection.Left)
      {
         m_spinner.SpinBottom();
      }
      else if (dir == SwipeDirection.Right)
      {
         m_spinner.SpinTop();
      }
   }

   public enum SwipeDirection
   {
      Left,
      Right
   }
}
