/*
 * Drives the app's menus and in-game HUD by showing and hiding named children of one canvas. Awake
 * builds the ui adapter. Show(page) then hides every top-level canvas child, reveals the panels
 * for the requested page, wires its buttons to App.controller or App.service, and fills text and
 * images chosen by the current challenge's name. The difficulty page's level buttons write
 * LvlDifficultySelection. The instruction page reads that value together with
 * parseCurrentChallenge to start a new Session through App.controller.Navigate. While
 * App.model.currentSession is set, Update refreshes the HUD every frame, and ShowResults hands the
 * final score to ResultsUI before the tips page.
 */
using Common.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public partial class AppUI : MonoBehaviour {
    /// <summary>
    /// Adapter rooted at the canvas that Awake finds. Every lookup such as ui["StartMenu"] resolves
    /// a slash-separated child path beneath that root, so Show, Update and the page helpers depend
    /// on Awake having run first.
    /// </summary>
    private UIAdapter ui;

    /// <summary>
    /// Parent for the score animation instances created at runtime. It is assigned in the
    /// inspector, separately from the canvas Awake finds, so the two are only the same object if
    /// the scene makes them so.
    /// </summary>
    public Canvas UI_Canvas;
    /// <summary>
    /// Shared frame with the sidebar and title bar. showBaseMenu and hideBaseMenu wrap it in a
    /// fresh UIAdapter on each call, so it is toggled by reference rather than by a path under ui.
    /// </summary>
    public GameObject BaseMenu;

    /// <summary>
    /// Highlights the active navigation entry. showBaseMenu clears the highlights unless it is
    /// asked to keep them, and each sidebar handler sets one after switching page.
    /// </summary>
    public MenuSidebar MenuSidebar;
  
    /// <summary>
    /// The channels are 0–255 values divided by 255, giving roughly (0.77, 0.56, 0, 1). The f
    /// suffix on 196f and 142f forces floating-point division, whereas 196 / 255 in integers would
    /// give 0.
    /// </summary>
    public Color select = new Color(196f / 255, 142f / 255, 0, 1);

    /// <summary>
    /// Overwritten each time the minimap start button is pressed, by looking up the spawned
    /// controller object by name. Any value set in the inspector is replaced before it is used
    /// here.
    /// </summary>
    public FirstPersonController fpsscript;

    /// <summary>
    /// Challenge name that selects the instruction texts and the challenge passed to Navigate;
    /// nothing in this class assigns it. The default "empty" matches none of the six names compared
    /// here, so with it the instruction page keeps its previous text and Array.Find returns null.
    /// </summary>
    public string parseCurrentChallenge = "empty";
    /// <summary>
    /// Progress index that splits the level buttons in showTraining_Difficulty. Buttons below it
    /// are unlocked, the button at it is the active one, and buttons above it are locked.
    /// </summary>
    public int parseProgressblock;

    public GameObject TrainingButton_prefab;

    /// <summary>
    /// Registers this component as App.ui the first time it runs. A second instance takes the else
    /// branch and calls Destroy on its own game object. Both branches then build ui on whichever
    /// canvas FindObjectOfType returns.
    /// </summary>
    void Awake() {
        if(App.ui == null) {
            App.ui = this;
        } else {
            gameObject.Destroy();
        }
        // Create state object from region container
        ui = new UIAdapter {
            transform = FindObjectOfType<Canvas>().transform as RectTransform
        };

        // Hiding every top-level panel leaves the screen blank until some caller invokes Show,
        // which repeats this same loop on every call.
        foreach (var item in ui.children()) {
            item.hide();
        }
    }

    /// <summary>
    /// Runs every frame so the coin count, Corsi step text and distance bar follow Controller state
    /// without another Show call.
    /// </summary>
    void Update() {
        // Without a session the HUD fields are left alone, so menus shown before any training
        // starts never read session data. Coins render as inventory over the controller's maximum,
        // for example 3 of 10 as "3/10".
        if(App.model.currentSession != null) {
            // Update game HUD
            ui["GameHUD/CoinsLabel"].text.text = string.Format("{0}/{1}", App.model.currentSession.inventoryCoins, App.controller.MaxCoins);
            // CurrentOrder is zero-based, and the +1 makes it read naturally: order 0 shows "1e
            // locatie" and order 2 shows "3e locatie".
            ui["GameHUD/MiniInstructions/CorsiTxt"].text.text = string.Format("Loop naar de {0}e locatie en druk op spatie", Controller.CurrentOrder + 1);
            // PercentageOfPath goes straight into Image.fillAmount, which Unity clamps to 0–1. A
            // value of 0.4 fills 40% of the bar, and anything above 1 shows it full.
            ui["GameHUD/DistanceBar"].image.fillAmount = Controller.PercentageOfPath;
        }
    }

    /// <summary>
    /// Used by every full-screen page, such as login, pause, the HUD and results, so the sidebar
    /// frame does not appear over them.
    /// </summary>
    void hideBaseMenu() {
        var menu = new UIAdapter {
            transform = BaseMenu.transform as RectTransform
        };
        menu.hide();
    }

    /// <summary>
    /// Shows the shared frame and re-registers its sidebar and quit handlers on every call. In
    /// Show, only Training_Difficulty and TaskInstructionsMenu pass true, so the Training highlight
    /// survives on those two pages; every other menu page clears all highlights first.
    /// </summary>
    void showBaseMenu(bool keepNavigationElementActive = false) {
        var menu = new UIAdapter {
            transform = BaseMenu.transform as RectTransform
        };
        menu.show(true);

        if(!keepNavigationElementActive) {
            MenuSidebar.ResetAllButtons();
        }

        // Each handler switches page before setting its highlight. Show calls showBaseMenu() with
        // the default false, which resets every highlight, so doing these two steps in the other
        // order would leave no sidebar button marked.
        menu["MenuSidebar/Training"].onClick(() => {
            Show(UIPage.TrainingSelect);
            MenuSidebar.SetButtonActive(MenuSidebar.TrainingMenu);
        });
        menu["MenuSidebar/Educatie"].onClick(() => {
            Show(UIPage.EducatieMenu);
            MenuSidebar.SetButtonActive(MenuSidebar.EducatieMenu);
        });
        menu["MenuSidebar/Hulp"].onClick(() => {
            Show(UIPage.HulpMenu);
            MenuSidebar.SetButtonActive(MenuSidebar.HulpMenu);
        });


        // activate Afsluiten Button
        menu["MainMenuTitle/Afsluiten"].onClick(() => Application.Quit());
    }

    /// <summary>
    /// Central page switch. It hides all top-level canvas children, then, depending on the page,
    /// shows or hides the shared frame, shows the page's panel, hooks up its buttons and fills its
    /// content. Content that depends on the challenge is picked by comparing
    /// App.model.currentChallenge.name with fixed strings, so a challenge with any other name
    /// leaves those fields as they were.
    /// </summary>
    public void Show(UIPage page) {
        foreach(var item in ui.children()) {
            item.hide();
        }

        switch (page) {
            case UIPage.StartMenu:
                showBaseMenu();
                // Among the pages in this switch, only StartMenu frees and shows the mouse cursor;
                // ShowResults does the same separately.
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;

                ui["StartMenu"].show(true);
                // Joins Application.productName and Application.version with " v" between them.
                ui["StartMenu/AppVersion"].text.text = string.Format("{0} v{1}", Application.productName, Application.version);
                // Logout first goes through App.service, then the controller, rather than Show,
                // moves to the login page.
                ui["StartMenu/Button_Logout"].onClick(() => {
                    App.service.Logout();
                    App.controller.Navigate(UIPage.Login);
                });
                break;
            case UIPage.TrainingSelect:
                showBaseMenu();
                showTrainingSelection();
                break;
            case UIPage.Training_Difficulty:
                // Passing true keeps the Training highlight that the sidebar handler or the
                // instruction page's back button set before arriving here.
                showBaseMenu(true);
                showTraining_Difficulty();
                break;
            case UIPage.TaskInstructionsMenu:
                showBaseMenu(true);
                showTaskInstructionsMenu();
                break;
            case UIPage.EducatieMenu:
                showBaseMenu();
                ui["EducatieMenu"].show(true);
                // Back returns to StartMenu, whose showBaseMenu() call resets the sidebar
                // highlights.
                ui["EducatieMenu/Education_Panel/MenuPanelTitle/BackButton"].onClick(() => {
                    Show(UIPage.StartMenu);
                });
                break;
            case UIPage.HulpMenu:
                showBaseMenu();
                ui["HulpMenu"].show(true);
                ui["HulpMenu/Hulp_Panel/MenuPanelTitle/BackButton"].onClick(() => {
                    Show(UIPage.StartMenu);
                });
                break;
            case UIPage.PauseMenu:
                // The hide loop already removed the HUD, and this call hides the frame, so the
                // pause panel is the only top-level element made visible.
                hideBaseMenu();
                ui["PauseMenu"].show(true);
                // Leaving to the menu runs three steps in order: the controller is unpaused first,
                // then the game is aborted, then the start page is shown through the controller.
                ui["PauseMenu/PauseMenuPanel/ContentPanel/Paused_toMenu"].onClick(() => {
                    App.controller.Unpause();
                    App.controller.AbortGame();
                    App.controller.Navigate(UIPage.StartMenu);
                });

                // Resume only unpauses; nothing in Show re-displays the HUD here, so returning to
                // the game view is left to the controller.
                ui["PauseMenu/PauseMenuPanel/ContentPanel/Paused_Resume"].onClick(() => {
                    App.controller.Unpause();
                });

                // The six ifs test one name against distinct literals, so at most one applies. A
                // name that matches none leaves the three tip texts holding whatever they showed
                // before.
                if (App.model.currentChallenge.name == "Navigation") {
                    ui["PauseMenu/Advice/Content/MenuTip1"].text.text = MenuTip_ego_seq_1;
                    ui["PauseMenu/Advice/Content/MenuTip2"].text.text = MenuTip_ego_seq_2;
                    ui["PauseMenu/Advice/Content/MenuTip3"].text.text = MenuTip_ego_seq_3;
                }
                if (App.model.currentChallenge.name == "Orientation") {
                    ui["PauseMenu/Advice/Content/MenuTip1"].text.text = MenuTip_ego_pts_1;
                    ui["PauseMenu/Advice/Content/MenuTip2"].text.text = MenuTip_ego_pts_2;
                    ui["PauseMenu/Advice/Content/MenuTip3"].text.text = MenuTip_ego_pts_3;
                }
                if (App.model.currentChallenge.name == "Landmarks") {
                    ui["PauseMenu/Advice/Content/MenuTip1"].text.text = MenuTip_ego_lm_1;
                    ui["PauseMenu/Advice/Content/MenuTip2"].text.text = MenuTip_ego_lm_2;
                    ui["PauseMenu/Advice/Content/MenuTip3"].text.text = MenuTip_ego_lm_3;
                }
                if (App.model.currentChallenge.name == "Distal") {
                    ui["PauseMenu/Advice/Content/MenuTip1"].text.text = MenuTip_allo_dist_1;
                    ui["PauseMenu/Advice/Content/MenuTip2"].text.text = MenuTip_allo_dist_2;
                    ui["PauseMenu/Advice/Content/MenuTip3"].text.text = MenuTip_allo_dist_3;
                }
                if (App.model.currentChallenge.name == "Map use") {
                    ui["PauseMenu/Advice/Content/MenuTip1"].text.text = MenuTip_allo_map_1;
                    ui["PauseMenu/Advice/Content/MenuTip2"].text.text = MenuTip_allo_map_2;
                    ui["PauseMenu/Advice/Content/MenuTip3"].text.text = MenuTip_allo_map_3;
                }
                if (App.model.currentChallenge.name == "Configuration") {
                    ui["PauseMenu/Advice/Content/MenuTip1"].text.text = MenuTip_lm_corsi_1;
                    ui["PauseMenu/Advice/Content/MenuTip2"].text.text = MenuTip_lm_corsi_2;
                    ui["PauseMenu/Advice/Content/MenuTip3"].text.text = MenuTip_lm_corsi_3;
                }

                break;
            case UIPage.PostTrainingTips:
                hideBaseMenu();
                ui["PostTrainingTips"].show(true);

                // The name is read once into a local. The same literal checks as the pause menu
                // then pick five tips, with no case for any other name.
                var btnChallengeName = App.model.currentChallenge.name;
                // The button is wired before the tip texts are filled; it leads to StartMenu
                // through the controller.
                ui["PostTrainingTips/Button"].onClick(() => {
                    App.controller.Navigate(UIPage.StartMenu);
                });

                if (btnChallengeName == "Navigation") {
                    ui["PostTrainingTips/TipsPanel/InsertTip1"].text.text = Tip1Text_ego_seq1;
                    ui["PostTrainingTips/TipsPanel/InsertTip2"].text.text = Tip1Text_ego_seq2;
                    ui["PostTrainingTips/TipsPanel/InsertTip3"].text.text = Tip1Text_ego_seq3;
                    ui["PostTrainingTips/TipsPanel/InsertTip4"].text.text = Tip1Text_ego_seq4;
                    ui["PostTrainingTips/TipsPanel/InsertTip5"].text.text = Tip1Text_ego_seq5;
                }

                if (btnChallengeName == "Orientation") {
                    ui["PostTrainingTips/TipsPanel/InsertTip1"].text.text = Tip1Text_ego_pts1;
                    ui["PostTrainingTips/TipsPanel/InsertTip2"].text.text = Tip1Text_ego_pts2;
                    ui["PostTrainingTips/TipsPanel/InsertTip3"].text.text = Tip1Text_ego_pts3;
                    ui["PostTrainingTips/TipsPanel/InsertTip4"].text.text = Tip1Text_ego_pts4;
                    ui["PostTrainingTips/TipsPanel/InsertTip5"].text.text = Tip1Text_ego_pts5;
                }

                if (btnChallengeName == "Landmarks") {
                    ui["PostTrainingTips/TipsPanel/InsertTip1"].text.text = Tip1Text_ego_lm1;
                    ui["PostTrainingTips/TipsPanel/InsertTip2"].text.text = Tip1Text_ego_lm2;
                    ui["PostTrainingTips/TipsPanel/InsertTip3"].text.text = Tip1Text_ego_lm3;
                    ui["PostTrainingTips/TipsPanel/InsertTip4"].text.text = Tip1Text_ego_lm4;
                    ui["PostTrainingTips/TipsPanel/InsertTip5"].text.text = Tip1Text_ego_lm5;
                }

                if (btnChallengeName == "Configuration") {
                    ui["PostTrainingTips/TipsPanel/InsertTip1"].text.text = Tip1Text_lm_corsi1;
                    ui["PostTrainingTips/TipsPanel/InsertTip2"].text.text = Tip1Text_lm_corsi2;
                    ui["PostTrainingTips/TipsPanel/InsertTip3"].text.text = Tip1Text_lm_corsi3;
                    ui["PostTrainingTips/TipsPanel/InsertTip4"].text.text = Tip1Text_lm_corsi4;
                    ui["PostTrainingTips/TipsPanel/InsertTip5"].text.text = Tip1Text_lm_corsi5;
                }

                if (btnChallengeName == "Distal") {
                    ui["PostTrainingTips/TipsPanel/InsertTip1"].text.text = Tip1Text_allo_dist1;
                    ui["PostTrainingTips/TipsPanel/InsertTip2"].text.text = Tip1Text_allo_dist2;
                    ui["PostTrainingTips/TipsPanel/InsertTip3"].text.text = Tip1Text_allo_dist3;
                    ui["PostTrainingTips/TipsPanel/InsertTip4"].text.text = Tip1Text_allo_dist4;
                    ui["PostTrainingTips/TipsPanel/InsertTip5"].text.text = Tip1Text_allo_dist5;
                }

                if (btnChallengeName == "Map use") {
                    ui["PostTrainingTips/TipsPanel/InsertTip1"].text.text = Tip1Text_allo_map1;
                    ui["PostTrainingTips/TipsPanel/InsertTip2"].text.text = Tip1Text_allo_map2;
                    ui["PostTrainingTips/TipsPanel/InsertTip3"].text.text = Tip1Text_allo_map3;
                    ui["PostTrainingTips/TipsPanel/InsertTip4"].text.text = Tip1Text_allo_map4;
                    ui["PostTrainingTips/TipsPanel/InsertTip5"].text.text = Tip1Text_allo_map5;
                }

                break;
            case UIPage.DemoHUD:
                hideBaseMenu();
                // Only Navigation and Landmarks switch between the two explanation panels. For any
                // other challenge both keep their previous visibility inside the now visible
                // DemoHUD.
                ui["DemoHUD"].show(true);

                if (App.model.currentChallenge.name == "Navigation") {
                    ui["DemoHUD/LM_uitleg"].hide();
                    ui["DemoHUD/noLM_uitleg"].show(true);
                }

                if (App.model.currentChallenge.name == "Landmarks") {
                    ui["DemoHUD/LM_uitleg"].show(true);
                    ui["DemoHUD/noLM_uitleg"].hide();
                }

                // Aborting the demo returns to the training selection page rather than to
                // StartMenu.
                ui["DemoHUD/AbortButton"].onClick(() => {
                    App.controller.AbortGame();
                    App.controller.Navigate(UIPage.TrainingSelect);
                });
                break;
            case UIPage.BetweenGames:
                hideBaseMenu();
                ui["BetweenGames"].show(true);

                // roundIndex is zero-based, so after the first round (index 0) this reads "Ronde 1
                // voltooid!".
                ui["BetweenGames/RondeText"].text.text = string.Format("Ronde {0} voltooid!", App.model.currentSession.roundIndex + 1);
                break;
            case UIPage.Login:
                hideBaseMenu();
                ui["LoginMenu"].show(true);

                // The login button calls clickedLogin, which reads both input fields at click time
                // rather than when this page is shown.
                ui["LoginMenu/LoginPanel/LoginButton"].onClick(clickedLogin);
                break;
            case UIPage.Results:
                hideBaseMenu();

                // Only the panel is revealed here. ShowResults calls Show(Results) and then fills
                // the panel's contents.
                ui["ResultMenu"].show(true);
                break;
            case UIPage.Minimap:
                hideBaseMenu();
                ui["MinimapMenu"].show(true);

                // The two conditions are exact complements: the start legend is hidden for Distal
                // and Configuration and shown for every other name, so one branch always decides
                // it.
                if (App.model.currentChallenge.name == "Distal" || App.model.currentChallenge.name == "Configuration") {
                    ui["MinimapMenu/Legend/StartIcon"].hide();
                    ui["MinimapMenu/Legend/StartText"].hide();
                }
                if (App.model.currentChallenge.name != "Distal" && App.model.currentChallenge.name != "Configuration") {
                    ui["MinimapMenu/Legend/StartIcon"].show(true);
                    ui["MinimapMenu/Legend/StartText"].show(true);
                }
                // The goal legend is hidden only for Configuration, and this method never shows it
                // again for later challenges.
                if (App.model.currentChallenge.name == "Configuration") {
                    ui["MinimapMenu/Legend/GoalIcon"].hide();
                    ui["MinimapMenu/Legend/GoalText"].hide();
                }

                // Start enters the game through ShowGame, then looks up the object named
                // "FPSController(Clone)", the name Unity gives an instantiated copy. The lookup
                // therefore needs that instance to exist as soon as ShowGame returns.
                ui["MinimapMenu/MinimapPanel/StartButton"].onClick(() => {
                    App.controller.ShowGame();

                    fpsscript = GameObject.Find("FPSController(Clone)").GetComponent<FirstPersonController>();
                    fpsscript.freemovement();
                });
                break;
            case UIPage.Gameplay:
                hideBaseMenu();
                ui["GameHUD"].show(true);

                // Each HUD element is shown for its one challenge and hidden for all others, so
                // every paired if-block always sets it: the distance bar for Distal, the map-use
                // text for Map use and the Corsi text for Configuration.
                if (App.model.currentChallenge.name == "Distal") {
                    ui["GameHUD/DistanceBar"].show(true);
                }

                if (App.model.currentChallenge.name != "Distal") {
                    ui["GameHUD/DistanceBar"].hide();
                }

                if (App.model.currentChallenge.name != "Map use") {
                    ui["GameHUD/MapUseText"].hide();
                }

                if (App.model.currentChallenge.name == "Map use") {
                    ui["GameHUD/MapUseText"].show(true);
                }

                if (App.model.currentChallenge.name == "Configuration") {
                    ui["GameHUD/MiniInstructions/CorsiTxt"].show(true);
                }

                if (App.model.currentChallenge.name != "Configuration") {
                    ui["GameHUD/MiniInstructions/CorsiTxt"].hide();
                }

                // Example: trainingVariants {"A","B"}, challenge "Distal", blockIndex 1 and
                // roundIndex 0 give "A B Distal 2.1". Both indices are shown one-based.
                ui["GameHUD/ProgressLabel"].text.text = string.Format("{0} {1} {2}.{3}", string.Join(" ", App.model.currentUser.trainingVariants), App.model.currentChallenge.name, App.model.currentSession.blockIndex + 1, App.model.currentSession.roundIndex + 1);
                // Set once here for immediate display; Update keeps overwriting it every frame
                // while the session exists.
                ui["GameHUD/CoinsLabel"].text.text = string.Format("{0}/{1}", App.model.currentSession.inventoryCoins, App.controller.MaxCoins);
                // Restart aborts the running game and navigates to the same challenge, block and
                // round, so the round is replayed rather than advanced.
                ui["GameHUD/RestartButton"].onClick(() => {
                    App.controller.AbortGame();
                    App.controller.Navigate(App.model.currentChallenge, App.model.currentSession.blockIndex, App.model.currentSession.roundIndex);
                });

                // The in-game tips use Unity rich-text colour tags for each "Tip n:" heading and
                // \r\n line breaks. Only the six names below set the text; any other challenge
                // keeps the previous tips.
                if (App.model.currentChallenge.name == "Distal") {
                    ui["GameHUD/GameTipsBackground/GameTipsText"].text.text = " <color=#30B2DDFF>Tip 1:</color>\r\n" +
                                                                              "\nFirst, Rotate to determine your current position. \r\n" +
                                                                              "\n <color=#30B2DDFF>Tip 2:</color>\r\n" +
                                                                              "\nThink about dividing the arena in quadrants\r\n" +
                                                                              "\n ";
                }

                if (App.model.currentChallenge.name == "Configuration") {
                    ui["GameHUD/GameTipsBackground/GameTipsText"].text.text = " <color=#30B2DDFF>Tip 1:</color>\r\n" +
                                                                              "\nFirst, Rotate to determine your current position. \r\n" +
                                                                              "\n <color=#30B2DDFF>Tip 2:</color>\r\n" +
                                                                              "\nThink back to the locations of the pillars on the map\r\n" +
                                                                              "\n ";
                }


                if (App.model.currentChallenge.name == "Map use") {
                    ui["GameHUD/GameTipsBackground/GameTipsText"].text.text = " <color=#30B2DDFF>Tip 1:</color>\r\n" +
                                                                              "\nLook at your map and formulate a plan " +
                                                                              "\r\n" +
                                                                              "\n <color=#30B2DDFF>Tip 2:</color>\r\n" +
                                                                              "\nDead ends can serve as reference points\r\n" +
                                                                              "\n ";
                }

                if (App.model.currentChallenge.name == "Orientation") {
                    ui["GameHUD/GameTipsBackground/GameTipsText"].text.text = " <color=#30B2DDFF>Tip 1:</color>\r\n" +
                                                                              "\nImagine a compass pointing towards the stone while moving. " +
                                                                              "\r\n" +
                                                                              "\n <color=#30B2DDFF>Tip 2:</color>\r\n" +
                                                                              "\nWhen makin a turn, think about the pointer on the compass.\r\n" +
                                                                              "\n";
                }

                if (App.model.currentChallenge.name == "Landmarks") {
                    ui["GameHUD/GameTipsBackground/GameTipsText"].text.text = " <color=#30B2DDFF>Tip 1:</color>\r\n" +
                                                                              "\nOnly remember directions and pictures." +
                                                                              "\r\n" +
                                                                              "\n <color=#30B2DDFF>Tip 2:</color>\r\n" +
                                                                              "\nDo not focus on remembering the order of pictures.n\r\n" +
                                                                              "\n ";
                }

                if (App.model.currentChallenge.name == "Navigation") {
                    ui["GameHUD/GameTipsBackground/GameTipsText"].text.text = " <color=#30B2DDFF>Tip 1:</color>\r\n" +
                                                                              "\nFormulate a mental list of directions." +
                                                                              "\r\n" +
                                                                              "\n <color=#30B2DDFF>Tip 2:</color>\r\n" +
                                                                              "\nFocus on remembering the order of turns. \r\n" +
                                                                              "\n ";
                }

                break;
            // EndBlock adds nothing, so after the hide loop above no top-level panel is visible.
            case UIPage.EndBlock:
                break;
        }
    }

    /// <summary>
    /// Fills the results page from the current session plus the passed result: a per-round summary,
    /// the current level, and a percentage score passed to ResultsUI through its static fields.
    /// Show(Results) runs first so the page is cleared and visible; the cursor is then released
    /// because Show does not do that for this page.
    /// </summary>
    public void ShowResults(SessionResult sessionResult) {
        Show(UIPage.Results);

        // Reset the mouse pointer to visible mode, and release it from the window
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        // Round scores and the block index come from App.model.currentSession, not from
        // sessionResult, which supplies only the percentage.
        Session session = App.model.currentSession;

        // ------------------------------------
        // Results panel content below here
        // ------------------------------------
        var sb = new System.Text.StringBuilder();
        sb.Append("Overzicht:\n");
        // rndNumber counts from 1. Round results {3, 5} produce "Overzicht:", " Ronde 1: 3
        // punten", " Ronde 2: 5 punten" and a trailing blank line; an empty list leaves only the
        // heading.
        int rndNumber = 1;
        foreach(var roundResult in session.roundResults) {
            // Each round result is formatted through its ToString, so the text shows whatever that
            // type prints.
            sb.AppendFormat(" Ronde {0}: {1} punten\n", rndNumber++, roundResult);
        }
        sb.AppendLine();

        //*** Show results in the ResultMenu
        ui["ResultMenu"].show(true);

        // Players score per round results
        ui["ResultMenu/ResultPanel/Message"].text.text = sb.ToString();

        // Back button
        ui["ResultMenu/Button"].onClick(() => {
            ResultsUI.isReset = true; //this one is only used to set the results of the previously trained session to 0, neccassary for the barchart
            Show(UIPage.PostTrainingTips);
        });

        // *** ResultGraph *** //
        ui["ResultMenu/ResultPanel/Title"].text.text = "Resultaten";
        // blockIndex is zero-based, so block 0 shows level 1. In the score step below, a
        // percentage of 0.756 becomes 75.6 and rounds to 76, while an exact half such as 12.5
        // rounds to the even 12 under Mathf.RoundToInt.
        ui["ResultMenu/ResultPanel/ResultGraph/CurrentLevel"].text.text = string.Format("{0}", (1 + session.blockIndex));

        // parse score to ResultsUI.cs
        ResultsUI.DisplayResultScore = Mathf.RoundToInt(sessionResult.percentage * 100f);

        // parse the current level to ResultsUI.cs
        ResultsUI.CurrentLevelTxt = 1 + session.blockIndex;
    }

    /// <summary>
    /// Maps the two known service codes to Dutch messages and shows any other string unchanged.
    /// Unlike Show, it does not hide the other panels, so the error panel opens over the current
    /// page, and its close button hides only the error panel.
    /// </summary>
    void ShowError(string error) {       
        switch (error) {
            case "INVALID_CREDENTIALS":
                error = "Geen geldige login gegevens. Controleer je email adres en wachtwoord.";
                break;
            case "INVALID_TOKEN":
                error = "Je sessie is verlopen. Log opnieuw in.";
                break;
        }

        ui["ErrorPanel"].show(true);
        ui["ErrorPanel/Panel/Message"].text.text = error;

        ui["ErrorPanel/Panel/CloseButton"].onClick(() => {
            ui["ErrorPanel"].hide();
        });
    }

    /// <summary>
    /// Reads the username and password when the button is clicked and passes them to
    /// App.service.Login with a callback. On success it goes straight to StartMenu through Show,
    /// not the controller; on failure it hands the error code to ShowError for translation.
    /// </summary>
    void clickedLogin() {
        string username = ui["LoginMenu/LoginPanel/UsernameInputField"].getComponent<InputField>().text;
        string password = ui["LoginMenu/LoginPanel/PasswordInputField"].getComponent<InputField>().text;

        App.service.Login(username, password, (bool succes, string error) => {
            if(succes) {                
                Show(UIPage.StartMenu);
            } else {
                ShowError(error);
            }
        });
    }

    /// <summary>
    /// Shows the level picker and styles each entry of LevelButtons by comparing its index with
    /// parseProgressblock. Example with parseProgressblock 2 and five buttons: indexes 0 and 1 are
    /// unlocked at alpha 0.65, index 2 is active at full alpha, and indexes 3 and 4 are locked,
    /// white and not interactable.
    /// </summary>
    void showTraining_Difficulty() {
        ui["Training_Difficulty"].show(true);

        // Back reselects Training in the sidebar because Show(TrainingSelect) resets every
        // highlight.
        ui["Training_Difficulty/Training_DifficultyPanel/MenuPanelTitle/BackButton"].onClick(() => {
            Show(UIPage.TrainingSelect);
            MenuSidebar.SetButtonActive(MenuSidebar.TrainingMenu);
        });

        Debug.Log("the select challenge = " + parseCurrentChallenge);
        Debug.Log("the corresponding BlockProgress = " + parseProgressblock.ToString());

        // Level Buttons
        for (int levelCounter = 0; levelCounter < LevelButtons.Length; levelCounter++) {
            // Unlocked button
            if (levelCounter < parseProgressblock) {
                // Buttons before the progress index stay clickable with the open sprite; their
                // 0.65 alpha sets them apart from the current button.
                LevelButtons[levelCounter].interactable = true;
                LevelButtons[levelCounter].GetComponent<Image>().color = new Color(0f, 0f, .4f, .65f);
                LevelButtons[levelCounter].GetComponent<Image>().sprite = LevelOpen;
            }

            // Active button
            if (levelCounter == parseProgressblock) {
                // If parseProgressblock is at or beyond LevelButtons.Length, no button is marked
                // active and every button is unlocked.
                LevelButtons[levelCounter].interactable = true;
                LevelButtons[levelCounter].GetComponent<Image>().color = new Color(0f, 0f, .4f, 1f);
                LevelButtons[levelCounter].GetComponent<Image>().sprite = LevelOpen;
            }

            // The loop variable is copied because a for-loop variable is a single shared variable.
            // A lambda capturing levelCounter directly would read its final value,
            // LevelButtons.Length, on every click.
            int level = levelCounter;
            // A click stores the zero-based level in LvlDifficultySelection, which the instruction
            // page uses to pick its text and passes on as the block index.
            new UIAdapter { transform = LevelButtons[levelCounter].transform as RectTransform }.onClick(() => {
                LvlDifficultySelection = level;
                Show(UIPage.TaskInstructionsMenu);
            });

            // Locked buttons
            if (levelCounter > parseProgressblock) {
                // A negative parseProgressblock puts every index above it, so every button is
                // locked.
                LevelButtons[levelCounter].interactable = false;
                LevelButtons[levelCounter].GetComponent<Image>().color = Color.white;
                LevelButtons[levelCounter].GetComponent<Image>().sprite = LevelLocked;

            }
        }
    }

    /// <summary>
    /// Wires the back and start buttons, shows the instruction page, then fills its goal text,
    /// three step texts and three images from the fields that match parseCurrentChallenge. Map use
    /// also depends on LvlDifficultySelection, which chooses among three text sets by level band.
    /// </summary>
    void showTaskInstructionsMenu() {
            Debug.Log(LvlDifficultySelection);
        // GoBack Button
        ui["TaskInstructionsMenu/Instruction_MainPanel/MenuPanelTitle/BackButton"].onClick(() => {
            Show(UIPage.Training_Difficulty);
        });
        // Start builds a new Session object before navigating, so the run does not continue on the
        // previous one. The challenge is looked up by name in App.model.content.challenges, and
        // Array.Find gives null if none matches. The chosen level becomes the block index, with
        // round 0.
        ui["TaskInstructionsMenu/Instruction_MainPanel/StartButton"].onClick(() => {
            App.model.currentSession = new Session();
            App.controller.Navigate(System.Array.Find(App.model.content.challenges, c => c.name == parseCurrentChallenge), LvlDifficultySelection, 0);
        });

        // The page is shown after the handlers are attached and before its content is filled; all
        // of this happens in one call, so the order does not show on screen.
        ui["TaskInstructionsMenu"].show(true);

        if (parseCurrentChallenge == "Navigation") {
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_Goals/Instruction_Dynamic_Goal/Text"].text.text = GText_ego_seq;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_ego_seq_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_ego_seq_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_ego_seq_3;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_ego_seq_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_ego_seq_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_ego_seq_3;
        }
        if (parseCurrentChallenge == "Orientation") {
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_Goals/Instruction_Dynamic_Goal/Text"].text.text = GText_ego_pts;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_ego_pts_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_ego_pts_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_ego_pts_3;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_ego_pts_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_ego_pts_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_ego_pts_3;
        }
        if (parseCurrentChallenge == "Landmarks") {
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_Goals/Instruction_Dynamic_Goal/Text"].text.text = GText_ego_lm;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_ego_lm_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_ego_lm_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_ego_lm_3;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_ego_lm_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_ego_lm_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_ego_lm_3;
        }
        // Configuration draws on the allo_loc texts and images.
        if (parseCurrentChallenge == "Configuration") {
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_Goals/Instruction_Dynamic_Goal/Text"].text.text = GText_allo_loc;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_allo_loc_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_allo_loc_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_allo_loc_3;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_allo_loc_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_allo_loc_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_allo_loc_3;
        }
        if (parseCurrentChallenge == "Distal") {
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_Goals/Instruction_Dynamic_Goal/Text"].text.text = GText_allo_dist;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_allo_dist_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_allo_dist_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_allo_dist_3;

            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_allo_dist_1;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_allo_dist_2;
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_allo_dist_3;
        }
        if (parseCurrentChallenge == "Map use") {
            
            ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_Goals/Instruction_Dynamic_Goal/Text"].text.text = GText_allo_map;

            // Map use level bands: levels 0–2 use the _1 texts, 3–5 the _2 texts, and 6 and above
            // the _3 texts, so level 4 gets Gtext_allo_map_1_2. Negative values fall into the
            // first band.
            if (LvlDifficultySelection < 3) {
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_allo_map_1_1;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_allo_map_2_1;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_allo_map_3_1;

                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_allo_map_1;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_allo_map_2;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_allo_map_3;
            }
            if (LvlDifficultySelection < 6 && LvlDifficultySelection > 2) {
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_allo_map_1_2;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_allo_map_2_2;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_allo_map_3_2;

                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_allo_map_1;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_allo_map_2;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_allo_map_3;
            }
            // From level 6 on, the second and third images switch to Inst_allo_map_4 and
            // Inst_allo_map_5; the first image stays Inst_allo_map_1 in every band.
            if (LvlDifficultySelection > 5) {
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Instruct1/Instruct_Text1"].text.text = Gtext_allo_map_1_3;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Instruct2/Instruct_Text2"].text.text = Gtext_allo_map_2_3;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Instruct3/Instruct_Text3"].text.text = Gtext_allo_map_3_3;

                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel1/Image1/Instruct_Image1"].image.sprite = Inst_allo_map_1;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel2/Image2/Instruct_Image2"].image.sprite = Inst_allo_map_4;
                ui["TaskInstructionsMenu/Instruction_MainPanel/Instructions_SubPanels/InstructionPanel3/Image3/Instruct_Image3"].image.sprite = Inst_allo_map_5;
            }
        }
    }

    // MapUse_instructions will display the relevant instruction for the Map use training
    public void MapUse_instructions() {
        // Chooses between the two map-use hint texts from Controller.MapViewMode. Splitscreen
        // shows A, SplitscreenHidePlayer shows B, MinimapFirst hides both, and any other mode
        // leaves them as they were. Show(Gameplay) only toggles the parent MapUseText, so the
        // child is picked here.
        Debug.Log("runscript MapUse_instructions");

        // Input A = visualization text bottom left screen
        if (Controller.MapViewMode == "Splitscreen") {
            ui["GameHUD/MapUseText/MapUseTextA"].show(true);
            ui["GameHUD/MapUseText/MapUseTextB"].hide();
        }

        if (Controller.MapViewMode == "SplitscreenHidePlayer") {
            ui["GameHUD/MapUseText/MapUseTextA"].hide();
            ui["GameHUD/MapUseText/MapUseTextB"].show(true);
        }

        if (Controller.MapViewMode == "MinimapFirst") {
            ui["GameHUD/MapUseText/MapUseTextA"].hide();
            ui["GameHUD/MapUseText/MapUseTextB"].hide();
        }
    }

    //animations
    public GameObject PointDown_prefab;
    /// <summary>
    /// Each Animate_PointDown or silent call overwrites these three fields with the animators of
    /// its newly created instance.
    /// </summary>
    public Animator PointDown_Anim_prefab_L;
    public Animator PointDown_Anim_prefab_R;
    public Animator PointDown_Anim_prefab_M;

    /// <summary>
    /// Spawns the point-loss prefab under UI_Canvas, fires the three animator triggers, schedules
    /// the instance for destruction and requests the "loseCoin" tune through AudioSystem.PlayTune.
    /// Each call creates its own instance, so rapid calls overlap rather than restart one
    /// animation.
    /// </summary>
    public void Animate_PointDown() {
        GameObject Anim_Point_Down = Instantiate(PointDown_prefab);
        // SetParent with worldPositionStays false keeps the prefab's local RectTransform values,
        // so it is laid out relative to the canvas instead of keeping its world position.
        Anim_Point_Down.transform.SetParent(UI_Canvas.transform, false);

        // Transform.Find with a plain name searches only direct children, so PointDown_L,
        // PointDown_R and PointDown_M must sit directly under the prefab root, each with an
        // Animator.
        PointDown_Anim_prefab_L = Anim_Point_Down.transform.Find("PointDown_L").gameObject.GetComponent<Animator>();
        PointDown_Anim_prefab_R = Anim_Point_Down.transform.Find("PointDown_R").gameObject.GetComponent<Animator>();
        PointDown_Anim_prefab_M = Anim_Point_Down.transform.Find("PointDown_M").gameObject.GetComponent<Animator>();

        PointDown_Anim_prefab_L.SetTrigger("PointDownLeftTrigger");
        PointDown_Anim_prefab_R.SetTrigger("PointDownRightTrigger");
        PointDown_Anim_prefab_M.SetTrigger("PointDownTextTrigger");

        // The 2-second delay removes the whole instance, so only the part of the animation that
        // fits in that time is seen.
        Destroy(Anim_Point_Down, 2f);
        AudioSystem.PlayTune = "loseCoin";
    }
    /// <summary>
    /// Same spawn, triggers and 2-second lifetime as Animate_PointDown, but AudioSystem.PlayTune is
    /// left untouched.
    /// </summary>
    public void Animate_PointDown_silent() {
        GameObject Anim_Point_Down = Instantiate(PointDown_prefab);
        Anim_Point_Down.transform.SetParent(UI_Canvas.transform, false);

        PointDown_Anim_prefab_L = Anim_Point_Down.transform.Find("PointDown_L").gameObject.GetComponent<Animator>();
        PointDown_Anim_prefab_R = Anim_Point_Down.transform.Find("PointDown_R").gameObject.GetComponent<Animator>();
        PointDown_Anim_prefab_M = Anim_Point_Down.transform.Find("PointDown_M").gameObject.GetComponent<Animator>();

        PointDown_Anim_prefab_L.SetTrigger("PointDownLeftTrigger");
        PointDown_Anim_prefab_R.SetTrigger("PointDownRightTrigger");
        PointDown_Anim_prefab_M.SetTrigger("PointDownTextTrigger");

        Destroy(Anim_Point_Down, 2f);
      
    }
    [Header("Score Animation")]
    public GameObject PointUp_prefab;
    /// <summary>
    /// Holds the animator of the most recent point-gain instance and is overwritten on each call.
    /// </summary>
    public Animator PointUp_Anim_prefab;

    /// <summary>
    /// Point-gain counterpart of the loss animation: one direct child "Point_Up_image", one
    /// trigger, the same 2-second lifetime and the "oneCoin" tune.
    /// </summary>
    public void PointUp_Animation() {
        Debug.Log("played via PointUp_Animation");

        GameObject Anim_Point_Up = Instantiate(PointUp_prefab);
        Anim_Point_Up.transform.SetParent(UI_Canvas.transform, false);

        PointUp_Anim_prefab = Anim_Point_Up.transform.Find("Point_Up_image").gameObject.GetComponent<Animator>();
        PointUp_Anim_prefab.SetTrigger("OnePointUpTrigger");
        Destroy(Anim_Point_Up, 2f);
        AudioSystem.PlayTune = "oneCoin";
    }
    public GameObject TwoPointUp_prefab;
    /// <summary>
    /// Holds the animator of the most recent two-point instance and is overwritten on each call.
    /// </summary>
    public Animator TwoPointUp_Anim_prefab;

    /// <summary>
    /// Same pattern for two points, using the direct child "2Point_Up_image", the
    /// "TwoPointUpTrigger" trigger and the "twoCoin" tune.
    /// </summary>
    public void TwoPointUp_Animation() {
        GameObject Anim_TwoPoint_Up = Instantiate(TwoPointUp_prefab);
        Anim_TwoPoint_Up.transform.SetParent(UI_Canvas.transform, false);

        TwoPointUp_Anim_prefab = Anim_TwoPoint_Up.transform.Find("2Point_Up_image").gameObject.GetComponent<Animator>();
        TwoPointUp_Anim_prefab.SetTrigger("TwoPointUpTrigger");
        Destroy(Anim_TwoPoint_Up, 2f);
        AudioSystem.PlayTune = "twoCoin";
    }

    /// <summary>
    /// Dutch texts for the Map use instruction page: one goal text, then step texts named
    /// Gtext_allo_map_p_b, where p is the panel (1–3) and b is the level band chosen in
    /// showTaskInstructionsMenu.
    /// </summary>
    string GText_allo_map = "In deze training oefent u met het gebruik van een plattegrond. Planning is belangrijk: bedenk voordat u gaat wandelen welke route u loopt. Bij deze strategie gebruikt u een plattegrond of navigatiesysteem.";

    string Gtext_allo_map_1_1 = "U ziet een plattegrond van de stad. De <b>blauwe cirkel</b> laat uw huidige positie in de stad zien. De <b>rode cirkel</b> geeft aan waar u heen moet lopen.";
    string Gtext_allo_map_2_1 = "Tijdens het afleggen van de route kunt u steeds kijken op de plattegrond waar u bent. Neem de <b>kortste route</b> naar de rode stip. Probeer zo min mogelijk kruispunten te bezoeken.";
    string Gtext_allo_map_3_1 = "Bij elk kruispunt verliest u 1 punt. Pas op voor wegwerkzaamheden: hier verliest u 2 punten. Probeer de route zo te kiezen dat u zo min mogelijk punten verliest. U speelt 3 rondes.";

    string Gtext_allo_map_1_2 = "U ziet een plattegrond van de stad. De <b>blauwe cirkel</b> is uw startlocatie. Deze <b>beweegt niet met u mee</b>. De <b>rode cirkel</b> geeft aan waar u heen moet lopen.";
    string Gtext_allo_map_2_2 = "Gebruik de plattegrond om te zien waar u vandaan komt. Kijk steeds hoe u gelopen heeft vanaf het startpunt. Neem de <b>kortste route</b> naar de rode stip. Probeer zo min mogelijk kruispunten te bezoeken.";
    string Gtext_allo_map_3_2 = "Bij elk kruispunt verliest u 1 punt. Pas op voor wegwerkzaamheden: hier verliest u 2 punten. Probeer de route zo te kiezen dat u zo min mogelijk punten verliest. U speelt 3 rondes.";

    string Gtext_allo_map_1_3 = "U ziet eerst een plattegrond van de stad. De <b>blauwe cirkel</b> is uw startpunt. De <b>rode cirkel</b> is uw doel. Stippel een route uit voordat u begint. Denk vooruit: wat doet u bij elk kruispunt?";
    string Gtext_allo_map_2_3 = "U ziet de plattegrond alleen voordat u begint. U moet de <b>route zonder plattegrond</b> lopen. Bedenk steeds welke afslag u moet nemen bij elk kruispunt.";
    string Gtext_allo_map_3_3 = "Bij elk kruispunt verliest u 1 punt. Pas op voor op wegwerkzaamheden: hier verliest u 2 punten. Probeer de <b>kortste route</b> te nemen en zo min mogelijk punten te verliezen. U speelt 3 rondes.";

    /// <summary>
    /// Distal instruction texts: a goal text plus the texts for panels 1–3.
    /// </summary>
    string GText_allo_dist = "In deze training oefent u met het helikopter-perspectief. U leert welke informatie u moet onthouden als u een plattegrond gebruikt. U oefent ook met het vinden van plaatsen aan de hand van opvallende herkenningspunten in de omgeving.";

    string Gtext_allo_dist_1 = "U ziet een plattegrond van de omgeving. De rode stip laat zien waar u heen moet lopen. Onthoud goed waar de rode stip ligt ten opzichte van andere voorwerpen.";
    string Gtext_allo_dist_2 = "U wordt in de omgeving geplaatst. Denk aan de plattegrond en gebruik de voorwerpen om te bepalen waar het doel (de rode stip) is.";
    string Gtext_allo_dist_3 = "Probeer met zo min mogelijk stappen naar het doel te lopen. Bovenaan het scherm ziet u hoeveel stappen u zet. Hoe minder stappen, hoe meer punten u verdient. Er zijn 3 rondes.";

    /// <summary>
    /// Navigation instruction texts use the ego_seq names.
    /// </summary>
    string GText_ego_seq = "In deze training oefent u met het onthouden van een reeks afslagen. Het onthouden van een volgorde, zoals links-rechts-links, is een eenvoudige strategie. Deze strategie is handig in een nieuwe of drukke omgeving. Probeer de route vanuit het ik-perspectief te onthouden.";

    string Gtext_ego_seq_1 = "U bekijkt eerst een demonstratieroute door de stad. Onthoud de volgorde van de links- en rechtsafslagen.";
    string Gtext_ego_seq_2 = "U wordt in de omgeving geplaatst. Herhaal de volgorde van afslagen zoals in de demonstratieroute.";
    string Gtext_ego_seq_3 = "Neemt u bij een kruispunt de juiste afslag? Dan krijgt u 1 punt. Neemt u een verkeerde afslag? Dan verliest u 1 punt. U speelt 3 rondes.";

    /// <summary>
    /// Landmarks instruction texts use the ego_lm names.
    /// </summary>
    string GText_ego_lm = "In deze training oefent u met het koppelen van een herkenningspunt aan een richting. Als u een koppeling onthoudt tussen een herkenningspunt en een actie (bijvoorbeeld: bij de slager links), hoeft u niet veel andere informatie te onthouden.";

    string Gtext_ego_lm_1 = "U bekijkt eerst een demonstratieroute door de stad. Onthoud de herkenningspunten en de bijbehorende afslagrichting. De volgorde van de herkenningspunten hoeft u niet te onthouden.";
    string Gtext_ego_lm_2 = "U wordt in de omgeving geplaatst. Neem bij elk herkenningspunt de juiste afslag. <b>Let op</b>: de volgorde van de herkenningspunten kan anders zijn dan in de demonstratie.";
    string Gtext_ego_lm_3 = "Neemt u bij een herkenningspunt de juiste afslag? Dan krijgt u 1 punt. Neemt u een verkeerde afslag? Dan verliest u 1 punt. U speelt 3 rondes.";


    /// <summary>
    /// Orientation instruction texts use the ego_pts names.
    /// </summary>
    string GText_ego_pts = "In deze training oefent u met het behouden en bijwerken van uw richtingsgevoel. Stel uw richtingsgevoel voor als een kompas dat altijd naar de startlocatie wijst. Houd dit denkbeeldige kompas in gedachten en pas het aan tijdens het lopen door de gangen. Deze strategie is handig in onbekende omgevingen, maar u moet tijdens het navigeren alert blijven.";

    string Gtext_ego_pts_1 = "U gaat door een gebouw wandelen. U start bij de ingang (de startlocatie) en volgt de gang naar het eindpunt. Na een paar meter wordt u gevraagd te wijzen naar de ingang van het gebouw.";
    string Gtext_ego_pts_2 = "Wijs met uw vinger in de juiste richting en druk op <b>SPATIE.</b> Daarna worden de muren doorzichtig. U ziet waar u naar gewezen heeft.";
    string Gtext_ego_pts_3 = "Door weer op SPATIE te drukken verschijnen de muren weer, en kunt u verder. U krijgt punten hoe preciezer u aanwijst. Er volgen 3 rondes.";

    /// <summary>
    /// Configuration instruction texts use the allo_loc names.
    /// </summary>
    string GText_allo_loc = "In deze training gaat u oefenen met het onthouden van plaatsen en de volgorde waarin deze bezocht moeten worden. U oefent zo met het gebruiken van informatie van een plattegrond, zonder dat u specifieke herkenningspunten hoeft te onthouden. Bestudeer de plattegrond goed en stippel een route uit.";

    string Gtext_allo_loc_1 = "U krijgt een plattegrond te zien van de tuin met daarin 9 perkjes. U moet de perkjes in een bepaalde volgorde bezoeken. De cijfers op de plattegrond geven de volgorde aan.";
    string Gtext_allo_loc_2 = "U wordt in de omgeving geplaatst. Loop naar het eerste perkje en druk op SPATIE. Als dit de juiste plek was verdient u een punt. Was het de verkeerde plek, dan verliest u een punt.";
    string Gtext_allo_loc_3 = "Denk terug aan de plattegrond en bezoek de perkjes in de juiste volgorde. Probeer zo veel mogelijk punten te verdienen. Er volgen 3 rondes.";

    /// <summary>
    /// Five post-training tips per challenge, shown by Show(PostTrainingTips). Suffix to challenge:
    /// ego_seq Navigation, ego_lm Landmarks, ego_pts Orientation, allo_dist Distal, allo_map Map
    /// use, lm_corsi Configuration.
    /// </summary>
    string Tip1Text_ego_seq1 = "<b>Tip 1:</b> Goed navigeren begint met een goede voorbereiding. Beslis voordat u de deur uit gaat dat u deze strategie gaat gebruiken.";
    string Tip1Text_ego_seq2 = "<b>Tip 2:</b> Maak eens een lijst van afslagen van uw huis naar een bekende plek (zoals de supermarkt). Zo kunt u de strategie in een veilige omgeving uitproberen.";
    string Tip1Text_ego_seq3 = "<b>Tip 3:</b> Wanneer u eenmaal een lijst hebt van een reeks afslagen, bedenk dan dat de omgekeerde volgorde u helpt terug te gaan naar het begin. Links-Rechts-Links wordt Rechts-Links-Rechts.";
    string Tip1Text_ego_seq4 = "<b>Tip 4:</b> Bij deze strategie hoeft u geen herkenningspunten te onthouden. Focus alleen op het onthouden van een lijst met afslagen.";
    string Tip1Text_ego_seq5 = "<b>Tip 5:</b> Wees u bewust van alle afslagen die u tegenkomt. Let ook op kruispunten met wegen die rechtdoor gaan.";

    string Tip1Text_ego_lm1 = "<b>Tip 1:</b> Navigeren begint met een goede voorbereiding. Bepaal voordat u de deur uit gaat dat u deze strategie gaat gebruiken. ";
    string Tip1Text_ego_lm2 = "<b>Tip 2:</b> Probeer tijdens het navigeren uw aandacht enkel te richten op herkenningspunten in de omgeving en de afslagen die u hier neemt.";
    string Tip1Text_ego_lm3 = "<b>Tip 3:</b> Probeer eens een ezelsbruggetje te maken met herkenningspunten en afslagen.";
    string Tip1Text_ego_lm4 = "<b>Tip 4:</b> Onthoud herkenningspunten die uniek zijn: Liever een herkenbaar standbeeld dan een lantaarnpaal.";
    string Tip1Text_ego_lm5 = "<b>Tip 5:</b> Onthoud herkenningspunten die stabiel zijn: Liever een herkenbaar gebouw dan een geparkeerde auto.";

    string Tip1Text_ego_pts1 = "<b>Tip 1:</b> Zoals in de training te zien kunt u deze strategie gebruiken in een gebouw. De strategie kan ook gebruikt buiten gebruikt worden.";
    string Tip1Text_ego_pts2 = "<b>Tip 2:</b> Wanneer u in een nieuwe stad aankomt, dan kunt u de locatie van het station, uw geparkeerde auto of uw hotel als startlocatie gebruiken.";
    string Tip1Text_ego_pts3 = "<b>Tip 3:</b> Probeer tijdens het afleggen van een route regelmatig terug te denken aan de startlocatie. Als u dit niet bijhoudt, kunt u verdwalen.";
    string Tip1Text_ego_pts4 = "<b>Tip 4:</b> Wanneer u een bocht maakt of afslaat, dan wijzigt uw oriëntatie ten opzichte van de startlocatie. Dit is een goed moment om u te heroriënteren.";
    string Tip1Text_ego_pts5 = "<b>Tip 5:</b> Als u deze strategie gebruikt, hoeft u geen herkenningspunten te onthouden. Richt u volledig op het behouden van uw richtingsgevoel.";

    string Tip1Text_allo_dist1 = "<b>Tip 1:</b> Wanneer u in een onbekende omgeving komt, kijk eerst goed rond. Let op welke herkenningspunten aanwezig zijn.";
    string Tip1Text_allo_dist2 = "<b>Tip 2:</b> Zijn er herkenningspunten in de omgeving die altijd zichtbaar zijn, bijvoorbeeld een kerktoren? Onthoud waar u bent ten opzichte van deze herkenningspunten.";
    string Tip1Text_allo_dist3 = "<b>Tip 3:</b> Teken een plattegrond van een omgeving die u goed kent. Zet de herkenningspunten op de kaart. Op deze manier oefent u uw helikopter-perspectief.";
    string Tip1Text_allo_dist4 = "<b>Tip 4:</b> Probeer te bedenken hoe ver de herkenningspunten van elkaar af liggen in een gebied dat u goed kent.";
    string Tip1Text_allo_dist5 = "<b>Tip 5:</b> Gebruik eens een papieren plattegrond tijdens een wandeling. Kunt u steeds aangeven waar u op de kaart bent? Hoe gaat dat met Google Maps? ";

    string Tip1Text_allo_map1 = "<b>Tip 1:</b> Goed navigeren begint met een goede voorbereiding. Plan voordat u de deur uitgaat uw route en strategie.";
    string Tip1Text_allo_map2 = "<b>Tip 2:</b> Kijk voordat u de deur uitgaat uw route eens op Google Maps of op een andere (papieren of digitale) kaart. Probeer belangrijke kruispunten te onthouden.";
    string Tip1Text_allo_map3 = "<b>Tip 3:</b> Wanneer u een navigatiehulpmiddel gebruikt (bijvoorbeeld op de telefoon), denk dan actief mee over de route. Bedenk wat u zult tegenkomen als u een afslag neemt.";
    string Tip1Text_allo_map4 = "<b>Tip 4:</b> Stel uzelf de vraag: Hoe ziet de route die ik loop eruit vanuit een helikopter-perspectief?";
    string Tip1Text_allo_map5 = "<b>Tip 5:</b> Bedenk dat u altijd terug kunt lopen naar een bekend kruispunt. Neem de tijd om goed te bedenken waar u heen gaat lopen.";

    string Tip1Text_lm_corsi1 = "<b>Tip 1:</b> Wanneer u een route aflegt, zult u locaties in een bepaalde volgorde tegenkomen. Stel een plattegrond voor van de omgeving en geef belangrijke locaties een nummer.";
    string Tip1Text_lm_corsi2 = "<b>Tip 2:</b> Denk tijdens het navigeren terug aan de plattegrond met de genummerde locaties. Waar liggen de locaties ten opzichte van elkaar?";
    string Tip1Text_lm_corsi3 = "<b>Tip 3:</b> Denk terug aan de plattegrond. Kunt u een kortere route bedenken?";
    string Tip1Text_lm_corsi4 = "<b>Tip 4:</b> In deze training komt u er achter hoeveel locaties u kunt onthouden. Probeer in de echte wereld niet meer locaties te onthouden dan u in deze training kunt.";
    string Tip1Text_lm_corsi5 = "<b>Tip 5:</b> Gebruik deze strategie eens in een supermarkt. Geef de schappen een volgorde-nummer en houd u aan deze route.";

    /// <summary>
    /// Three pause-menu tips per challenge, shown by Show(PauseMenu) with the same
    /// suffix-to-challenge mapping as the post-training tips.
    /// </summary>
    string MenuTip_ego_seq_1 = "Slaat u een doodlopende gang in? Dan heeft u een verkeerde afslag genomen en verliest u 1 punt.";
    string MenuTip_ego_seq_2 = "Onthoud de demonstratieroute vanuit het <b>ik-perspectief</b>. Onthoud bij elk kruispunt welke actie u moet nemen, in de juiste volgorde.";
    string MenuTip_ego_seq_3 = "Tel hoeveel afslagen u neemt: hoe vaak links en hoe vaak rechts.";

    string MenuTip_ego_pts_1 = "Stel uw richtingsgevoel voor als een kompas dat altijd naar de startpositie wijst. Werk Werk de richting van dit kompas bij tijdens het lopen.";
    string MenuTip_ego_pts_2 = "Let goed op bij het heroriënteren (wanneer de muren doorzichtig worden). Pas het denkbeeldige kompas aan.";
    string MenuTip_ego_pts_3 = "De rode pijl laat zien welke kant u moet lopen na het wijzen.";

    string MenuTip_ego_lm_1 = "De volgorde van de kruispunten kan anders zijn dan in de demonstratievideo. Onthoud alleen de afslagen bij de herkenningspunten.";
    string MenuTip_ego_lm_2 = "Kunt u een ezelsbruggetje bedenken om de juiste richting bij een herkenningspunt te onthouden?";
    string MenuTip_ego_lm_3 = "Slaat u een doodlopende gang in? Dan heeft u een verkeerde afslag genomen.";

    string MenuTip_allo_map_1 = "Gebruik doodlopende gangen als oriëntatiepunten. Deze staan ook op de plattegrond.";
    string MenuTip_allo_map_2 = "Maak een plan voordat u begint te lopen. Welke herkenningspunten verwacht u tegen te komen?";
    string MenuTip_allo_map_3 = "Soms moet u de omgeving eerst verkennen voordat u weet waar u op de plattegrond bent. U kunt altijd teruglopen naar het vorige kruispunt.";

    string MenuTip_allo_dist_1 = "Als de stappenteller (gele balk bovenaan in het midden) leeg is, wordt de locatie van de rode stip aangegeven met een rood pijltje.";
    string MenuTip_allo_dist_2 = "Probeer denkbeeldige lijnen te trekken tussen de voorwerpen. Dit helpt u om de ruimte beter te begrijpen.";
    string MenuTip_allo_dist_3 = "Kijk eerst goed rond voordat u begint te lopen. Rondkijken kost geen punten.";

    string MenuTip_lm_corsi_1 = "Denk terug aan de plattegrond. Waar bent u nu?";
    string MenuTip_lm_corsi_2 = "Gebruik het startpunt als referentie.";
    string MenuTip_lm_corsi_3 = "Druk op SPATIE. Kijk daarna naar de score: +1 punt betekent dat u het goed heeft gedaan. U kunt dan doorgaan naar de volgende locatie.";

    /// <summary>
    /// Zero-based level chosen on the difficulty page. It is also the block index handed to
    /// Navigate and selects the Map use text band.
    /// </summary>
    public int LvlDifficultySelection;
    [Header("Game preview images")]
    public Sprite egonav;
    public Sprite egoori;
    public Sprite egoldm;


    public Sprite allocfg;
    public Sprite allodst;
    public Sprite allomap;

    [Header("Level Buttons")]
    public Sprite LevelLocked;
    public Sprite LevelOpen;
    /// <summary>
    /// Index i of this array stands for level i. Its length bounds the styling loop in
    /// showTraining_Difficulty, so adding a level means adding a button here.
    /// </summary>
    public Button[] LevelButtons;

    [Header("Instruction Images")]
    public Sprite Inst_ego_seq_1;
    public Sprite Inst_ego_seq_2;
    public Sprite Inst_ego_seq_3;

    public Sprite Inst_ego_lm_1;
    public Sprite Inst_ego_lm_2;
    public Sprite Inst_ego_lm_3;

    public Sprite Inst_ego_pts_1;
    public Sprite Inst_ego_pts_2;
    public Sprite Inst_ego_pts_3;

    /// <summary>
    /// Map use has five images: levels below 6 use images 1–3, and levels from 6 on use images 1, 4
    /// and 5.
    /// </summary>
    public Sprite Inst_allo_map_1;
    public Sprite Inst_allo_map_2;
    public Sprite Inst_allo_map_3;
    public Sprite Inst_allo_map_4;
    public Sprite Inst_allo_map_5;

    public Sprite Inst_allo_dist_1;
    public Sprite Inst_allo_dist_2;
    public Sprite Inst_allo_dist_3;

    public Sprite Inst_allo_loc_1;
    public Sprite Inst_allo_loc_2;
    public Sprite Inst_allo_loc_3;
    string CorsiMessage;
}
