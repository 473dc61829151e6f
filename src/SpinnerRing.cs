/*
 * Models one ring of the spinner as a Rigidbody that turns about z. Initialize writes a label into
 * each slot and starts a coroutine that adds a small torque every frame. Spin adds a random
 * impulse, and IsSpinning reports whether the ring is still moving. GetPrizeIndex,
 * ValidForTickAudio and Stabilize split the z angle into eight 45° sectors offset by 22.5°. SetDim
 * turns the full or hole overlay on or off according to the ring's Top/Bottom type.
 */
using UnityEngine;
using System.Collections;

public class SpinnerRing : MonoBehaviour 
{
   public Type m_type;
   private Rigidbody m_rb;
   public Spinner.State m_afterState;

   public Vector2 m_forceMinMax;
   public float m_idleForce;

   public SpinnerSlot[] m_slots;

   public GameObject m_dimFull;
   public GameObject m_dimHole;

   private Coroutine m_idleRoutine;
   private int m_lastIndex;


   /// <summary>
   /// Shared by both public overloads. It caches the Rigidbody, raises the angular-speed cap well
   /// above Unity's default of 7 rad/s, and starts idling. Spin, Stop and IsSpinning all need it to
   /// have run first.
   /// </summary>
   void Initialize()
   {
      m_rb = GetComponent<Rigidbody>();
      m_rb.maxAngularVelocity = 10000f;

      Idle();
   }

   /// <summary>
   /// Each slot i reads multipliers[i], so the array needs at least as many entries as there are
   /// slots. Example: 3 becomes the label "3X".
   /// </summary>
   public void Initialize(int[] multipliers)
   {
      Initialize();

      for (int i = 0; i < m_slots.Length; i++)
      {
         m_slots[i].Initialize(multipliers[i] + "X");
      }
   }

   /// <summary>
   /// Each slot i shows prizes[i].CoinPrize in abbreviated form, so the array needs at least as
   /// many entries as there are slots.
   /// </summary>
   public void Initialize(Spinner.Prize[] prizes)
   {
      Initialize();

      for (int i = 0; i < m_slots.Length; i++)
      {
         m_slots[i].Initialize(StringFormats.AbbreviateNumber(prizes[i].CoinPrize));
      }
   }

   public void RandomizeRotation()
   {
      StartCoroutine(RandomizeRotationDelay());
   }

   /// <summary>
   /// After a 0.1-second wait, sets a random z angle in [0, 360) and keeps the x and y angles.
   /// </summary>
   IEnumerator RandomizeRotationDelay()
   {
      yield return new WaitForSeconds(0.1f);

      Vector3 rot = transform.eulerAngles;      
      transform.rotation = Quaternion.Euler(rot.x, rot.y, Random.Range(0, 360f));
   }

   public void Idle()
   {
      // Stopping first ends the previous idle coroutine, so only one of them keeps pushing the
      // ring.
      Stop();
      m_idleRoutine = StartCoroutine(IdleRoutine());
   }

   IEnumerator IdleRoutine()
   {
      while (true)
      {
         // Runs every frame, so it is scaled by the frame's time and idle drift is the same at any
         // frame rate.
         m_rb.AddTorque(Vector3.forward * m_idleForce * Time.deltaTime, ForceMode.Acceleration);
         yield return null;
      }
   }

   /// <summary>
   /// Adds an impulse picked from [m_forceMinMax.x, m_forceMinMax.y] on top of the current angular
   /// velocity. The idle coroutine is not stopped here.
   /// </summary>
   public void Spin()
   {
      float force = Random.Range(m_forceMinMax.x, m_forceMinMax.y);
      m_rb.AddTorque(Vector3.forward * force, ForceMode.Impulse);
   }
   
   /// <summary>
   /// Ends idling and zeroes the angular velocity. The ring stays still until Idle or Spin is
   /// called.
   /// </summary>
   public void Stop()
   {
      if (m_idleRoutine != null)
      {
         StopCoroutine(m_idleRoutine);
      }
      m_rb.angularVelocity *= 0;
   }

   public bool IsSpinning()
   {
      // Any angular speed of 0.03 rad/s or less counts as stopped.
      return (m_rb.angularVelocity.magnitude > 0.03f);
   }

