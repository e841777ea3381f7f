/*
 * Opens a titled dialog with a cancel button at start and logs which button is clicked. Because
 * autoClose is false, clicks are logged but the dialog stays open.
 */
using UnityEngine;

public class BasicDialogBoxTest : MonoBehaviour
{
  void Start()
  {
    BasicDialogBox basicDialogBox = BasicDialogBoxManager.GetDialog("This is a test of the body text", true, false, "Title Test");
    basicDialogBox.OKClicked += OnOKClicked;
    basicDialogBox.CancelClicked += OnCancelClicked;
  }
  
  
  void Update()
  {
  
  }
  
  
  void OnOKClicked()
  {
    Debug.Log("OK was clicked");
  }
  
  
  void OnCancelClicked()
  {
    Debug.Log("Cancel was clicked");
  }
}
