/*
 * Runs one modal dialog with an OK button and an optional cancel button. Input comes from mouse
 * clicks or from keyboard and controller actions read through a shared UI input adapter. Populate
 * fills the text and, when the dialog auto-closes, makes its canvas the current one. Both input
 * paths invoke the OKClicked or CancelClicked delegates, and CloseWindow is the first subscriber
 * to each. CloseWindow restores the earlier canvas, tells the manager that no box is active, and
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicDialogBox : MonoBehaviour
{
    public delegate void OnOKClicked();
    public OnOKClicked OKClicked;
    
    public delegate void OnCancelClicked();
    public OnCancelClicked CancelClicked;

    public Text m_titleText;
    public Text m_bodyText;
    public Button m_OKButton;
    public Button m_CancelButton;
    public Text m_cancelForController;
    public Image m_okControllerButtonImage;
    public Image m_cancelControllerButtonImage;
    public Canvas m_canvas;
    public GameObject m_UIForControllers;
    public GameObject m_UIForMouse;
    protected bool m_autoClose;
    /// <summary>
    /// Counts frames since Start; Update ignores UI actions until this reaches FRAMES_TO_WAIT (15).
    /// </summary>
    protected int m_framesWaitedSinceStart = 0;
    protected const int FRAMES_TO_WAIT = 15;
    /// <summary>
    /// Set by the first cancel or submit press after the wait. Only releases after that press count
    /// as clicks, so a button already held when the dialog opened cannot confirm it.
    /// </summary>
    protected bool m_hasControllerPressOccurred = false;
    protected WN_UIInputAdapter m_UIInput;
    /// <summary>
    /// The canvas that was current before Populate took focus; CloseWindow restores it.
    /// </summary>
    protected Canvas m_previousCanvas;
    private HUDManager m_hudManager;
    private GameInput m_gameInput;
    private SavedSettings m_savedSettings;

    private void Awake()
    {
      // Awake needs objects tagged UISystem and GameController to be present in the scene, because
      // both lookups are used without a null check.
      GameObject uiSystemObject = GameObject.FindGameObjectWithTag("UISystem");
      m_UIInput = uiSystemObject.GetComponentInChildren<WN_UIInputAdapter>();
      m_hudManager = HUDManager.GetHudManager();
      m_gameInput = GameInput.GetGameInput();
      GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
      m_savedSettings = gameController.GetComponent<SavedSettings>();
      // CloseWindow goes in first, so handlers that callers add later run after it. Destroy is
      // deferred to the end of the frame, so those handlers still run.
      OKClicked += CloseWindow;
      CancelClicked += CloseWindow;
    }

    private void Start()
    {
      FontChanger fontChanger = GetComponent<FontChanger>();
      if (fontChanger != null)
      {
        fontChanger.ChangeAllFonts(m_savedSettings.mv_currentLanguage);
      }
      // Sets the input-mode UI once before the first Update, so the right prompts show from the
      // start.
      UpdateButtonsFromControllerType();
      m_framesWaitedSinceStart = 0;
    }

    private void Update()
    {
      // Re-checked every frame so the prompts follow a switch between mouse and keyboard or
      // controller while the dialog is open.
      UpdateButtonsFromControllerType();
      m_framesWaitedSinceStart++;
      if (m_framesWaitedSinceStart >= FRAMES_TO_WAIT)
      { // this is a hack to avoid problems where clicking down on the joystick button press triggers the dialog
        // for which you aren't ready to accept
        if (!m_hasControllerPressOccurred)
        {
          // The arming press is not acted on in the same frame, because the else branches run only
          // once the flag is set. Example: submit pressed on frame 20 arms the dialog, and its
          // release on frame 21 calls OKClicked.
          if (m_UIInput.m_actions.m_cancel.WasPressed || m_UIInput.m_actions.m_submit.WasPressed)
          {
            m_hasControllerPressOccurred = true;
          }
        }
        else if (m_UIInput.m_actions.m_cancel.WasReleased && m_CancelButton.gameObject.activeSelf)
        {
          // A cancel release counts only while the cancel button is shown. With it hidden, only a
          // submit release can close the dialog.
          CancelClicked();
        }
        else if (m_UIInput.m_actions.m_submit.WasReleased)
        {
          OKClicked();
        }
      }
    }

    private void UpdateButtonsFromControllerType()
    {
      bool isKeyboardOrController = m_UIInput.IsUsingKeyboardOrController();
      // Exactly one of the two UI roots is active at any time.
      m_UIForControllers.SetActive(isKeyboardOrController);
      m_UIForMouse.SetActive(!isKeyboardOrController);
      if (isKeyboardOrController)
      {
        if (m_gameInput.IsUsingAController())
        {
          // Controller prompts start from the sprites named for PS buttons and then go through the
          // HUD manager's conversion, so the final sprite is whatever that method returns.
          m_okControllerButtonImage.sprite = m_hudManager.m_spriteXPSButton;
          m_cancelControllerButtonImage.sprite = m_hudManager.m_spriteCirclePSButton;
          m_okControllerButtonImage.sprite = m_hudManager.ConvertThisSpriteToRightConsole(m_okControllerButtonImage.sprite, true, true);
          m_cancelControllerButtonImage.sprite = m_hudManager.ConvertThisSpriteToRightConsole(m_cancelControllerButtonImage.sprite, true, true);
        }
        else
        {
          // The keyboard uses the space and escape key sprites for OK and cancel.
          m_okControllerButtonImage.sprite = m_hudManager.m_spriteKeyboardSpace;
          m_cancelControllerButtonImage.sprite = m_hudManager.m_spriteKeyboardEsc;
        }
      }
    }

    private void OnDestroy()
    {
        // Removes the two subscriptions that Awake added.
        OKClicked -= CloseWindow;
        CancelClicked -= CloseWindow;
    }

    public void CancelButtonClicked()
    {
        // Mouse clicks go through the same delegates as controller releases, so subscribed
        // handlers run the same way for both.
        CancelClicked();
    }

    public void OKButtonClicked()
    {
        OKClicked();
    }

    public void Populate(string title, string bodyText, bool withCancel, bool autoClose = true)
    {
        // The title text is optional. The body text and both cancel objects are used without a
        // null check.
        if(m_titleText != null)
        {
            m_titleText.text = title;
        }

        m_bodyText.text = bodyText;

        // Hiding cancel hides both its button and its controller label. SelectDefaultButton and
        // Update read this button's active state.
        m_CancelButton.gameObject.SetActive(withCancel);
        m_cancelForController.gameObject.SetActive(withCancel);
        m_autoClose = autoClose;

        // Only auto-closing dialogs take over the current canvas. With autoClose false, the
        // adapter's canvas is left unchanged and CloseWindow does nothing.
        if (autoClose)
        {
          m_previousCanvas = m_UIInput.m_currentUICanvas;
          m_UIInput.SetCurrentCanvas(m_canvas, false);
        }
    }

    public void CloseWindow()
    {
      // A dialog without autoClose stays open and stays recorded as active, so the manager refuses
      // new dialogs until the record is cleared elsewhere.
      if (m_autoClose)
      {
        m_UIInput.SetCurrentCanvas(m_previousCanvas, true);
        // Clearing before Destroy lets a handler that runs later in the same invocation open a new
        // dialog.
        BasicDialogBoxManager.ClearActiveBox();
        Destroy(gameObject);
      }
    }
}
