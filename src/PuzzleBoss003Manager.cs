/*
 * Drives a boss that alternates between two marked positions and fires a projectile at the player
 * each time it switches. Initialize starts MovementSequence, whose loop never exits. It counts
 * time only while the boss is chasing, standing still and the game is in play. After
 * m_positionChangeInterval seconds it toggles the target and shoots. The AI follows
 * m_positionDummy, one object created in Start and moved onto the chosen marker. Finish plays the
 * win sequence on its own, and GetHit only forwards to the AI.
 */
using System.Collections;
using UnityEngine;

public class PuzzleBoss003Manager : MonoBehaviour
{
    [Header("Boss parameters:")]
    public float m_positionChangeInterval = 10f;
    public Transform[] m_bossPositions;
    GameObject m_positionDummy;
    /// <summary>
    /// Starts at 1, so the first target set after the opening wait is the second marker.
    /// </summary>
    int m_currentPositionIndex = 1;

    public EnemyFollower m_bossAI;
    public Collider m_bossDeathCollider;
    public GameObject m_bossDeathTrigger;

    public ProjectileSpawner m_projectileSpawner;

    [Header("Other:")]
    public Animation m_goalAnimator;
    public VariateAnimationSpeed m_goalAnimVariator;
    public AnimationClip m_goalLowerDown;
    public GameObject m_goalGameObject;
    public GameObject m_rope;
    public AudioClipData m_musicAfterWin;

    #region Unity Methods
    void Start()
    {
        this.m_positionDummy = new GameObject("BossPositionDummy");
        this.m_positionDummy.transform.position = this.m_bossPositions[0].transform.position;
    }
    #endregion

    #region Public
    public void Initialize()
    {
        StartCoroutine(this.MovementSequence());
    }

    IEnumerator MovementSequence()
    {
        /* START THE FIRST CYCLE, WAIT A COUPLE SECONDS TO TEXT */
        yield return new WaitForSeconds(3f);

        this.SetBossTargetPerIndex(this.m_currentPositionIndex);
        float neededSeconds = 0f;

        while (true) {

            // If the player dodged the enemy and the enemy has stopped, wait until the enemy is back chasing
            if (!this.m_bossAI.IsChasing) {
                // The death trigger is off whenever the boss is not chasing and turns back on as
                // soon as it is.
                this.m_bossDeathTrigger.SetActive(false);
                yield return null;
                continue;
            }

            this.m_bossDeathTrigger.SetActive(true);

            // Is in the moment for reposition the boss
            if (neededSeconds >= this.m_positionChangeInterval) {
                // Incrementing and then taking modulo 2 toggles the index from 1 to 0 and from 0
                // to 1, so only the first two markers are ever used.
                this.m_currentPositionIndex++;
                this.m_currentPositionIndex %= 2;
                this.SetBossTargetPerIndex(this.m_currentPositionIndex);
                this.m_projectileSpawner.ShootWithForce(this.CalculateProjectileForce());

                neededSeconds = 0f;
                // The 2 second pause after a switch is not counted toward the next interval,
                // because the timer was just reset.
                yield return new WaitForSeconds(2f);
                continue;
            }

            // Discount time regarding to variables
            if (this.m_bossAI.IsMoving || SingletonBehaviour<GameManager>.Instance.GameState != GameState.Ingame) {
                yield return null;
                continue;
            }

            // Discount and wait a frame
            neededSeconds += Time.deltaTime;
            yield return null;
        }
    }

    public void GetHit()
    {
        m_bossAI.GetHit();
    }

    public void Finish()
    {
        StartCoroutine(this.FinishSequence());
    }

    IEnumerator FinishSequence()
    {
        // Boss death actions
        SingletonBehaviour<PlayerCharacter>.Instance.StopForceMove();
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(false);

        m_goalAnimator.Play(m_goalLowerDown.name);
        m_goalAnimVariator.SetSpeed(1f);

        SingletonBehaviour<AudioManager>.Instance.PlayMusic(this.m_musicAfterWin);
        ReportMissionProgress();

        yield return new WaitForSeconds(3f);

        m_rope.SetActive(false);
        m_goalGameObject.transform.parent = null;
        SingletonBehaviour<UserInput>.Instance.SetInputEnabled(true);
    }

    void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1), 1);
    }

    /// <summary>
    /// The horizontal part points from the spawn node toward the player, with length 0.94 times
    /// their distance. The vertical part is 1.88 times the normalized height difference, scaled the
    /// same way, and points upward when the node is above the player. The result is not
    /// renormalized. Example: a distance of 10 and a player-to-node direction of (0.8, 0.6, 0) give
    /// (-7.52, 10.60, 0).
    /// </summary>
    Vector3 CalculateProjectileForce()
    {
        Vector3 ownPos  = this.m_projectileSpawner.m_projectileSpawnNode.position;
        float force     = Vector3.Distance(SingletonBehaviour<PlayerCharacter>.Instance.transform.position, ownPos);
        Vector3 direction
                   = (ownPos - SingletonBehaviour<PlayerCharacter>.Instance.transform.position).normalized;

        float forceFactorChange
                        = 0.94f;
        float forceChanged
                   = force * forceFactorChange;

        // Ease the height from the projectile
        direction.y     = -(direction.y * forceFactorChange * 2f);

        return -direction * forceChanged;
    }

    /// <summary>
    /// The marker's position is copied into the dummy, so the AI always follows that one dummy
    /// transform rather than the marker itself.
    /// </summary>
    void SetBossTargetPerIndex(int index)
    {
        this.m_positionDummy.transform.position = this.m_bossPositions[index].transform.position;
        this.m_bossAI.SetTargetExternally(this.m_positionDummy.transform);
    }
    #endregion
}
