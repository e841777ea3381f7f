/*
 * Each frame, shows the target UI controller's current fade type and fade alpha as strings in two
 * text fields. With no target set, the texts are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class BlackFadeDebugger : MonoBehaviour
{
  public UIController m_targetController;
  public Text m_txtBlackFadeStatus;
  public Text m_txtBlackFadeAlpha;

  // Use this for initialization
  void Start()
  {
  }


  // Update is called once per frame
  void Update()
  {
    if (m_targetController != null)
    {
      UIController.FadeInfo fadeInfo = m_targetController.GetFadeInfo();
      m_txtBlackFadeStatus.text = fadeInfo.GetCurrentFadeType().ToString();
      m_txtBlackFadeAlpha.text = fadeInfo.GetCurrentFadeAlpha().ToString();
    }
  }
}