   public int GetPrizeIndex()
   {
      // Adds 22.5° so that each 45° sector is centred on a multiple of 45°. Example: z = 100 gives
      // 122.5, then 122.5 / 45 ≈ 2.72, which rounds up to 3. The result runs from 1 to 8, and is 0
      // only when the shifted angle is exactly 0.
      float rot = transform.eulerAngles.z + 22.5f;
      rot %= 360; // 0 --- 360

      // 0  --- 45   == 1 
      // 45 --- 90   == 2
      // 90 --- 135  == 3
      // 135 --- 180 == 4
      // 180 --- 225 == 5
      // 225 --- 270 == 6
      // 270 --- 315 == 7
      // 315 --- 360 == 8

      int prizeIndex = Mathf.CeilToInt(rot / 45);

      return prizeIndex;
   }

   public bool ValidForTickAudio()
   {
      // Uses floor instead of ceiling, so sectors run 0 to 7. The method returns true only on the
      // call where the sector differs from the previous call, which gives one tick per slot
      // passed. m_lastIndex starts at 0.
      int slotIndex = (Mathf.FloorToInt((transform.eulerAngles.z + 22.5f) / 45) % 8);
      if (slotIndex != m_lastIndex)
      {
         m_lastIndex = slotIndex;
         return true;
      }

      return false;
   }

   public void Stabilize()
   {
      // Turns the sector back into the angle at its centre. Example: index 3 gives 3 × 45 − 45 =
      // 90°. Index 0 gives −45, which C#'s % keeps as −45, the same rotation as 315°.
      float rot = GetPrizeIndex() * 45 - 45f;
      rot %= 360;
      
      StartCoroutine(RotateTo(rot));
   }

   /// <summary>
   /// Each frame blends the rotation toward the target by t, while t grows by deltaTime. Over about
   /// one second this eases the ring onto the target z angle and keeps x and y.
   /// </summary>
   IEnumerator RotateTo(float targetRot)
   {
      float lerpScale = 1f;
      float t = 0f;

      while (t <= 1f)
      {
         Vector3 rot = transform.eulerAngles;
         Quaternion tempRot = Quaternion.Euler(rot.x, rot.y, targetRot);
         transform.rotation = Quaternion.Lerp(transform.rotation, tempRot, t);
         t += Time.deltaTime / lerpScale;

         yield return null;
      }
   }

   /// <summary>
   /// The Bottom_ and Top_ modes apply their overlay only to a ring of that type and clear both
   /// overlays on the other ring.
   /// </summary>
   public void SetDim(Spinner.Dim dim)
   {
      switch (dim)
      {
         case Spinner.Dim.None:
            m_dimHole.SetActive(false);
            m_dimFull.SetActive(false);
         break;

         case Spinner.Dim.All_Full:
            m_dimHole.SetActive(false);
            m_dimFull.SetActive(true);
         break;

         case Spinner.Dim.All_Holes:
            m_dimHole.SetActive(true);
            m_dimFull.SetActive(false);
         break;

         case Spinner.Dim.Bottom_Full:
            bool isBottom = (m_type == Type.Bottom);
            if (isBottom)
            {
               m_dimHole.SetActive(false);
               m_dimFull.SetActive(true);
            }
            else
            {
               m_dimHole.SetActive(false);
               m_dimFull.SetActive(false);
            }
         break;

         case Spinner.Dim.Bottom_Hole:
            isBottom = (m_type == Type.Bottom);
            if (isBottom)
            {
               m_dimHole.SetActive(true);
               m_dimFull.SetActive(false);
            }
            else
            {
               m_dimHole.SetActive(false);
               m_dimFull.SetActive(false);
            }
         break;

         case Spinner.Dim.Top_Full:
            bool isTop = (m_type == Type.Top);
            if (isTop)
            {
               m_dimHole.SetActive(false);
               m_dimFull.SetActive(true);
            }
            else
            {
               m_dimHole.SetActive(false);
               m_dimFull.SetActive(false);
            }
         break;

         case Spinner.Dim.Top_Hole:
            isTop = (m_type == Type.Top);
            if (isTop)
            {
               m_dimHole.SetActive(true);
               m_dimFull.SetActive(false);
            }
            else
            {
               m_dimHole.SetActive(false);
               m_dimFull.SetActive(false);
            }
         break;
      }
   }

   public enum Type
   { 
      Top,
      Bottom
   }

}
