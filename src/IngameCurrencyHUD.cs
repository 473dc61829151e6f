/*
 * Shows the player's SC total in a HUD panel and animates collected currency. Each CollectSC call
 * spawns a prefab that flies to the SC icon, then refreshes the total and plays a highlight. The
 * panel appears on the first collection and hides once its timer runs out, while m_visible
 * prevents a second show sequence from starting while it is up. Live updates from ResourceManager
 * are subscribed only after OnGameOver and removed when the object is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IngameCurrencyHUD : MonoBehaviour
{
    public Text m_scAmountText;
    public GameObject m_scContent;
    public Animation m_scParentAnimator;
    public Animation m_scHighlightAnimator;
    public AnimationClip m_highlightClip;
    public AnimationClip m_scClipAppear;
    public AnimationClip m_scClipDisappear;
    public GameObject m_scPrefab;
    public RectTransform m_scIcon;

    public GameObject m_moreButton;
    public GameObject m_iapStoreInputArea;

    public float m_animSpeed;

    private bool m_visible;
    private float m_delay;

    private RectTransform m_parentRect;
    
    private void Start()
    {
        m_parentRect = GetComponent<RectTransform>();
        m_scContent.SetActive(false);
        // The total is read once here; after that it changes only through UpdateCurrencyText.
        m_scAmountText.text = ResourceManager.CurrentSCAmount.ToString();

        m_moreButton.SetActive(false);
        m_iapStoreInputArea.SetActive(false);
    }

    public void OnGameOver()
    {
        ResourceManager.OnSCAmountChanged += UpdateCurrencyText;
    }

    private void OnDisable()
    {
        ResourceManager.OnSCAmountChanged -= UpdateCurrencyText;
    }

    public void ShowCurrencyButton()
    {
        m_moreButton.SetActive(true);
        m_iapStoreInputArea.SetActive(true);
    }

    public void CollectSC()
    {
        // ShowSequence reads m_delay every frame, so each collection while the panel is visible
        // extends the hide time by one second. For example, a collect at 0 s sets m_delay to 3, a
        // second collect at 1 s raises it to 4, and the panel hides at about 4 s.
        m_delay++;
        StartCoroutine(AnimationSequence());

        // If not Shown, start the sequence
        if (m_visible == false)
        {
            StartCoroutine(ShowSequence());
        }
    }
    
    private IEnumerator AnimationSequence()
    {
        GameObject obj = Instantiate(m_scPrefab, Vector3.zero, Quaternion.identity);
        // The coin is parented under the HUD and placed at its local origin, so the flight always
        // starts from the panel's pivot.
        obj.transform.SetParent(m_parentRect);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        Vector3 startPos = obj.transform.position;
        float progress = 0;
        // Progress grows by deltaTime times m_animSpeed, so with m_animSpeed 2 the flight lasts
        // about half a second. The icon position is re-read every frame, so the coin follows the
        // icon if it moves.
        while (progress <= 1)
        {
            obj.transform.position = Vector3.Lerp(startPos, m_scIcon.position, progress);
            progress += Time.deltaTime * m_animSpeed;
            yield return null;
        }

        Destroy(obj);

        // The total updates only when each coin lands, not when CollectSC is called.
        UpdateCurrencyText();
    }

    private IEnumerator ShowSequence()
    {
        Show();

        m_delay = 3f;

        float t = 0f;
        while (t <= m_delay)
        {
            t += Time.deltaTime;
            yield return null;
        }

        Hide();
    }
    
    private void UpdateCurrencyText()
    {
        m_scAmountText.text = ResourceManager.CurrentSCAmount.ToString();
        m_scHighlightAnimator.Play(m_highlightClip.name);
    }

    public void Show()
    {
        m_visible = true;
        m_scContent.SetActive(true);
        m_scParentAnimator.Play(m_scClipAppear.name);
    }

    private void Hide()
    {        
        // Only the disappear clip plays and m_scContent is left active; Show activates it again
        // anyway.
        m_scParentAnimator.Play(m_scClipDisappear.name);
        m_visible = false;
    }
}
