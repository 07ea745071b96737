/*
 * Drives the game's UI panels, with at most one tracked as open through the static currentPanel.
 * OpenPanel finds a Panel of the requested type under the object named "Canvas", closes the
 * current one, activates the match and calls InitPanel. InitPanel fills child toggles, buttons and
 * texts by name suffix from ProfileManager and GridManager state, starts extras for the start and
 * game-over panels, then applies the device orientation. Each instance subscribes to orientation
 * changes in Start and switches between its portrait and landscape child layouts. Update maps the
 * Escape key to a leave-game dialog or to the close button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panels:
/// There are multiple panels like a start, stats or optionspanel
/// </summary>
public class Panel : MonoBehaviour
{
    /* Reference to the current panel */
    public static Panel currentPanel = null;

    /* Panel type which can be set in Unity inspector for each panel prefab */
    public PanelType panelType;
    /* Reference to sound toggle for the options panel */
    private Toggle toggleSound;
    /* Reference to usual close button */
    private Button buttonClose;

    /// <summary>
    /// Children named exactly "interfacePortrait" and "interfaceLandscape", found in Awake; either
    /// stays null when the panel has no such child, which the orientation handler checks before
    /// use.
    /// </summary>
    private RectTransform rtInterfacePortrait;
    private RectTransform rtInterfaceLandscape;

    /* Awake function of this script:
     * Init: Get both orientation RectTransforms
     */
    private void Awake()
    {
        // Passing true includes inactive children, so a layout that starts disabled is still
        // found; landscape is switched off here so it stays hidden until InitPanel applies the
        // real orientation.
        RectTransform[] allChildren = GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform rt in allChildren)
        {
            if (rt.name.Equals("interfacePortrait"))
            {
                rtInterfacePortrait = rt;
            }
            else if (rt.name.Equals("interfaceLandscape"))
            {
                rtInterfaceLandscape = rt;
                rtInterfaceLandscape.gameObject.SetActive(false);
            }
        }
    }

    /* Start function of this script:
     * Init: Set panelType
     */
    void Start()
    {
        // A panel left at none only gets a warning; OpenPanel can then find it only when asked for
        // none.
        if (panelType == PanelType.none)
        {
            Debug.LogWarning("PanelType shouldn't be none!");
        }
        // This subscribes in Start, not when the panel is enabled, so it happens once per
        // instance; the handler stays registered while the panel is inactive, until OnDestroy.
        DeviceOrientationChange.OnOrientationChange += OnDeviceOrientationChanged;
    }

    void OnDestroy()
    {
        DeviceOrientationChange.OnOrientationChange -= OnDeviceOrientationChanged;
    }

    /// <summary>
    /// Started by InitPanel on the game-over panel; if the panel is deactivated within the 0.2
    /// seconds, Unity stops the coroutine and AdsManager.OnGameOver is not called.
    /// </summary>
    private System.Collections.IEnumerator delayedAds()
    {
        yield return new WaitForSeconds(0.2f);
        AdsManager.OnGameOver();
    }

    /* InitPanel function of this script:
     * Init panel UI
     */
    public void InitPanel()
    {
        // Matching is by name suffix; if several toggles end in "Sound", the last one found is
        // kept.
        Toggle[] toggles = GetComponentsInChildren<Toggle>(true);
        foreach (Toggle t in toggles)
        {
            if (t.name.EndsWith("Sound"))
            {
                toggleSound = t;
                // Setting isOn fires onValueChanged when the value differs, so a handler wired to
                // the toggle would write the same stored value back.
                toggleSound.isOn = ProfileManager.Options.SoundEnabled;
            }
        }

        Button[] buttons = GetComponentsInChildren<Button>(true);
        foreach (Button b in buttons)
        {
            // This method only hides the remove-ads button; it never shows it again, so once
            // hidden it stays hidden until something else reactivates it.
            if (b.name.EndsWith("RemoveAds") && ProfileManager.Options.AdsRemoved){
                b.gameObject.SetActive(false);
            }
            else if (b.name.EndsWith("ButtonClose"))
            {
                buttonClose = b;
            }
            else if (b.name.EndsWith("RestorePurchases"))
            {
                // Enabled or disabled on every InitPanel call, so reopening the panel reflects the
                // current purchase state.
                if (ProfileManager.Options.AdsRemoved)
                {
                    b.interactable = false;
                }
                else
                {
                    b.interactable = true;
                }
            }
        }

        Text[] texts = GetComponentsInChildren<Text>(true);
        foreach (Text t in texts)
        {
            if (t.name.EndsWith("textScore"))
            {
                // Copies the label text already shown on the grid instead of formatting the score
                // again.
                t.text = GridManager.Instance.textScore.text;
            }
            else if (t.name.EndsWith("NewHighscore"))
            {
                // Shown when the score is equal to or above the stored highscore, e.g. score 120
                // against highscore 120 shows it and 119 hides it, so a highscore already raised
                // to this score still shows the badge.
                if (GridManager.Instance.score < ProfileManager.Stats.Highscore)
                {
                    t.gameObject.SetActive(false);
                }
                else
                {
                    t.gameObject.SetActive(true);
                }
            }
            else if (t.name.EndsWith("StartGame"))
            {
                if (ProfileManager.isCurrentSavegameAvailable)
                {
                    t.text = SWHelper.GetLocalizedString("continue");
                }
                else
                {
                    t.text = SWHelper.GetLocalizedString("start game");
                }          
            }
            else if (t.name.EndsWith("AppVersion"))
            {
                t.text = "V " + Application.version;
            }
        }
        // Only the start panel shows the more-games element; Close and CloseCurrentPanel hide it
        // again when the start panel is current.
        if (panelType == PanelType.StartPanel)
        {
            SWMoreGamesController.Show();
        }
        else if (panelType == PanelType.GameOverPanel)
        {
            // Delay the Ad to avoid double-tapping on an ad button leading to a state where the ad causes an unplayable game
            StartCoroutine(delayedAds());
        }
        // Input.deviceOrientation can also be FaceUp, FaceDown or Unknown, for a device lying flat
        // or in the editor; the handler ignores those and leaves both layouts as they were.
        OnDeviceOrientationChanged(Input.deviceOrientation);
    }

    /* Update function of this script:
     * Init: Close panel with escape button on StartPanel or with close button on all other panels
     */
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored while a confirmation dialog is open, so a second dialog is not
            // stacked on the first.
            if (ConfirmationPanel.isPresent)
            {
                return;
            }
            if (panelType == PanelType.StartPanel)
            {
                ConfirmationPanel confirmation = ResourceManager.InstantiateConfirmationPanelLeaveGame();

                if (confirmation != null)
                {
                    // With worldPositionStays false, the dialog keeps its own local layout values
                    // under this panel.
                    confirmation.rectTransform().SetParent(this.rectTransform(), false);
                    confirmation.Init("ExitGame_QuitGame", "YES", "NO",
                        () =>
                        {
                            // On YES the Android activity is moved to the background with
                            // moveTaskToBack rather than finished; this goes through Android Java
                            // classes, so it only works in an Android player.
                            using (AndroidJavaClass activityClass =
                                new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                            {
                                AndroidJavaObject activity =
                                    activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                                activity.Call<bool>("moveTaskToBack", true);
                            }
                        },
                        null
                    );
                }
            }
            else if (buttonClose != null)
            {
                // Other panels treat Escape as a click on their close button, running whatever
                // listeners it has; a panel without one ignores Escape.
                buttonClose.onClick.Invoke();
            }
        }
    }



    /* Button and UI event functions
     * 
     */

    public void OnClosePanel()
    {
        Close();
    }

    public void OnRestartGame()
    {
        // On confirm, the grid is reset and whichever panel is current is closed; cancel passes
        // null, so it only closes the dialog if ConfirmationPanel handles that.
        ConfirmationPanel confirmation = ResourceManager.InstantiateConfirmationPanelRestart();

        if (confirmation != null)
        {
            confirmation.rectTransform().SetParent(this.rectTransform(), false);
            confirmation.Init("do you want to restart?", "restart", "cancel",
                () =>
                {
                    GridManager.Instance.CallbackReset();
                    CloseCurrentPanel();
                },
                null
            );
        }
        else
        {
            Debug.Log("No entry");
        }
    }

    /// <summary>
    /// Same reset and close as the confirmed restart, without the dialog.
    /// </summary>
    public void OnRestartWithoutConfirmation()
    {
        GridManager.Instance.CallbackReset();
        CloseCurrentPanel();
    }

    public void OnBackToStart()
    {
        OpenPanel(PanelType.StartPanel);
    }

    public void OnOpenHelp()
    {
        SWFlurryHelper.LogEvent("interface.help");
        OpenPanel(PanelType.HelpPanel);
    }

    /// <summary>
    /// Pause reuses the start panel rather than a panel type of its own.
    /// </summary>
    public void OnOpenPause()
    {
        OpenPanel(PanelType.StartPanel);
    }

    public void OnStartGame()
    {
        GridManager.Instance.CallbackButtonStart();
    }

    public void OnOpenStats()
    {
        SWFlurryHelper.LogEvent("interface.stats");
        OpenPanel(PanelType.StatsPanel);
    }

    public void OnRateGame()
    {
        SWFlurryHelper.LogEvent("interface.rateGame");
        Application.OpenURL(SWProjectSettings.storeURL);
    }

    public void OnShare()
    {
        SWFlurryHelper.LogEvent("interface.share");
		// The share body is the localized text followed by the download link on its own line.
		string shareText = SWHelper.GetLocalizedString("share_body") + "\n" +  SWProjectSettings.shareDownloadURL;
		string subject = SWHelper.GetLocalizedString("share_subject");
		string shareWindowTitle = SWHelper.GetLocalizedString("share_window_title");
		SWNativePlugin.ShareText (subject, shareText, shareWindowTitle); 
    }

    public void OnSupport()
    {

        string subject = "Clic Support";
        // The body starts with a blank line so the user writes above the version and device block.
        string body = "\n";

        // Verion und Device Info anhängen
        body += "-----------------------------------------------------------------------\n";
        body += "Version:" + Application.version + "\n";
        body += "Device:" + SystemInfo.deviceModel + " OS:" + SystemInfo.operatingSystem + "\n";
        body += "-----------------------------------------------------------------------\n";

        string url;
        // Subject and body are escaped so newlines and spaces survive inside the mailto query
        // string.
        url = "mailto:support@prinoro.example?subject=" + SWHelper.escapeURL (subject) + "&body=" + SWHelper.escapeURL (body);
        SWDebug.Log("MAIL:" + url);
        Application.OpenURL(url);
    }

    public void OnMoreGames()
    {
        SWFlurryHelper.LogEvent("interface.moreGames");
        Application.OpenURL(SWProjectSettings.moreGamesURL);
    }

    public void OnRemoveAds()
    {
        SWFlurryHelper.LogEvent("interface.removeAds");
        // The purchase result is not handled here; InitPanel reads
        // ProfileManager.Options.AdsRemoved again when a panel is next opened.
        PurchaseManager.Instance.InitPurchase("removeAds");
    }

    public void OnRestorePurchases()
    {
        SWFlurryHelper.LogEvent("interface.restorePurchases");
        PurchaseManager.Instance.RestorePurchases();
    }
    
    public void OnFacebook()
    {
        SWFlurryHelper.LogEvent("interface.facebook");
        Application.OpenURL(SWProjectSettings.urlFacebook);
    }

    public void OnTwitter()
    {
        SWFlurryHelper.LogEvent("interface.twitter");
        Application.OpenURL(SWProjectSettings.urlTwitter);
    }

    public void OnOpenOptions()
    {
        SWFlurryHelper.LogEvent("interface.options");
        OpenPanel(PanelType.OptionsPanel);
    }

    public void OnShowAchievements()
    {
        SocialManager.ShowAchievements();
    }

    public void OnShowLeaderboards()
    {
        SocialManager.ShowLeaderboard();
    }

    public void OnToggleSound()
    {
        // Null until InitPanel finds a toggle ending in "Sound"; until then clicks change nothing.
        // Otherwise both the stored option and the live SoundManager flag are updated.
        if (toggleSound != null)
        {
            ProfileManager.Options.SoundEnabled = toggleSound.isOn;
            SoundManager.Instance.soundIsEnabled = toggleSound.isOn;
        }
    }

    public void Close()
    {
        // The more-games element is hidden whenever the current panel is the start panel,
        // whichever panel calls Close.
        if (currentPanel != null && currentPanel.panelType == PanelType.StartPanel)
        {
            SWMoreGamesController.Hide();
        }
        // currentPanel is cleared only when it is this panel, so closing another panel keeps the
        // pointer on the open one.
        if (currentPanel == this)
        {
            currentPanel = null;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts on whatever panel is current and does nothing when none is open.
    /// </summary>
    public static void CloseCurrentPanel()
    {
        if (currentPanel != null)
        {
            if (currentPanel != null && currentPanel.panelType == PanelType.StartPanel)
            {
                SWMoreGamesController.Hide();
            }
            currentPanel.gameObject.SetActive(false);
            currentPanel = null; 
        }
    }

    public static void OpenPanel(PanelType panelType)
    {
        GameObject mainCanvas = GameObject.Find("Canvas");
        if (mainCanvas == null)
        {
            Debug.LogError("\"Canvas\" not found!");
            return;
        }

        // Searches active and inactive panels on every call; the first match in hierarchy order
        // wins, and with no match the current panel stays open unchanged.
        Panel[] panels = mainCanvas.transform.GetComponentsInChildren<Panel>(true);
        foreach (Panel p in panels)
        {
            if (p.panelType == panelType)
            {
                // Opening the panel that is already current closes it, then reactivates it and
                // reruns InitPanel.
                if (currentPanel != null)
                {
                    currentPanel.Close();
                }
                currentPanel = p;
                p.gameObject.SetActive(true);
                p.InitPanel();
                break;
            }
        }
    }

    /// <summary>
    /// Taller than wide counts as portrait, e.g. 1080x1920 gives Portrait; 1920x1080 and a square
    /// 1000x1000 both give LandscapeLeft.
    /// </summary>
    private void OnResolutionChanged(Vector2 resolution)
    {
        if (resolution.y > resolution.x)
        {
            OnDeviceOrientationChanged(DeviceOrientation.Portrait);
        }
        else
        {
            OnDeviceOrientationChanged(DeviceOrientation.LandscapeLeft);
        }
    }

    private void OnDeviceOrientationChanged(DeviceOrientation orientation)
    {
        if (orientation == DeviceOrientation.Portrait || orientation == DeviceOrientation.PortraitUpsideDown)
        {
            if (rtInterfacePortrait != null)
            {
                rtInterfacePortrait.gameObject.SetActive(true);
            }
            if (rtInterfaceLandscape != null)
            {
                rtInterfaceLandscape.gameObject.SetActive(false);
            }
            // Every subscribed Panel runs this handler, so one orientation change calls
            // Card.OnDeviceOrientationChanged once per live panel, plus once more from each
            // InitPanel.
            Card.OnDeviceOrientationChanged();
        }
        else if (orientation == DeviceOrientation.LandscapeLeft || orientation == DeviceOrientation.LandscapeRight)
        {
            if (rtInterfacePortrait != null)
            {
                rtInterfacePortrait.gameObject.SetActive(false);
            }
            if (rtInterfaceLandscape != null)
            {
                rtInterfaceLandscape.gameObject.SetActive(true);
            }
            Card.OnDeviceOrientationChanged();
        }
    }
}
