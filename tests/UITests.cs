/*
 * Checks the example scene's UI frame by frame: the dialog box, the fade debugger, the debug text
 * printer, language fonts, the frame rate display and inventory rows. Each test starts from the
 * base class's fresh scene. It drives time with Step and Run, fakes keys with Input.SetKey and
 * reads results straight from component fields. Press holds a key for one frame and releases it on
 * the next, so every press costs two frames in any frame count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;
using static ExampleScene;
using static UnityEngine.EngineHost;

public class UITests : SceneTest
{
	/// <summary>
	/// Both frames are needed because the dialog acts on a press followed by its release.
	/// </summary>
	static void Press(string key)
	{
		Input.SetKey(key, true);
		Step();
		Input.SetKey(key, false);
		Step();
	}

	// Title, body, cancel selected; OK closes the auto-close box and hands back the canvas.
	[Fact]
	public void DialogBox_ShowsTextSelectsDefaultAndClosesOnOK()
	{
		// Read before the box opens, so the test can check that this canvas is restored after OK.
		Canvas hudCanvas = uiInput.m_currentUICanvas;
		// Body first and title last; with these flags the test expects both cancel buttons shown
		// and the mouse cancel button selected.
		BasicDialogBox box = BasicDialogBoxManager.GetDialog("Quit the game?", true, true, "Quit");
		Step();
		Assert.Equal("Quit", box.m_titleText.text);
		Assert.Equal("Quit the game?", box.m_bodyText.text);
		Assert.True(box.m_CancelButton.gameObject.activeSelf && box.m_cancelForController.gameObject.activeSelf);
		Assert.Same(box.m_CancelButton.gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.Same(box, BasicDialogBoxManager.activeDialogBox);
		Assert.Same(box.m_canvas, uiInput.m_currentUICanvas);

		int oks = 0;
		box.OKClicked += () => oks++;
		// Calls the OK handler directly, so no input timing applies; the subscriber added just
		// before must fire exactly once.
		box.OKButtonClicked();
		Step();
		Assert.Equal(1, oks);
		// Compared with == rather than Assert.Null: after destruction, UnityEngine.Object equality
		// reports the box as null while the C# reference still exists.
		Assert.True(box == null);
		Assert.False(BasicDialogBoxManager.DialogBoxActive());
		Assert.Same(hudCanvas, uiInput.m_currentUICanvas);
	}

	// A press counts from frame 15 on, and only a press followed by its release (a press on frame 14 is ignored).
	[Fact]
	public void DialogBox_ControllerCancelNeedsPressThenReleaseAfter15Frames()
	{
		BasicDialogBox box = BasicDialogBoxManager.GetDialog("Body", true);
		int cancels = 0;
		box.CancelClicked += () => cancels++;
		// Frame trace from the box's creation: Press fills frames 1 and 2, and Run(11) reaches
		// frame 13. The key then goes down on frame 14, stays held through 20 and is released on
		// 21. That press began before frame 15, so neither press cancels.
		Press("escape");
		Run(11);
		Input.SetKey("escape", true);
		Run(7);
		Input.SetKey("escape", false);
		Step();
		Assert.Equal(0, cancels);
		Assert.True(box != null);

		// This press goes down on frame 22, inside the window, so its release cancels once; the
		// extra Step lets the box be destroyed.
		Press("escape");
		Step();
		Assert.Equal(1, cancels);
		Assert.True(box == null);
		Assert.Null(BasicDialogBoxManager.activeDialogBox);
	}

	// Without cancel, OK is selected, a cancel release is ignored and submit gives OK.
	[Fact]
	public void DialogBox_WithoutCancelSelectsOKAndIgnoresControllerCancel()
	{
		// With only a body and one flag, OK is selected and both cancel buttons are hidden without
		// any Step.
		BasicDialogBox box = BasicDialogBoxManager.GetDialog("Saved.", false);
		Assert.Same(box.m_OKButton.gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.False(box.m_CancelButton.gameObject.activeSelf || box.m_cancelForController.gameObject.activeSelf);
		int oks = 0, cancels = 0;
		box.OKClicked += () => oks++;
		box.CancelClicked += () => cancels++;
		// Passing the 15-frame window first means the escape below is ignored because cancel is
		// off, not because it came early.
		Run(15);
		Press("escape");
		Assert.Equal(0, cancels + oks);
		// Return submits, giving OK; the following Step lets the box close.
		Press("return");
		Step();
		Assert.Equal(1, oks);
		Assert.Equal(0, cancels);
		Assert.True(box == null);
	}

	// Mouse UI until a submit/cancel press; keyboard or controller sprites by the last input.
	[Fact]
	public void DialogBox_ButtonsFollowInputType()
	{
		BasicDialogBox box = BasicDialogBoxManager.GetDialog("Body", true);
		Step();
		Assert.True(box.m_UIForMouse.activeSelf);
		Assert.False(box.m_UIForControllers.activeSelf);

		// A keyboard press switches to the controller layout with keyboard sprites.
		Press("escape");
		Assert.False(box.m_UIForMouse.activeSelf);
		Assert.True(box.m_UIForControllers.activeSelf);
		Assert.Same(hudManager.m_spriteKeyboardSpace, box.m_okControllerButtonImage.sprite);
		Assert.Same(hudManager.m_spriteKeyboardEsc, box.m_cancelControllerButtonImage.sprite);

		// A joystick press swaps both button sprites to the HUD manager's controller set.
		Press("joystick button 0");
		Assert.Same(hudManager.m_spriteXPSButton, box.m_okControllerButtonImage.sprite);
		Assert.Same(hudManager.m_spriteCirclePSButton, box.m_cancelControllerButtonImage.sprite);

		// Moving the mouse restores the mouse layout on the next frame.
		Input.mousePosition = new Vector3(100f, 100f, 0f);
		Step();
		Assert.True(box.m_UIForMouse.activeSelf);
		Assert.False(box.m_UIForControllers.activeSelf);
	}

	// The test component's box stays open (no auto-close) and logs clicks; a second box is refused.
	[Fact]
	public void DialogBox_TestComponentLogsClicksAndSecondBoxIsRefused()
	{
		Canvas hudCanvas = uiInput.m_currentUICanvas;
		// The tester component opens its own box on its first frame, reached here only through the
		// manager.
		new GameObject("DialogTester").AddComponent<BasicDialogBoxTest>();
		Step();
		BasicDialogBox box = BasicDialogBoxManager.activeDialogBox;
		Assert.Equal("Title Test", box.m_titleText.text);
		// Both handlers log their messages, and the box stays alive because it does not close
		// itself.
		box.OKButtonClicked();
		box.CancelButtonClicked();
		Step();
		Assert.Contains("OK was clicked", Debug.Logs);
		Assert.Contains("Cancel was clicked", Debug.Logs);
		Assert.True(box != null);
		Assert.Same(hudCanvas, uiInput.m_currentUICanvas);

		// A second request while a box is active returns null and logs exactly one error, leaving
		// the first box active.
		Assert.Null(BasicDialogBoxManager.GetDialog("Another", false));
		Assert.Equal(new[] { "BasicDialogBoxManager: ERROR: dialog box is already active" }, Debug.Errors);
		Assert.Same(box, BasicDialogBoxManager.activeDialogBox);
	}

	// The debugger shows the running fade's type and alpha each frame.
	[Fact]
	public void BlackFadeDebugger_ShowsFadeTypeAndAlpha()
	{
		BlackFadeDebugger debugger = uiSystem.GetComponent<BlackFadeDebugger>();
		// A half-second fade to black; over the ten sampled frames alpha must rise strictly.
		uiController.StartFade(eFadeType.FadeToBlack, 0.5f);
		float lastAlpha = 0f;
		for (int i = 0; i < 10; i++)
		{
			Step();
			float alpha = uiController.GetFadeInfo().GetCurrentFadeAlpha();
			Assert.True(alpha > lastAlpha);
			Assert.Equal("FadeToBlack", debugger.m_txtBlackFadeStatus.text);
			// The label holds the same float's ToString, so both sides format alike.
			Assert.Equal(alpha.ToString(), debugger.m_txtBlackFadeAlpha.text);
			lastAlpha = alpha;
		}
		// Twenty more frames finish the fade, leaving status None and alpha 1.
		Run(20);
		Assert.Equal("None", debugger.m_txtBlackFadeStatus.text);
		Assert.Equal("1", debugger.m_txtBlackFadeAlpha.text);
	}

	// Text clears once its duration has passed in unscaled time, in FixedUpdate or Update as chosen.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DebugText_ClearsAfterDurationInUnscaledTime(bool useFixedUpdate)
	{
		DebugTextPrint printer = uiSystem.GetComponent<DebugTextPrint>();
		printer.m_useFixedUpdate = useFixedUpdate;
		Time.timeScale = 0.25f;	// a fixed step every 4th frame
		Run(10);
		// Because frame 34 is past 0.65 s, this print at frame 10 sits at 0.2 s of unscaled time,
		// and 0.2 + 0.45 gives that deadline. The quarter time scale does not stretch it: Update
		// clears the text by frame 34, while FixedUpdate waits for its next fixed step, due within
		// four frames.
		printer.PrintDebugText("Seen", 0.45f);
		Run(20);
		Assert.Equal("Seen", printer.m_myHUDText.text);
		Run(4);		// frame 34: past the deadline (0.65 s), before the next fixed step
		Assert.Equal(useFixedUpdate ? "Seen" : "", printer.m_myHUDText.text);
		Run(4);
		Assert.Equal("", printer.m_myHUDText.text);
	}

	// Without a Text the printer disables itself.
	[Fact]
	public void DebugText_WithoutTextIsDisabled()
	{
		// A bare object has no Text, so within three frames the printer logs and turns itself off
		// without raising an error.
		DebugTextPrint printer = new GameObject("Printer").AddComponent<DebugTextPrint>();
		Run(3);
		Assert.False(printer.enabled);
		// The message is matched exactly as logged, spacing included.
		Assert.Contains("Debug Text Printneeds a Text component!", Debug.Logs);
		Assert.Empty(Debug.Errors);
	}

	// The box's fonts and sizes follow the language (English fills empty slots); the check logs mismatches.
	[Theory]
	[InlineData(eLanguages.Japanese, "Font_Japanese", 20, new[] { "Warning Font No Match - setNum 1 index 0", "Warning Font No Match - setNum 1 index 1", "Warning Font No Match - setNum 1 index 2", "Warning SIZE No Match - setNum 1 index 0", "Warning SIZE No Match - setNum 1 index 1" })]
	[InlineData(eLanguages.Chinsese, "Font_English", 20, new[] { "Warning SIZE No Match - setNum 1 index 0", "Warning SIZE No Match - setNum 1 index 1" })]
	[InlineData(eLanguages.english, "Font_English", 24, new string[0])]
	public void Fonts_FollowLanguage(eLanguages language, string font, int size, string[] mismatches)
	{
		// Set before the box opens so its FontChanger applies on the first frame: Japanese gets
		// its own font at size 20, the Chinsese value falls back to the English font at size 20,
		// and english keeps size 24.
		savedSettings.mv_currentLanguage = language;
		BasicDialogBox box = BasicDialogBoxManager.GetDialog("Body", true, true, "Title");
		Step();
		Assert.Equal(font, box.m_titleText.font.name);
		Assert.Equal(font, box.m_cancelForController.font.name);
		Assert.Equal(size, box.m_bodyText.fontSize);
		// The controller cancel label keeps size 14 in all three languages.
		Assert.Equal(14, box.m_cancelForController.fontSize);

		// TestAllFonts logs one error per mismatched font or size slot; no other error occurs
		// here, so the whole list must equal the expected mismatches.
		box.GetComponent<FontChanger>().TestAllFonts();
		Assert.Equal(mismatches, Debug.Errors);
	}

	// With the cheat on, the rate and vsync mark show, coloured by rate.
	[Theory]
	[InlineData(0.02f, 1, "50.00 FPSv", 0f, 1f)]
	[InlineData(0.05f, 0, "20.00 FPSn", 1f, 0.921568632f)]
	[InlineData(0.2f, 1, "5.00 FPSv", 1f, 0f)]
	public void FrameRate_ShowsRateWithVsyncMarkAndColour(float frameTime, int vSync, string text, float red, float green)
	{
		// The text is 1/frameTime to two decimals, then FPS, then v or n for vsync on or off; for
		// example, 0.05 s with vsync 0 gives 20.00 FPSn.
		Text display = hudManager.m_frameRateDisplay;
		debugCheats.m_displayFramerate = true;
		EngineHost.frameTime = frameTime;
		QualitySettings.vSyncCount = vSync;
		// About half a second of frames plus two: for 0.2 s, (int)(0.5f / 0.2f) truncates to 2, so
		// 4 frames run.
		Run((int)(0.5f / frameTime) + 2);
		Assert.True(display.enabled);
		Assert.Equal(text, display.text);
		// Channels are compared exactly: 50 FPS is pure green, 5 FPS pure red, and 20 FPS full red
		// with the listed green.
		Assert.Equal(red, display.color.r);
		Assert.Equal(green, display.color.g);
	}

	// With the cheat off the text is hidden.
	[Fact]
	public void FrameRate_OffHidesText()
	{
		// With the cheat off the display starts disabled; switching it on for one frame and off
		// again disables it on the next.
		Step();
		Assert.False(hudManager.m_frameRateDisplay.enabled);
		debugCheats.m_displayFramerate = true;
		Step();
		debugCheats.m_displayFramerate = false;
		Step();
		Assert.False(hudManager.m_frameRateDisplay.enabled);
	}

	// Without the HUD's frame rate text the display disables itself.
	[Fact]
	public void FrameRate_WithoutHudTextIsDisabled()
	{
		// Cleared before any frame runs, so the display finds no HUD text and disables itself,
		// logging but raising no error.
		hudManager.m_frameRateDisplay = null;
		debugCheats.m_displayFramerate = true;
		Run(3);
		Assert.False(uiSystem.GetComponent<FrameRateDisplay>().enabled);
		Assert.Contains("Framerate display can't find HUD framerate text item", Debug.Logs);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Puts each Text and Image on its own new object, so tests read the element's fields without a
	/// prefab.
	/// </summary>
	static InventoryElement NewRow()
	{
		GameObject row = new GameObject("Row");
		return new InventoryElement { m_text = row.AddComponent<Text>(), m_image = new GameObject("Icon").AddComponent<Image>(), m_equipIcon = new GameObject("Equip").AddComponent<Image>() };
	}

	// Name with (xN) for a stack, sprite, colour and equip icon; SetColor; Clear.
	[Fact]
	public void InventoryRow_ShowsObjectAndClears()
	{
		PPStrings strings = centralSystems.GetComponent<PPStrings>();
		InventoryElement row = NewRow();
		rock.m_spriteColor = Color.red;
		// A stack of 3 gets the (x3) suffix, the sprite colour tints the icon, and equipped shows
		// the equip icon.
		row.SetInventoryItem(new InventoryObjectSlot { m_object = rock, m_slotQuantity = 3, m_equipped = true }, playerInventory, strings);
		Assert.Equal("Rock (x3)", row.m_text.text);
		Assert.Same(rock.m_sprite, row.m_image.sprite);
		Assert.Equal(Color.red, row.m_image.color);
		Assert.True(row.m_text.gameObject.activeSelf && row.m_image.gameObject.activeSelf && row.m_equipIcon.gameObject.activeSelf);

		// A slot whose quantity is left at the default shows the bare name with no equip icon.
		row.SetInventoryItem(new InventoryObjectSlot { m_object = note }, playerInventory, strings);
		Assert.Equal("Note", row.m_text.text);
		Assert.False(row.m_equipIcon.gameObject.activeSelf);

		row.SetColor(Color.yellow);
		Assert.Equal(Color.yellow, row.m_text.color);
		// Clear empties the text and removes the sprite.
		row.Clear();
		Assert.Equal("", row.m_text.text);
		Assert.Null(row.m_image.sprite);
	}

	// A gun shows its own ammo type's count, singular only for 1, never the slot quantity.
	[Theory]
	[InlineData(eGunAmmoTypes.RifleBullets, eInventoryObjectName.Rifle, 1, "Rifle (1 BULLET)")]
	[InlineData(eGunAmmoTypes.ShotgunShells, eInventoryObjectName.Shotgun, 0, "Shotgun (0 SHELLS)")]
	[InlineData(eGunAmmoTypes.SilencedDarts, eInventoryObjectName.DartGun, 1, "Dart Gun (1 DART)")]
	[InlineData(eGunAmmoTypes.TranqDarts, eInventoryObjectName.TranqRifle, 2, "Tranquilizer Rifle (2 DARTS)")]
	[InlineData(eGunAmmoTypes.PistolBullets, eInventoryObjectName.Pistol, 3, "Pistol (3 BULLETS)")]
	public void InventoryRow_GunShowsAmmo(eGunAmmoTypes ammoType, eInventoryObjectName gunName, int ammo, string text)
	{
		GunInHand gun = new GameObject("Gun").AddComponent<GunInHand>();
		gun.m_ammoType = ammoType;
		gun.m_objectNameEnum = gunName;
		int[] ammoHeld = playerInventory.mv_gunAmmoCurrent;
		// Every counter is set to 7 first, so reading the wrong ammo index would show 7.
		for (int i = 0; i < ammoHeld.Length; i++)
		{
			ammoHeld[i] = 7;
		}
		ammoHeld[(int)ammoType] = ammo;
		InventoryElement row = NewRow();
		// Slot quantity 2 must not appear; only the gun's own ammo count does, singular for
		// exactly 1.
		row.SetInventoryItem(new InventoryObjectSlot { m_object = gun, m_slotQuantity = 2 }, playerInventory, centralSystems.GetComponent<PPStrings>());
		Assert.Equal(text, row.m_text.text);
	}
}
