/*
 * Keeps one dialog prefab and at most one active dialog in static fields, so any code can open a
 * dialog through static calls. GetDialog instantiates, fills and focuses a box and records it. The
 * box clears that record itself when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BasicDialogBoxManager : MonoBehaviour
{
    public GameObject m_BasicDialogPrefab;
    /// <summary>
    /// Taken from the first manager that wakes; later managers keep the existing reference.
    /// </summary>
    protected static GameObject m_BasicDialogPrefabReference;
    protected static BasicDialogBox m_activeDialogBox;

    public static BasicDialogBox activeDialogBox
    {
      get { return m_activeDialogBox;}
    }

    void Awake()
    {
      if (m_BasicDialogPrefabReference == null)
      {
        m_BasicDialogPrefabReference = m_BasicDialogPrefab;
      }

      // Each manager's Awake forgets any recorded box.
      m_activeDialogBox = null;
    }

    public static bool DialogBoxActive()
    {
      return (m_activeDialogBox != null);
    }

    public static BasicDialogBox GetDialog(string bodyText, bool withCancel, bool autoClose = true, string title = null)
    {
      // Only one dialog at a time: a second call logs an error and returns null, so callers must
      // check the result.
      if (m_activeDialogBox != null)
      {
        Debug.LogError("BasicDialogBoxManager: ERROR: dialog box is already active");
        return null;
      }
      
      GameObject newBox = Instantiate(m_BasicDialogPrefabReference);
      BasicDialogBox newBasicDialogBox = newBox.GetComponent<BasicDialogBox>();
        
      // Populate must run first because it sets the cancel button's active state, which
      // SelectDefaultButton reads.
      newBasicDialogBox.Populate(title, bodyText, withCancel, autoClose);
      SelectDefaultButton(newBasicDialogBox);

      m_activeDialogBox = newBasicDialogBox;
      Debug.Log("BasicDialogBoxManager: active dialog box set to " + m_activeDialogBox);

      return newBasicDialogBox;
    }

    public static void SelectDefaultButton(BasicDialogBox box)
    {
      // Cancel gets focus whenever it is shown; OK gets focus only when the dialog has no cancel
      // button.
      if (box.m_CancelButton.IsActive())
      {
        box.m_CancelButton.Select();
      }
      else
      {
        box.m_OKButton.Select();
      }
    }

    public static void ClearActiveBox()
    {
      m_activeDialogBox = null;
    }
}
