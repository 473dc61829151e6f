/*
 * Shows the current SC balance. It refreshes on every change event while enabled and once on each
 * enable, so the text is current after the indicator has been hidden.
 */
using UnityEngine.UI;
using UnityEngine;

public class ResourceIndicator : MonoBehaviour
{
    public Text m_text;
    
    void Start()
    {
        m_text.text = ResourceManager.CurrentSCAmount.ToString();
    }

    void OnEnable()
    {
        ResourceManager.OnSCAmountChanged += OnSCChanged;
        OnSCChanged();
    }

    void OnDisable()
    {
        ResourceManager.OnSCAmountChanged -= OnSCChanged;  
    }

    private void OnSCChanged()
    {
        m_text.text = ResourceManager.CurrentSCAmount.ToString();
    }
}
