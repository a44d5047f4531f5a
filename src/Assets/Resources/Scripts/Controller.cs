/*
 * Runs each round of a set of navigation and memory challenges in Unity. Navigate picks a map,
 * loads a level scene additively and then runs a local setup routine. That routine builds the
 * level, spawns the player and installs a per-frame SceneUpdate delegate and collision handlers
 * for the challenge type. The handlers score coins in App.model.currentSession. When a round ends
 * they write roundDetails and set BetweenRounds with OnsetTimeBR. Update calls BetweenRoundsTime
 * every frame, which shows an interval page for BRTime seconds and then calls CompleteRound; that
 * either navigates to the next round of the block or scores the block and updates the user's block
 * progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Registers itself as App.controller in Awake. Much of its state (PlayState, BetweenRounds,
/// CurrentOrder and the session's coin count) is written both by the per-round lambdas built in
/// Navigate and by the Update loop, so changes to one side must respect the other.
/// </summary>
public class Controller : MonoBehaviour
{
    // components
    public Content           contentref;
    /// <summary>
    /// Instantiated by SpawnPlayer only when no player object is alive; Navigate destroys the old
    /// one at the start of every round.
    /// </summary>
    public GameObject        playerPrefab;
    /// <summary>
    /// Top-down camera shared by the minimap and split-screen views; ShowMinimap, ShowGame and
    /// ShowSplitscreen each rewrite its viewport rect, and the first and last also set its
    /// orthographic size.
    /// </summary>
    public Camera            minimapCamera;
    [SerializeField] public string[] sceneList;

    // scene management
    private Scene mainScene;
    /// <summary>
    /// The additively loaded level. LoadScene unloads it before loading the next one, and the
    /// camera, target and room searches are limited to it.
    /// </summary>
    private Scene loadedScene;

    // level entities
    private GameObject player;

    // Timing
    private float challengeStartTime;
    /// <summary>
    /// Restarted by ShowGame and ShowSplitscreen. CompleteRound and AbortGame report the time since
    /// this value as the round duration, so time spent before the game view appears is not counted.
    /// </summary>
    private float levelStartTime;

    // update cycles
    private Action SceneUpdate;

    // EXTRA COMPONENTS //

    // FPS ALLO
    public FirstPersonController fpsscript;
    /// <summary>
    /// Compared with the session's roundIndex in BetweenRoundsTime; every challenge setup in
    /// Navigate overwrites it.
    /// </summary>
    public int MaxRounds;
    /// <summary>
    /// Length of the bumper sequence in the block-layout challenge; a round ends when CurrentOrder
    /// reaches it.
    /// </summary>
    public int OrderAmount;
    /// <summary>
    /// Maximum coins reported to CompleteRound for the current round; every challenge setup
    /// overwrites this default.
    /// </summary>
    public int MaxCoins = 2;
    /// <summary>
    /// Seconds the between-rounds page stays up before CompleteRound runs.
    /// </summary>
    public float BRTime = 3;
    /// <summary>
    /// Phase flag for the landmark navigation round: DestroyDemoBloks sets 1, SceneUpdate moves 1
    /// to 2 by rebuilding the layout, then 2 to 0 by starting play.
    /// </summary>
    public int EgoLMphase;

    // timeholders between rounds;
    public bool BetweenRounds;
    /// <summary>
    /// Time.time at which the current round finished; BetweenRoundsTime measures BRTime from it.
    /// </summary>
    public float OnsetTimeBR;

    /// <summary>
    /// Toggled by Pause and Unpause; Update only looks at it while PlayState is true.
    /// </summary>
    private bool Paused = false;
    public GameObject Canvas;
    /// <summary>
    /// Share of the path budget left in the distal challenge, recomputed each frame from distance
    /// travelled. It is static and reset to 1 when a distal round is set up.
    /// </summary>
    public static float PercentageOfPath = 1f;
    /// <summary>
    /// True while the player is in the game view. It gates the Escape pause key and the removal of
    /// thumbnails in the distal round. ShowMinimap, BetweenRoundsTime, AbortGame and CompleteRound
    /// clear it.
    /// </summary>
    public bool PlayState;
    /// <summary>
    /// Index of the next bumper expected in the block-layout challenge; Navigate resets it to 0,
    /// and so does each completed sequence.
    /// </summary>
    public static int CurrentOrder = 0;
    public string Rightpath;
    public string Leftpath;

    /// <summary>
    /// Landmark index list for the landmark navigation round, filled in Navigate and read at fixed
    /// positions by LMDemoEgoNavigationMap.
    /// </summary>
    public int[] landmarkSelection;

    /// <summary>
    /// Name of the map mode chosen for the current map-use round; only that setup writes it.
    /// </summary>
    public static string MapViewMode;
    /// <summary>
    /// Name of the collider the player last touched in the block-layout challenge. It keeps its
    /// value after the player moves away, so a Space press is judged against the last contact.
    /// </summary>
    public string ContactBlockName;

    /// <summary>
    /// Per-round values that every finish handler formats into the session's roundDetails string.
    /// sb gathers challenge-specific entries during setup and play and becomes the last field of
    /// that string.
    /// </summary>
    private class Details
    {
        public string     appversion;
        public string     scene;
        public MapMode    mapmode;
        public int        param;
        /// <summary>
        /// Stays Vector3.zero unless a setup records the start position.
        /// </summary>
        public Vector3    startPos;
        public StringBuilder sb = new StringBuilder();
    }

    /// <summary>
    /// Version tag written into every round's details: a fixed prefix followed by
    /// Application.version.
    /// </summary>
    public string GetCurrentAppVersion()
    {
        return "NRT_" + Application.version;
    }

    void Awake()
    {
        // The first Controller to wake becomes App.controller; any later one destroys its own
        // GameObject.
        if (App.controller == null)
        {
            App.controller = this;
        }
        else
        {
            gameObject.Destroy();
        }

        // if no content is loadod during boot generate default content
        if (App.model.content == null)
        {
            // Content loaded during boot takes precedence; defaults are generated only when none
            // is present.
            App.model.content = GenerateContent.DefaultContent();
        }

        // Captured before any additive load, so it refers to the scene that holds this controller.
        mainScene = SceneManager.GetActiveScene();
    }

    void Start()
    {
        // The restore callback picks the first page: the start menu when a session was restored,
        // the login page otherwise.
        Action<bool, string> whenLoginComplete = (bool succes, string error) =>
        {
            if (succes)
            {
                App.ui.Show(UIPage.StartMenu);
            }
            else
            {
                App.ui.Show(UIPage.Login);
            }
        };

        App.service.RestoreSession(whenLoginComplete);
    }

    void Update()
    {
        // Navigate, CompleteRound and AbortGame set this to null, so no round logic runs while a
        // level loads or after a round is torn down.
        if (SceneUpdate != null)
        {
            SceneUpdate();
        }

        // Runs every frame, even with no round active; it does nothing unless BetweenRounds is
        // set.
        BetweenRoundsTime();

        if (Input.GetKeyDown(KeyCode.F12))
        {
            // Debug aid: prints the last bumper contact name.
            Debug.Log(ContactBlockName);
        }

        // pause menu
        if (Input.GetKeyDown("escape") && PlayState == true)
        {
            // Escape toggles between Pause and Unpause only while PlayState is true, so it is
            // ignored in menus, in the minimap view and between rounds.
            if (Paused == true)
            {
                Unpause();
            }
            else if (Paused == false)
            {
                Pause();
            }
        }

    }

    IEnumerator LoadScene(string sceneName, Action onComplete)
    {

        // unload current level
        if (loadedScene.IsValid())
        {
            // The previous level is unloaded before the next one is requested, so the new level
            // does not sit on top of the old one.
            SceneManager.UnloadScene(loadedScene.buildIndex);
        }

        // load next level
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        // Yields once per frame until the async load reports done. The loop also ends early if the
        // stored loadedScene value already reports loaded or valid.
        while (!op.isDone && !loadedScene.isLoaded && !loadedScene.IsValid())
        {
            yield return new WaitForEndOfFrame();
        }

        // Looked up by name after loading, so later searches such as DisableDefaultCameras and
        // CollectTargets run on the new level.
        loadedScene = SceneManager.GetSceneByName(sceneName);

        // The caller's setup only runs once the level exists.
        onComplete();
    }

    /// <summary>
    /// Deactivates every camera the loaded level brings along, so they do not render alongside the
    /// player, minimap and preview cameras set up here.
    /// </summary>
    void DisableDefaultCameras()
    {
        // disable existing cameras
        foreach (var cam in loadedScene.FindObjectsOfType<Camera>())
        {
            cam.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// UI-only navigation; the overload below loads a round.
    /// </summary>
    public void Navigate(UIPage page)
    {
        App.ui.Show(page);
    }

/*-----NAVIGATE AND LOAD SCENES---------------------------*/

    public void Navigate(Challenge challenge, int blockIndex, int roundIndex)
    {
        // Sets up one round. It resets per-round state, picks a random map from the round's map
        // set and chooses the scene to load. It then starts LoadScene with the local onComplete,
        // which builds the level for the challenge type. CompleteRound calls it with the next
        // round index; roundIndex 0 starts a block.
        Debug.LogFormat("Navigate {0} block {1} round {2}", challenge.type, blockIndex, roundIndex);

        // Only the first round of a block records the start time and reports a start count for the
        // challenge type.
        if (roundIndex == 0)
        {
            Debug.Log("START CHALLENGE: " + challenge.type);
            challengeStartTime = Time.realtimeSinceStartup;

            App.service.LogStartCount((int) challenge.type);
        }

        // Stops the previous round's per-frame logic before the next level loads; the new setup
        // installs its own delegate where needed.
        SceneUpdate = null;

        // cleanup level entities
        if (player != null)
        {
            // Destroying instead of reusing the player means SpawnPlayer creates a fresh instance
            // with no collision handlers left over from the last round.
            player.Destroy();
            player = null;
        }

        App.model.currentSession.blockIndex = blockIndex;
        App.model.currentSession.roundIndex = roundIndex;
        // Every round starts at zero coins; the distal and map-use setups then add their starting
        // coins.
        App.model.currentSession.inventoryCoins = 0;
        CurrentOrder = 0;

        ChallengeBlock block = challenge.blocks[blockIndex];
        ChallengeRound round = block.rounds[roundIndex];
        MapSet mapset = challenge.maps[round.mapSetIndex];

        // Range with int bounds excludes the upper bound, so every index into sceneNames can come
        // out. The landmark navigation round reuses this index to pick its matching scramble
        // layout.
        int PickmapInt = UnityEngine.Random.Range(0, mapset.sceneNames.Length);
        var mapName = mapset.sceneNames[PickmapInt];
        // Starts as the raw map entry; the block-layout setup replaces it with the shuffled
        // layout.
        var corsimapName = mapName;

        // perform load from resources
        String scenename = mapName;

        // For the ego challenges and the block-layout challenge the map entry is a layout string,
        // not a scene. A fixed scene is loaded instead, and onComplete builds the level from the
        // string.
        if (challenge.type == ChallengeType.EgoNavigation)
        {
            scenename = "Egocentic_DecisionPoint";
        }

        if (challenge.type == ChallengeType.EgoNavigationLandmarks)
        {
            scenename = "Egocentic_DecisionPoint";
        }

        if (challenge.type == ChallengeType.EgoOrientation)
        {
            scenename = "Egocentric_Orientation_Loadout";
        }

        if (challenge.type == ChallengeType.AlloOrientationConfiguration)
        {
            scenename = "Landmark_Corsi";
        }
        //Create data logger
        var details = new Details
        {
            appversion = GetCurrentAppVersion(),
            scene = scenename,
            mapmode = round.mapMode,
            param = round.param,
        };

        // Runs after LoadScene has loaded scenename. It captures challenge, round, mapset, mapName
        // and details, so the lambdas it installs keep these for the rest of the round.
        void onComplete()
        {
            App.model.currentChallenge = challenge;

            // Stored on the model so ShowMinimap and ShowSplitscreen can size the minimap camera.
            App.model.minimapCameraSize = mapset.minimapCameraSize;

            // setup scene
            RenderSettings.fog = true;
            // Fog colour and range come from the challenge, so every round of a challenge shares
            // them.
            RenderSettings.fogColor = challenge.fogColor;
            RenderSettings.fogStartDistance = challenge.fogNear;
            RenderSettings.fogEndDistance = challenge.fogFar;


            // Set before the type-specific setup; a setup that calls ShowMinimap clears it again
            // at once.
            PlayState = true;
            // stuff for between rounds

            switch (challenge.type)
            {
                //FPS ALLO
                case ChallengeType.AlloOrientationConfiguration:
                    // The map entry is a comma-separated list. Its pieces are shuffled in place
                    // and the first nine are joined into the layout string, so an entry needs at
                    // least nine pieces.
                    string[] CorsimapNameArray = mapName.Split(char.Parse(","));
                    print(CorsimapNameArray[1]);
                    StringShuffle(CorsimapNameArray);
                    // Example: pieces 1,2,x,x,x,x,x,x,x may shuffle to "x2xx1xxxx".
                    // InitCorsiBlocks then puts order block 2 at CorsiLocs[1] and order block 1 at
                    // CorsiLocs[4].
                    corsimapName = CorsimapNameArray[0] + CorsimapNameArray[1] + CorsimapNameArray[2] + CorsimapNameArray[3] + CorsimapNameArray[4] + CorsimapNameArray[5] + CorsimapNameArray[6] + CorsimapNameArray[7] + CorsimapNameArray[8];
                    print(corsimapName);

                    InitCorsiBlocks(corsimapName);
                    // Coin maximum and sequence length both equal blockIndex + 2, because each
                    // correct press earns one coin. Block 0 asks for two bumpers in order, block 3
                    // for five.
                    MaxCoins = App.model.currentSession.blockIndex + 2;
                    App.model.currentSession.inventoryCoins = 0;

                    MaxRounds = 3;

                    OrderAmount = App.model.currentSession.blockIndex + 2;
                    DisableDefaultCameras();
                    SpawnPlayer(GameObject.Find("PlayerStartLocation").transform.position);
                    // The round opens in the minimap view, which hides the player and clears
                    // PlayState. Contacts are reported only once the player is active again.
                    ShowMinimap();

                    // Only the latest contact name is kept; the Space handler below decides what
                    // it means.
                    player.GetComponent<PlayerCollisionReporter>().OnCollision += c =>
                    {
                        ContactBlockName = c.name;
                    };
                    // udate key part of the game
                    SceneUpdate = () =>
                    {
                        // Space judges the last bumper touched. BumperN is correct only when
                        // CurrentOrder is N-1: a correct press adds a coin and advances
                        // CurrentOrder. A wrong press takes a coin unless the count is already
                        // zero.
                        if (Input.GetKeyDown(KeyCode.Space))
                        {
                            Debug.Log("contact is" + ContactBlockName);
                            // Each BumperN block checks the wrong case first. The correct case
                            // cannot also fire, because the wrong branch leaves CurrentOrder
                            // unchanged.
                            if (ContactBlockName == "Bumper1")
                            {
                                if (CurrentOrder != 0)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");
                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 0)
                                {
                                    App.model.currentSession.inventoryCoins += 1;
                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    // Example with OrderAmount 2: Space at Bumper1 gives one coin
                                    // and CurrentOrder 1. Space at Bumper2 gives two coins and
                                    // CurrentOrder 2, which equals OrderAmount, so the round is
                                    // recorded, the between-rounds timer starts and CurrentOrder
                                    // returns to 0.
                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            // Same pattern as Bumper1 with position 1 expected; the blocks below
                            // continue the sequence up to Bumper9 at position 8.
                            if (ContactBlockName == "Bumper2")
                            {
                                if (CurrentOrder != 1)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 1)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper3")
                            {
                                if (CurrentOrder != 2)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 2)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper4")
                            {
                                if (CurrentOrder != 3)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 3)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper5")
                            {
                                if (CurrentOrder != 4)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 4)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper6")
                            {
                                if (CurrentOrder != 5)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 5)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper7")
                            {
                                if (CurrentOrder != 6)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 6)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper8")
                            {
                                if (CurrentOrder != 7)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 7)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            if (ContactBlockName == "Bumper9")
                            {
                                if (CurrentOrder != 8)
                                {
                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.model.currentSession.inventoryCoins -= 1;
                                    }
                                    Debug.Log("InCorrectBumb");

                                    App.ui.Animate_PointDown();
                                }
                                if (CurrentOrder == 8)
                                {
                                    App.model.currentSession.inventoryCoins += 1;

                                    App.ui.PointUp_Animation();
                                    CurrentOrder += 1;
                                    Debug.Log("CorrectBumb");
                                    Debug.Log("CurrentOder = " + CurrentOrder);

                                    if (CurrentOrder == OrderAmount)
                                    {
                                        details.sb.AppendFormat("Environment = {0};\t", corsimapName);
                                        App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                        OnsetTimeBR = Time.time;
                                        BetweenRounds = true;
                                        CurrentOrder = 0;
                                    }
                                }
                            }
                            // BumperX has no place in the sequence, so a press there always counts
                            // as wrong and leaves CurrentOrder unchanged.
                            if (ContactBlockName == "BumperX")
                            {
                                if (App.model.currentSession.inventoryCoins > 0)
                                {
                                    App.model.currentSession.inventoryCoins -= 1;
                                }
                                App.ui.Animate_PointDown();
                                Debug.Log("InCorrectBumb");
                            }

                        }
                    };
                    break;

                // Distal orientation round. It thins out local landmarks by block and places
                // round.param distal landmarks with matching thumbnails. It then chooses one
                // start/target pair and scores the walk with distance penalties until the player
                // reaches the target.
                case ChallengeType.AlloOrientationDistal:
                {
                    // init
                    var alloDistal = FindObjectOfType<AlloDistal>();

                    int DestroyAmount = 0;
                    // _blockIndex only mirrors the session block index for the log line below.
                    int _blockIndex = App.model.currentSession.blockIndex = blockIndex;

                    Debug.Log(_blockIndex);

                    // One random local landmark set is instantiated from the array that matches
                    // the loaded scene's size suffix; a scene with any other name gets none.
                    if (loadedScene.name == "Allocentric_Distal_s")
                    {
                        var dolLm = alloDistal.localLandmarkHolderSmall;
                        Instantiate(dolLm[UnityEngine.Random.Range(0, dolLm.Length)]);
                        Debug.Log("spawned Local LMS");

                    }
                    if (loadedScene.name == "Allocentric_Distal_m")
                    {
                        var dolLm = alloDistal.localLandmarkHolderMedium;
                        Instantiate(dolLm[UnityEngine.Random.Range(0, dolLm.Length)]);
                    }
                    if (loadedScene.name == "Allocentric_Distal_l")
                    {
                        var dolLm = alloDistal.localLandmarkHolderLarge;
                        Instantiate(dolLm[UnityEngine.Random.Range(0, dolLm.Length)]);
                    }

                    // setup scene
                    if (App.model.currentSession.blockIndex == 0 || App.model.currentSession.blockIndex == 1)
                    {
                        // Higher blocks remove more local landmarks. Blocks 0–1 keep all three,
                        // 2–3 remove one, 4–5 remove two, and block 6 onward removes all three;
                        // the logged count is three minus DestroyAmount.
                        DestroyAmount = 0;
                        details.sb.AppendFormat("NrofLocalLMs= 3;\t");
                        Debug.Log("number to destory = " + DestroyAmount);
                    }
                    if (App.model.currentSession.blockIndex == 2 || App.model.currentSession.blockIndex == 3)
                    {
                        DestroyAmount = 1;
                        details.sb.AppendFormat("NrofLocalLMs= 2;\t");
                        Debug.Log("number to destory = " + DestroyAmount);
                    }
                    if (App.model.currentSession.blockIndex == 4 || App.model.currentSession.blockIndex == 5)
                    {
                        DestroyAmount = 2;
                        details.sb.AppendFormat("NrofLocalLMs= 1;\t");
                        Debug.Log("number to destory = " + DestroyAmount);
                    }
                    if (App.model.currentSession.blockIndex > 5)
                    {
                        DestroyAmount = 3;
                        details.sb.AppendFormat("NrofLocalLMs= 0;\t");
                        Debug.Log("number to destory = " + DestroyAmount);
                    }

                    // Landmarks are found by tag after instantiation. The first DestroyAmount
                    // entries are destroyed, and the array is kept so the finish handler can
                    // destroy the rest.
                    var localLMSpawner = GameObject.FindGameObjectsWithTag("LocalLM_spawner");
                    var presentlocalLM = GameObject.FindGameObjectsWithTag("LocalLM");

                    for (int i = 0; i < DestroyAmount; i++)
                    {
                        Debug.Log("to destory " + presentlocalLM[i]);
                        Debug.Log("lm names= " + presentlocalLM);
                        Destroy(presentlocalLM[i]);
                    }



                    // spawn landmarks
                    var landmarkPrefabs = alloDistal.landmarkPrefabs.PickRandom(round.param);
                    // The same random holder indices serve landmarks and thumbnails, so thumbnail
                    // i shows the landmark placed at holder indices[i].
                    var indices = Randomizing.PickRandomIndices(round.param, alloDistal.landmarkHolders.Length);
                    var landmarkTransforms = alloDistal.landmarkHolders.PickIndices(indices);
                    var thumbnailTransforms = alloDistal.thumbnailHolders.PickIndices(indices);

                    int penaltyitteration = 0;
                    PercentageOfPath = 1f;
                    var LocationMarker = GameObject.Find("LocationShowIcon");

                    // Each prefab is instantiated twice, once at its world holder and once at the
                    // matching thumbnail holder. Both copies are reset to the holder's local
                    // origin with unit scale.
                    for (int i = 0; i < landmarkPrefabs.Length; i++)
                    {
                        // instantiate landmark
                        var landmarkA = Instantiate(landmarkPrefabs[i]);
                        landmarkA.transform.parent = landmarkTransforms[i];
                        landmarkA.transform.localScale = Vector3.one;
                        landmarkA.transform.localPosition = Vector3.zero;
                        landmarkA.transform.localRotation = Quaternion.identity;

                        // instantiate thumbnail
                        var landmarkB = Instantiate(landmarkPrefabs[i]);
                        landmarkB.transform.parent = thumbnailTransforms[i];
                        landmarkB.transform.localScale = Vector3.one;
                        landmarkB.transform.localPosition = Vector3.zero;
                        landmarkB.transform.localRotation = Quaternion.identity;
                        // The thumbnail copy takes its holder's layer, so cameras that cull by
                        // layer treat it like the holder.
                        landmarkB.layer = thumbnailTransforms[i].gameObject.layer;

                        details.sb.AppendFormat("landmark {0} at: {1};\t", landmarkA.name, indices[i]);
                    }
                    details.sb.AppendFormat("NrofDistalLM: {0};\t", landmarkPrefabs.Length);


                    DisableDefaultCameras();

                    // choose target
                    var targets = CollectTargets();
                    // One start/target pair is chosen at random; the other pairs have their
                    // start's parent deactivated.
                    var selected = targets.PickRandom();

                    details.startPos = selected.start.position;

                    // squeeze out / make invisbile other targets
                    foreach (var target in targets)
                    {
                        if (selected != target)
                        {
                            target.start.parent.gameObject.SetActive(false);
                        }
                    }

                    // replay cam & player make visible on map
                    SpawnPlayer(selected.start.position);

                    // Straight-line distance from start to target. The distance penalties and
                    // PercentageOfPath are all measured in multiples of it.
                    var minPathDistance = Vector3.Distance(selected.start.position, selected.target.position);
                    details.sb.AppendFormat("MinimalPath = {0};\t", minPathDistance);


                    // Navigate zeroed the coins, so the round starts with 2, which is also
                    // MaxCoins.
                    App.model.currentSession.inventoryCoins += 2;
                    MaxCoins = 2;

                    MaxRounds = 8;

                    // The round opens in the minimap view, so the thumbnails stay visible until
                    // PlayState becomes true.
                    ShowMinimap();

                    SceneUpdate = ()=>
                    {
                        // Once play is on, the four thumbnail holders are looked up and destroyed;
                        // this check repeats every frame while PlayState holds.
                        if (PlayState)
                        {
                            GameObject.Find("ThumbnailHolder-North").Destroy();
                            GameObject.Find("ThumbnailHolder-South").Destroy();
                            GameObject.Find("ThumbnailHolder-West").Destroy();
                            GameObject.Find("ThumbnailHolder-East").Destroy();
                            Debug.Log("alwaysdestorying");
                        }

                        // time penalty system during ALLO DISTAL
                        if (PercentageOfPath > 0)
                        {
                            // Remaining share of a budget of four straight paths. Example: with
                            // minPathDistance 10 and 25 travelled, (40 - 25) / 40 = 0.375. Once
                            // the value reaches 0 or less it stops updating.
                            PercentageOfPath = (4 * minPathDistance - DistCalc.DistanceTravelled) / (4 * minPathDistance);
                        }
                        // Two one-shot penalties, tracked by penaltyitteration. Past twice the
                        // straight distance (20 in the example) one coin is taken; past four times
                        // (40) another is taken and the marker is moved onto the target. Neither
                        // checks for zero, but the two coins from setup cover both.
                        if (penaltyitteration == 0 && DistCalc.DistanceTravelled > 2 * minPathDistance)
                        {
                            App.model.currentSession.inventoryCoins -= 1;
                            App.ui.Animate_PointDown();
                            penaltyitteration = 1;
                            Debug.Log("first penalty");
                        }
                        if (penaltyitteration == 1 && DistCalc.DistanceTravelled > 4 * minPathDistance)
                        {
                            App.model.currentSession.inventoryCoins -= 1;
                            App.ui.Animate_PointDown();
                            penaltyitteration = 2;

                            Debug.Log("second penalty, spawning marker");
                            LocationMarker.transform.position = selected.target.position;
                        }

                        // check if player has reached the target
                        if (Vector3.Distance(player.transform.position, selected.target.position) < 2f && BetweenRounds == false)
                        {
                            // finish game
                            Destroy(LocationMarker);

                            // On arrival every local landmark found at setup is destroyed,
                            // together with a tagged spawner on each pass.
                            for (int i = 0; i < presentlocalLM.Length; i++)
                            {

                                Destroy(presentlocalLM[i].gameObject);
                                Destroy(GameObject.FindGameObjectWithTag("LocalLM_spawner"));

                            }

                            // Reached within 2 units while BetweenRounds is still false, so the
                            // round is recorded once even though SceneUpdate keeps running until
                            // CompleteRound clears it.
                            details.sb.AppendFormat("TravelDist = {0};\t", DistCalc.DistanceTravelled);
                            App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());

                            // one more variable for the LB
                            if (App.model.currentSession.inventoryCoins == 1)
                            {
                                // A tune name is set only for one or two coins left; with zero,
                                // AudioSystem.PlayTune keeps its previous value.
                                AudioSystem.PlayTune = "oneCoin";
                            }

                            if (App.model.currentSession.inventoryCoins == 2)
                            {
                                AudioSystem.PlayTune = "twoCoin";
                            }

                            // Clears DistCalc.StartDistCalc here; BetweenRoundsTime clears it
                            // again when the wait ends.
                            DistCalc.StartDistCalc = false;

                            OnsetTimeBR = Time.time;
                            BetweenRounds = true;
                        }
                    };
                    break;
                }

                case ChallengeType.AlloMap:
                {
                    // Map-use round. A square grid of rooms gets a player room, a target room,
                    // road blocks and landmarks. Entering a room costs coins, and reaching the
                    // target ends the round.
                    var rooms = CollectAlloRooms();

                    // round.param is the grid side length. Rooms are addressed as x + roundSize *
                    // y, so the level must hold roundSize squared rooms.
                    var roundSize = round.param;

                    Debug.LogFormat("player gets {0} coins", roundSize + 3);
                    MaxCoins = 3;

                    MaxRounds = 2;

                    int NrofRoadBlocks = 0;
                    int NrofRoomsVisit = 0;

                    // Starting coins are roundSize + 3, and each room entered costs one. A route
                    // of one room per grid step enters roundSize rooms, target included, leaving
                    // 3, which is MaxCoins. Example: roundSize 4 gives 7 coins, 4 spent, 3 left.
                    App.model.currentSession.inventoryCoins = roundSize + 3;

                    // initialize
                    rooms = rooms.OrderBy(t => t.room.position.x).ThenBy(t => -t.room.position.z).ToArray();

                    // After sorting by x and then by descending z, each run of roundSize entries
                    // is one column, for a grid whose columns share x. start and length are the
                    // two offsets and always add up to roundSize; sx and sy keep both ends inside
                    // the grid. Example roundSize 4, start 3: length 1, sx 0, sy in 0..2, target
                    // (3, sy + 1).
                    var start = UnityEngine.Random.Range(1, roundSize);
                    var length = roundSize - start;
                    var sx = UnityEngine.Random.Range(0, roundSize - start);
                    var sy = UnityEngine.Random.Range(0, roundSize - length);

                    // Each offset is mirrored with probability one half, and its start coordinate
                    // is reflected to match, so the target stays inside the grid. Example:
                    // roundSize 4, start -3 and sx reflected to 3 give target x 3 - 3 = 0.
                    if (UnityEngine.Random.value < 0.5)
                    {
                        start = -start;
                        sx = roundSize - 1 - sx;
                    }

                    if (UnityEngine.Random.value < 0.5)
                    {
                        length = -length;
                        sy = roundSize - 1 - sy;
                    }

                    // Player and target are assigned before FillRooms, which only fills Empty
                    // rooms, so they are never overwritten.
                    rooms[sx + roundSize * sy].type = AlloRoomType.Player;
                    rooms[sx + start + roundSize * (sy + length)].type = AlloRoomType.Target;

                    // roundSize 4 asks for 2 road blocks and 8 landmarks; FillRooms may place
                    // fewer if it runs out of tries.
                    FillRooms(rooms, roundSize, AlloRoomType.Minotaur, roundSize - 2);
                    FillRooms(rooms, roundSize, AlloRoomType.Landmark, 4 * (roundSize - 2));

                    // indexIndex starts at 1 and is incremented before each use, so the first
                    // landmark room reads indices[2]. With 8 landmarks, entries 2 to 9 are read,
                    // so indices needs at least 10 entries.
                    int[] indices = Randomizing.PickRandomIndices(Content.alloMapLandmarkCount, Content.alloMapLandmarkCount);
                    int indexIndex;

                    indexIndex = 1;

                    details.sb.Append("rooms:");
                    // setup scene

                    foreach (var room in rooms)
                    {
                        switch (room.type)
                        {
                            case AlloRoomType.Player:
                                details.sb.Append("[Player]");
                                // The start position is logged and the player spawned there. The
                                // room's hit box is then disabled, so the start room costs
                                // nothing.
                                details.startPos = room.playerStart.position;

                                SpawnPlayer(room.playerStart.position);

                                Debug.LogFormat("Allo map mode {0}", round.mapMode);

                                // Except in the hide-player mode, the start marker is parented to
                                // the player and moves with it.
                                if (round.mapMode != MapMode.SplitscreenHidePlayer)
                                {
                                    room.playerStart.parent = player.transform;
                                }

                                room.hitBox.enabled = false;
                                break;

                            case AlloRoomType.Target:
                                details.sb.Append("[Target]");
                                break;

                            case AlloRoomType.Landmark:
                                var pathLM = $"Landmarks/Allocentric_MapUse/Landmark_{indices[indexIndex += 1]}";
                                ReplaceAllTextures(room.landmark, pathLM);
                                details.sb.AppendFormat("[Landmark {0}]", indexIndex);
                                Debug.Log(indices[indexIndex]);
                                break;

                            case AlloRoomType.Minotaur:
                                details.sb.Append("[Roadblock]");
                                ReplaceAllTextures(room.landmark, "Landmarks/Allocentric_MapUse/RoadBlock");
                                break;

                            default:
                                details.sb.Append("[Empty]");
                                break;
                        }

                        // Each room shows only the object for its role: the start marker in the
                        // player room, the target dot in the target room, and the landmark object
                        // in landmark and road-block rooms.
                        room.playerStart.gameObject.SetActive(room.type == AlloRoomType.Player);
                        room.targetDot.gameObject.SetActive(room.type == AlloRoomType.Target);
                        room.landmark.gameObject.SetActive(room.type == AlloRoomType.Landmark || room.type == AlloRoomType.Minotaur);
                    }

                    details.sb.Append("\t");

                    DisableDefaultCameras();

                    // MinimapFirst shows the map, then reactivates the player with movement locked
                    // through the FirstPersonController found by its clone name. Both split modes
                    // put the player view on top and the map below.
                    switch (round.mapMode)
                    {
                        case MapMode.None:
                            ShowGame();
                            MapViewMode = "None";
                            break;

                        case MapMode.MinimapFirst:
                            ShowMinimap();
                            player.SetActive(true);
                            fpsscript = GameObject.Find("FPSController(Clone)").GetComponent<FirstPersonController>();
                            fpsscript.lockmovement();
                            MapViewMode = "MinimapFirst";
                            break;
                        case MapMode.Splitscreen:
                            ShowSplitscreen();
                            MapViewMode = "Splitscreen";
                            break;
                        case MapMode.SplitscreenHidePlayer:
                            ShowSplitscreen();
                            MapViewMode = "SplitscreenHidePlayer";
                            break;
                    }

                    App.ui.MapUse_instructions();
                    // detect the finish

                    player.GetComponent<PlayerCollisionReporter>().OnCollision += c =>
                    {
                        // check all rooms to find the hit box we bumped into
                        foreach (var room in rooms)
                        {
                            // Every room's hit box is compared with the contact. A match costs one
                            // coin when any remain and counts as a visit; the silent animation
                            // plays only below 3 coins and outside the target room.
                            if (room.hitBox == c)
                            {
                                Debug.Log("hit room : -1 coin");

                                if (App.model.currentSession.inventoryCoins > 0)
                                {
                                    App.model.currentSession.inventoryCoins -= 1;
                                    NrofRoomsVisit += 1;

                                    if (App.model.currentSession.inventoryCoins < 3 && room.type != AlloRoomType.Target)
                                    {
                                        App.ui.Animate_PointDown_silent();
                                    }
                                }

                                // A road block takes a second coin when one remains and adds to
                                // the road-block count.
                                if (room.type == AlloRoomType.Minotaur)
                                {
                                    Debug.Log("BAM! Minotaur! -2 coins");

                                    if (App.model.currentSession.inventoryCoins > 0)
                                    {
                                        App.ui.Animate_PointDown();
                                        App.model.currentSession.inventoryCoins -= 1;
                                        NrofRoadBlocks += 1;
                                        App.ui.Animate_PointDown();
                                    }
                                }

                                else if (room.type == AlloRoomType.Target)
                                {
                                    // The target room still cost its entry coin above; reaching it
                                    // records both counts, resets them and starts the
                                    // between-rounds timer.
                                    App.ui.PointUp_Animation();

                                    details.sb.AppendFormat("NRofRoomsVisited= {0};\t", NrofRoomsVisit);
                                    details.sb.AppendFormat("NRofRoadBlocksVisited = {0};\t", NrofRoadBlocks);
                                    App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                                    NrofRoadBlocks = 0;
                                    NrofRoomsVisit = 0;


                                    OnsetTimeBR = Time.time;
                                    BetweenRounds = true;
                                }

                                // The hit box is disabled after its first contact, so each room is
                                // charged only once per round.
                                if (c != null)
                                {
                                    c.enabled = false;
                                }
                            }
                        }
                    };

                    break;
                }

                case ChallengeType.EgoNavigation:
                    // Plain navigation round: a corridor without landmarks, a camera preview along
                    // it, then walking play scored by coins and dead ends.
                    int NrofDeadEndsVisit = 0;
                    DisableDefaultCameras();

                    Transform[] waypoints;
                    // Waypoints get one node for each start, straight and finish piece and two for
                    // each junction.
                    InitEgoNavigationMap(false, mapName, out waypoints);
                    // Example: layout "R=L" gives 1 + 2 + 1 + 2 + 1 = 7 waypoints, so MaxCoins is
                    // (7 - 1) / 2 = 3.
                    MaxCoins = (waypoints.Length - 1) / 2;
                    Debug.Log("MaxCoins =" + MaxCoins);
                    MaxRounds = 2;
                    player.GetComponent<PlayerCollisionReporter>().OnCollision += c =>
                    {
                        // Every handled trigger object is destroyed after use, so a finish, coin
                        // or dead end counts once.
                        if (c.name == "Finish")
                        {
                            details.sb.AppendFormat("LandMarks = off;\t");
                            details.sb.AppendFormat("NrofDeadEnds = {0};\t", NrofDeadEndsVisit);
                            details.sb.AppendFormat("Environment = {0};\t", mapName);
                            App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                            NrofDeadEndsVisit = 0;
                            OnsetTimeBR = Time.time;
                            BetweenRounds = true;

                            Destroy(c.gameObject);
                        }

                        else if (c.name == "Coin")
                        {
                            Debug.Log("found coin: +1 coin");
                            App.model.currentSession.inventoryCoins += 1;
                            Destroy(c.gameObject);
                            App.ui.PointUp_Animation();
                        }

                        else if (c.tag == "WrongWay")
                        {
                            // Dead ends are counted on every entry, but a coin is taken only when
                            // the count is above zero.
                            NrofDeadEndsVisit += 1;
                            Debug.Log("wrong way: -1 coin");

                            Debug.Log("name of dead end =" + c.gameObject.name);

                            if (App.model.currentSession.inventoryCoins > 0)
                            {
                                App.model.currentSession.inventoryCoins -= 1;
                                App.ui.Animate_PointDown();
                            }
                            Destroy(c.gameObject);
                        }
                    };

                    // The preview flies along the waypoints for four seconds per waypoint.
                    // ShowGame then activates the player, which SpawnPlayer left inactive.
                    StartCoroutine(ShowPathPreview(waypoints, waypoints.Length * 4, ShowGame));

                    break;


                case ChallengeType.EgoOrientation:
                    // Orientation round: a track built from the layout string, with OriManager
                    // measuring pointing between the start and the Ender trigger.
                    DisableDefaultCameras();
                    CreateOrimap(mapName);
                    MaxCoins = 10;
                    MaxRounds = 2;

                    // OriManager's static state is reset for the round before play starts.
                    OriManager.RunManager = true;
                    OriManager.measurementLog = "";

                    ShowGame();
                    // The pointing stick is moved to the object named FPSController(Clone) and
                    // parented to the player so it follows the player.
                    GameObject pointing_stick = GameObject.Find("PointingStick");
                    pointing_stick.transform.position = GameObject.Find("FPSController(Clone)").transform.position;
                    pointing_stick.transform.parent = player.transform;

                    player.GetComponent<PlayerCollisionReporter>().OnCollision += c =>
                    {
                        // The Ender trigger computes the mean deviations, adds them and the
                        // measurement log to the details, ends the round and stops the manager.
                        if (c.name == "Ender")
                        {
                            OriManager.CalculateAverageDeviations();
                            Debug.Log("Eindig het Level");
                            details.sb.AppendFormat("Environment = {0};\t", mapName);
                            details.sb.AppendFormat("MeanPointingDev = {0};\t", Log.LogAVPointDev);
                            details.sb.AppendFormat("{0}", OriManager.measurementLog);
                            App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());

                            OnsetTimeBR = Time.time;
                            BetweenRounds = true;
                            OriManager.RunManager = false;
                            Destroy(c.gameObject);

                        }
                        // A measuring point switches OriManager into its measuring state; each
                        // trigger is destroyed so it fires only once.
                        if (c.name == "MeasuringPoint")
                        {
                            Debug.Log("Measure Phase");
                            OriManager.inmeasuringphase = true;
                            OriManager.gamestate = OriManager.OriState.InitiateMeasure;
                            Destroy(c.gameObject);
                        }
                        if (c.name == "DirectionHider")
                        {
                            OriManager.HideDirectionArrows();
                            Destroy(c.gameObject);
                        }



                    };
                    break;

                case ChallengeType.EgoNavigationLandmarks:
                    // Landmark navigation round: a demo layout with landmarks shown by camera
                    // preview, then a rebuilt play layout, scored like the plain navigation round.
                    int NrofDeadEndsVisitLM = 0;

                    // The scramble layout uses the same mapSetIndex and PickmapInt as the demo
                    // map, so both come from the same slot.
                    var scrambledmapName = challenge.scrambles[round.mapSetIndex].scramblesceneNames[PickmapInt];
                    // Stored in the field because LMDemoEgoNavigationMap reads positions 0–12,
                    // 20–32 and 45, so the array must have at least 46 entries.
                    landmarkSelection = Randomizing.PickRandomIndices(Content.egoLandmarkCount, Content.egoLandmarkCount);

                    Debug.Log("ini load map demo =" + mapName);
                    Debug.Log("ini load map play =" + scrambledmapName);
                    Debug.Log("de demo phase");

                    Transform[] waypointslm;
                    // First build: the demo layout from mapName with landmarks, shown by the
                    // preview started at the end of this case.
                    LMDemoEgoNavigationMap(true, mapName, out waypointslm);

                    // Driven by EgoLMphase. After DestroyDemoBloks sets 1, the layout is rebuilt
                    // from scrambledmapName and MaxCoins is taken from its waypoints. Phase 2 then
                    // shows the game and returns the flag to 0. Both steps run in the same frame,
                    // because phase 2 is checked right after phase 1 sets it.
                    SceneUpdate = () =>
                    {
                        if (EgoLMphase == 1)
                        {
                            Debug.Log(" de rebuild phase");
                            Debug.Log("rebuild load map demo =" + mapName);
                            Debug.Log("rebuild load map play =" + scrambledmapName);

                            // The rebuild moves the existing player to the new start through
                            // SpawnPlayer, which keeps the player object.
                            LMDemoEgoNavigationMap(true, scrambledmapName, out waypointslm);
                            MaxCoins = (waypointslm.Length - 1) / 2;
                            MaxRounds = 2;
                            EgoLMphase = 2;

                        }
                        if (EgoLMphase == 2)
                        {
                            ShowGame();

                            Debug.Log("playphase load map demo =" + mapName);
                            Debug.Log("playphase load map play =" + scrambledmapName);

                            EgoLMphase = 0;
                        }

                    };

                    DisableDefaultCameras();

                    // Same scoring as the plain navigation round, with both layout names recorded
                    // at the finish.
                    player.GetComponent<PlayerCollisionReporter>().OnCollision += c =>
                    {

                        if (c.name == "Finish")
                        {
                            details.sb.AppendFormat("LandMarks = on;\t");
                            details.sb.AppendFormat("NrofDeadEnds = {0};\t", NrofDeadEndsVisitLM);
                            details.sb.AppendFormat("RealEnvironment = {0};\t", mapName);
                            details.sb.AppendFormat("DemoEnvironment = {0};\t", scrambledmapName);

                            App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
                            NrofDeadEndsVisitLM = 0;
                            OnsetTimeBR = Time.time;
                            BetweenRounds = true;
                            Destroy(c.gameObject);
                        }

                        else if (c.name == "Coin")
                        {
                            Debug.Log("found coin: +1 coin");
                            App.model.currentSession.inventoryCoins += 1;
                            Destroy(c.gameObject);
                            App.ui.PointUp_Animation();
                        }

                        else if (c.tag == "WrongWay")
                        {
                            Debug.Log("wrong way: -1 coin");

                            Debug.Log("name of dead end =" + c.gameObject.name);
                            NrofDeadEndsVisitLM += 1;
                            if (App.model.currentSession.inventoryCoins > 0)
                            {
                                App.model.currentSession.inventoryCoins -= 1;
                                App.ui.Animate_PointDown();
                            }
                            Destroy(c.gameObject);
                        }
                    };


                    // The preview ends in DestroyDemoBloks instead of ShowGame, which hands
                    // control to the SceneUpdate phases above.
                    StartCoroutine(ShowPathPreview(waypointslm, waypointslm.Length * 4, DestroyDemoBloks));
                    break;

            }
            // Written once at the end of setup with whatever has been recorded so far, so a round
            // aborted before its finish still logs details. The finish handlers overwrite it.
            App.model.currentSession.roundDetails = string.Format("appversion: {0};\tscene: {1};\tparam: {2};\tmapmode: {3};\tstartpos: {4};\t {5};", details.appversion, details.scene, details.param, details.mapmode, details.startPos, details.sb.ToString());
        }

        // The level loads asynchronously; everything in onComplete happens only after that.
        StartCoroutine(LoadScene(scenename, onComplete));
    }

    // custom scenes
    void CreateOrimap(string mapName)
    {
        // Builds the orientation track from a layout string. Each character adds a piece at the
        // current Attach point and moves the attach point to the new piece's Attach. 'R', '=', 'L'
        // and '0' pick right, straight, left and measuring-point pieces; other characters add
        // nothing. Example: "R0=" gives start, right, measuring point, straight, finish.
        var Oriinit = FindObjectOfType<OriLoadout>();

        // add to log file name
        Log.LogLevel = Log.LogLevel + "_" + mapName;

        // spawn starting junction
        var start = Spawn(Oriinit.OristartPrefab, Oriinit.transform);

        // The start marker's rotation replaces the random yaw SpawnPlayer gave the player.
        SpawnPlayer(start.transform.Find("PlayerStartLocation").position);
        player.transform.rotation = start.transform.Find("PlayerStartLocation").rotation;

        var attach = start.transform.Find("Attach");

        for (int i = 0; i < mapName.Length; i++)
        {
            switch (mapName[i])
            {
                case 'R':
                    start = SpawnAt(attach, Oriinit.OriRightPrefab, Oriinit.transform);
                    attach = start.transform.Find("Attach");
                    break;

                case '=':
                    start = SpawnAt(attach, Oriinit.OristraightPrefab, Oriinit.transform);
                    attach = start.transform.Find("Attach");
                    break;

                case 'L':
                    start = SpawnAt(attach, Oriinit.OriLeftPrefab, Oriinit.transform);
                    attach = start.transform.Find("Attach");
                    break;
                case '0':
                    start = SpawnAt(attach, Oriinit.OriMeasurePointPrefab, Oriinit.transform);
                    attach = start.transform.Find("Attach");
                    break;

            }
            // Set on every iteration, including for characters that add no piece.
            OriManager.resetToOpague = true;
        }



        // spawn ending junction
        start = SpawnAt(attach, Oriinit.OrifinishPrefab, Oriinit.transform);
        // Only logs when an object named PrefabEditor exists.
        if (GameObject.Find("PrefabEditor"))
        {
            Debug.Log("detected the object");
        }
    }
    void InitCorsiBlocks(string mapName)
    {
        // Places one order block per layout character. Character i goes to CorsiLocs[i] and is
        // parented there: '1' to '9' pick Order1 to Order9 and 'x' picks Orderx, while other
        // characters leave the location empty. CorsiLocs needs at least as many entries as the
        // layout has characters.
        var CorsiInit = FindObjectOfType<Corsi_Init>();

        // add the order, based on the reference board layout numPad.png
        for (int i = 0; i < mapName.Length; i++)
        {
            switch (mapName[i])
            {
                case '1':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order1, CorsiInit.CorsiLocs[i]);
                    break;

                case '2':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order2, CorsiInit.CorsiLocs[i]);
                    break;

                case '3':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order3, CorsiInit.CorsiLocs[i]);
                    break;

                case '4':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order4, CorsiInit.CorsiLocs[i]);
                    break;

                case '5':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order5, CorsiInit.CorsiLocs[i]);
                    break;

                case '6':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order6, CorsiInit.CorsiLocs[i]);
                    break;

                case '7':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order7, CorsiInit.CorsiLocs[i]);
                    break;

                case '8':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order8, CorsiInit.CorsiLocs[i]);
                    break;

                case '9':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Order9, CorsiInit.CorsiLocs[i]);
                    break;

                case 'x':
                    SpawnAt(CorsiInit.CorsiLocs[i], CorsiInit.Orderx, CorsiInit.CorsiLocs[i]);
                    break;
            }
        }
    }

    void InitEgoNavigationMap(bool showLandmarks, string mapName, out Transform[] waypoints)
    {

        // Builds the navigation corridor from a layout string and returns the waypoint list the
        // camera preview follows. '=' adds a straight piece. 'R' and 'L' add a junction with a
        // dead end on one attach point and the continuing straight on the other. Unknown
        // characters add nothing.
        var navigation = FindObjectOfType<EgoDecisions>();

        // This local list hides the landmarkSelection field and is only read when showLandmarks is
        // true.
        int[] landmarkSelection = Randomizing.PickRandomIndices(Content.egoLandmarkCount, Content.egoLandmarkCount);

        // Pre-incremented before each use, so the first junction landmark reads index 2.
        int nextLandmarkIndex = 1;

        // compose map
        var nodes = new List<Transform>();

        // add to log file name
        Log.LogLevel = Log.LogLevel + "_" + mapName;

        // spawn starting junction
        var start = Spawn(navigation.startPrefab, navigation.transform);
        nodes.Add(start.transform.Find("Waypoint"));

        SpawnPlayer(start.transform.Find("Start_Location").position);
        // The start location's rotation replaces the random yaw from SpawnPlayer.
        player.transform.rotation = start.transform.Find("Start_Location").rotation;

        var attach = start.transform.Find("Attach1");

        // With showLandmarks false, as in the call from the plain navigation round, the junction's
        // Landmark child is deactivated instead of retextured.
        Action<GameObject> SpawnLandmarkAtJunction = (GameObject go) =>
        {
            if (showLandmarks)
            {
                var path = $"Landmarks/Egocentric_DecisionPoint/Landmark_Rect{landmarkSelection[++nextLandmarkIndex]}";
                ReplaceAllTextures(go.transform.Find("Landmark"), path);
            }
            else
            {
                go.transform.Find("Landmark").gameObject.SetActive(false);
            }
        };

        for (int i = 0; i < mapName.Length; i++)
        {

            Debug.Log(i);


            switch (mapName[i])
            {
                case '=':
                    start = SpawnAt(attach, navigation.straightPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));
                    attach = start.transform.Find("Attach1");
                    break;

                // 'R' continues through Attach2 and puts the dead end on Attach1; 'L' swaps the
                // two. Each junction adds two waypoints: the junction and the straight after it.
                case 'R':
                    start = SpawnAt(attach, navigation.junctionPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));

                    SpawnLandmarkAtJunction(start);

                    var dr = SpawnAt(start.transform.Find("Attach1"), navigation.deadEndPrefab, navigation.transform);

                    start = SpawnAt(start.transform.Find("Attach2"), navigation.straightPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));
                    attach = start.transform.Find("Attach1");

                    Debug.Log("r" + i);
                    // The dead end's sixth child is renamed with the layout position, so dead ends
                    // can be told apart. Example: an 'R' at position 0 gives r0, an 'L' at
                    // position 2 gives l2.
                    dr.transform.GetChild(5).name = ("r" + i);
                    Debug.Log("renamed corr to: r" + i);
                    break;

                case 'L':
                    start = SpawnAt(attach, navigation.junctionPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));

                    SpawnLandmarkAtJunction(start);

                    var dl = SpawnAt(start.transform.Find("Attach2"), navigation.deadEndPrefab, navigation.transform);

                    start = SpawnAt(start.transform.Find("Attach1"), navigation.straightPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));
                    attach = start.transform.Find("Attach1");

                    Debug.Log("l" + i);
                    dl.transform.GetChild(5).name = ("l" + i);
                    Debug.Log("renamed corr to: l" + i);

                    break;

            }
        }

        // spawn ending junction
        start = SpawnAt(attach, navigation.finishPrefab, navigation.transform);
        // The finish piece adds the last waypoint and, when enabled, the last landmark.
        nodes.Add(start.transform.Find("Waypoint"));
        SpawnLandmarkAtJunction(start);

        waypoints = nodes.ToArray();

    }

    void LMDemoEgoNavigationMap(bool showLandmarks, string mapName, out Transform[] waypoints)
    {

        // Same corridor builder as InitEgoNavigationMap, except that landmarks come from the
        // landmarkSelection field. Right junctions draw from positions 0–12, left junctions from
        // 20–32 and the finish from 45. The landmark numbers used are appended to
        // Log.LogNameLMsatJunctions.
        var navigation = FindObjectOfType<EgoDecisions>();

        int nextLeftLandmarkIndex = 0;
        int nextRightLandmarkIndex = 0;

        // compose map
        var nodes = new List<Transform>();

        // add to log file name
        Log.LogLevel = Log.LogLevel + "_" + mapName;

        // spawn starting junction
        var start = Spawn(navigation.startPrefab, navigation.transform);
        nodes.Add(start.transform.Find("Waypoint"));

        SpawnPlayer(start.transform.Find("Start_Location").position);
        player.transform.rotation = start.transform.Find("Start_Location").rotation;

        var attach = start.transform.Find("Attach1");

        // The counts of right and left junctions size the pick arrays. Each side allows at most 13
        // junctions, the size of its pool.
        var numberofR = 0;
        var numberofL = 0;

        for (int i = 0; i < mapName.Length; i++)
        {
            char m = mapName[i];
            if (m.ToString() == "R")
            {
                numberofR += 1;
            }
        }
        for (int i = 0; i < mapName.Length; i++)
        {
            char m = mapName[i];
            if (m.ToString() == "L")
            {
                numberofL += 1;
            }
        }

        Debug.Log("numberofRs " + numberofR);
        Debug.Log("numberofLs " + numberofL);

        // Left picks are the first numberofL pool entries, shuffled afterwards. Which landmarks
        // appear depends only on the count; which junction gets each one varies.
        int[] intsleft = { landmarkSelection[20], landmarkSelection[21], landmarkSelection[22], landmarkSelection[23], landmarkSelection[24], landmarkSelection[25], landmarkSelection[26], landmarkSelection[27], landmarkSelection[28], landmarkSelection[29], landmarkSelection[30], landmarkSelection[31], landmarkSelection[32] };
        int[] LMleftpicks = new int[numberofL];
        for (int i = 0; i < numberofL; i++)
        {
            LMleftpicks[i] = intsleft[i];
        }

        Shuffle(LMleftpicks);

        Debug.Log("LMLeftpicksize  = " + LMleftpicks.Length);


        int[] intsright = { landmarkSelection[0], landmarkSelection[1], landmarkSelection[2], landmarkSelection[3], landmarkSelection[4], landmarkSelection[5], landmarkSelection[6], landmarkSelection[7], landmarkSelection[8], landmarkSelection[9], landmarkSelection[10], landmarkSelection[11], landmarkSelection[12] };
        int[] LMrightpicks = new int[numberofR];
        for (int i = 0; i < numberofR; i++)
        {
            LMrightpicks[i] = intsright[i];
        }
        Shuffle(LMrightpicks);
        Debug.Log("LMrightpicksize  = " + LMrightpicks.Length);


        // Each call uses the next pick on its side and logs it as L_<n>: or R_<n>:.
        Action<GameObject> SpawnLandmarkAtJunctionLeft = (GameObject go) =>
        {
            if (showLandmarks)
            {
                var path = $"Landmarks/Egocentric_DecisionPoint/Landmark_Rect{LMleftpicks[nextLeftLandmarkIndex]}";
                ReplaceAllTextures(go.transform.Find("Landmark"), path);
                Log.LogNameLMsatJunctions += "L_" + LMleftpicks[nextLeftLandmarkIndex] + ":";

                nextLeftLandmarkIndex += 1;

            }
            else
            {
                go.transform.Find("Landmark").gameObject.SetActive(false);
            }
        };

        Action<GameObject> SpawnLandmarkAtJunctionRight = (GameObject go) =>
        {
            if (showLandmarks)
            {
                var path = $"Landmarks/Egocentric_DecisionPoint/Landmark_Rect{LMrightpicks[nextRightLandmarkIndex]}";
                ReplaceAllTextures(go.transform.Find("Landmark"), path);
                Log.LogNameLMsatJunctions += "R_" + LMrightpicks[nextRightLandmarkIndex] + ":";
                nextRightLandmarkIndex += 1;
            }
            else
            {
                go.transform.Find("Landmark").gameObject.SetActive(false);
            }
        };

        Action<GameObject> SpawnLandmarkAtfinish = (GameObject go) =>
        {
            if (showLandmarks)
            {
                var path = $"Landmarks/Egocentric_DecisionPoint/Landmark_Rect{landmarkSelection[45]}";
                ReplaceAllTextures(go.transform.Find("Landmark"), path);
            }
            else
            {
                go.transform.Find("Landmark").gameObject.SetActive(false);
            }
        };

        for (int i = 0; i < mapName.Length; i++)
        {
            char m = mapName[i];
            switch (m)
            {
                case '=':
                    start = SpawnAt(attach, navigation.straightPrefab, navigation.transform);


                    nodes.Add(start.transform.Find("Waypoint"));
                    attach = start.transform.Find("Attach1");
                    break;

                case 'R':
                    start = SpawnAt(attach, navigation.junctionPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));

                    SpawnLandmarkAtJunctionRight(start);

                    var dr = SpawnAt(start.transform.Find("Attach1"), navigation.deadEndPrefab, navigation.transform);

                    start = SpawnAt(start.transform.Find("Attach2"), navigation.straightPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));
                    attach = start.transform.Find("Attach1");

                    Debug.Log("r" + i);
                    dr.transform.GetChild(5).name = ("r" + i);
                    Debug.Log("renamed corr to: r" + i);
                    break;

                case 'L':
                    start = SpawnAt(attach, navigation.junctionPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));

                    SpawnLandmarkAtJunctionLeft(start);

                    var dl = SpawnAt(start.transform.Find("Attach2"), navigation.deadEndPrefab, navigation.transform);

                    start = SpawnAt(start.transform.Find("Attach1"), navigation.straightPrefab, navigation.transform);
                    nodes.Add(start.transform.Find("Waypoint"));
                    attach = start.transform.Find("Attach1");

                    Debug.Log("l" + i);
                    dl.transform.GetChild(5).name = ("l" + i);
                    Debug.Log("renamed corr to: l" + i);
                    break;
            }
        }

        // spawn ending junction
        start = SpawnAt(attach, navigation.finishPrefab, navigation.transform);
        nodes.Add(start.transform.Find("Waypoint"));
        SpawnLandmarkAtfinish(start);
        // A '|' closes this build's entry, so the demo and the rebuilt layout appear as separate
        // segments.
        Log.LogNameLMsatJunctions += "|";
        waypoints = nodes.ToArray();

    }
    //MINIMAP MANAGEMENT AT THE TOP

    public void ShowMinimap()
    {
        // show UI
        App.ui.Show(UIPage.Minimap);

        // set cameras
        var cam = player.GetComponentInChildren<Camera>();
        // Minimap view. Both cameras get the full screen and the minimap camera is enabled at the
        // model's size. The player is hidden, PlayState is cleared and the cursor is freed for the
        // UI. Resetting the player camera rect also undoes an earlier split screen.
        cam.rect = (minimapCamera.rect = new Rect(0, 0, 1, 1));
        minimapCamera.gameObject.SetActive(true);
        minimapCamera.orthographicSize = App.model.minimapCameraSize;

        // hide player
        player.SetActive(false);

        PlayState = false;

        // allow cursor
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// Game view: full-screen player camera, minimap off, player active, PlayState true and the
    /// cursor locked. It also restarts levelStartTime, so round durations start here.
    /// </summary>
    public void ShowGame()
    {
        // show UI
        App.ui.Show(UIPage.Gameplay);

        // set cameras
        var cam = player.GetComponentInChildren<Camera>();
        cam.rect = (minimapCamera.rect = new Rect(0, 0, 1, 1));

        minimapCamera.gameObject.SetActive(false);

        levelStartTime = Time.realtimeSinceStartup;

        // show player
        player.SetActive(true);

        PlayState = true;

        // lock cursor 
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    /// <summary>
    /// Split view with the player camera on the top half and the minimap on the bottom half.
    /// PlayState keeps the true value set earlier in Navigate's setup.
    /// </summary>
    public void ShowSplitscreen()
    {
        // show UI
        App.ui.Show(UIPage.Gameplay);

        // set cameras
        player.GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
        minimapCamera.rect = new Rect(0, 0, 1, 0.5f);
        minimapCamera.gameObject.SetActive(true);
        minimapCamera.orthographicSize = App.model.minimapCameraSize;

        levelStartTime = Time.realtimeSinceStartup;

        // show player
        player.SetActive(true);

        // lock cursor 
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // MANAGEMENT

    IEnumerator ShowPathPreview(Transform[] points, float duration, Action onComplete)
    {
        // Flies a temporary camera along the points over duration seconds, waits two more seconds,
        // then removes the camera and calls onComplete. Depth 1 draws it after cameras with lower
        // depth.
        App.ui.Show(UIPage.DemoHUD);

        // restore
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        var camObj = new GameObject("PreviewCamera");
        var camera = camObj.AddComponent<Camera>();
        camera.depth = 1;

        float time = 0f;

        while (time < duration)
        {
            // t runs from 0 towards points.Length - 1; its whole part picks the segment and its
            // fraction the blend. Example: 7 points over 28 s, at 10 s t = 6 * 10 / 28 ≈ 2.14, so
            // the camera is 14% of the way from point 2 to point 3.
            var t = (points.Length - 1) * (time / duration);
            int i = Mathf.FloorToInt(t);
            var start = points[i];
            // The clamp keeps the end index inside the array.
            var end = points[Mathf.Clamp(i + 1, 0, points.Length - 1)];

            var delta = Mathf.Repeat(t, 1f);

            camera.transform.position = Vector3.Lerp(start.position, end.position, delta);
            camera.transform.rotation = Quaternion.Slerp(start.rotation, end.rotation, delta);

            yield return new WaitForEndOfFrame();
            // Time.deltaTime follows Time.timeScale, so Pause also freezes the preview.
            time += Time.deltaTime;
        }

        yield return new WaitForSeconds(2);

        Destroy(camObj);

        onComplete();
    }

    public void AbortGame()
    {
        // Logs the current round as it stands and then tears it down. The teardown stops the
        // preview coroutine if its camera exists, removes local landmarks and their spawner,
        // clears SceneUpdate, hides the player and unloads the level.
        Debug.Log("Aborting Game...");
        // Uses whatever roundDetails the setup or play has written; the completion callback does
        // nothing.
        App.service.LogResult(new ResultLog
        {
            usercode = App.model.currentUser.token,
            challengeType = App.model.currentChallenge.type,
            blockIndex = App.model.currentSession.blockIndex,
            roundIndex = App.model.currentSession.roundIndex,
            duration = Time.realtimeSinceStartup - levelStartTime,
            coins = App.model.currentSession.inventoryCoins,
            maxCoins = MaxCoins,
            roundDetails = App.model.currentSession.roundDetails,

        }, () =>
        {
        });

        PlayState = false;

        if (GameObject.Find("PreviewCamera"))
        {
            // StopAllCoroutines ends every coroutine on this controller, not only the preview.
            StopAllCoroutines();
            Destroy(GameObject.Find("PreviewCamera"));
            Debug.Log("Destroyed Preview Camera");
        }

        // destroy the local LM'd
        GameObject[] _localLMs = GameObject.FindGameObjectsWithTag ("LocalLM");
        foreach (GameObject _localLM in _localLMs)
        {
            Destroy (_localLM);

        }
        Destroy(GameObject.FindGameObjectWithTag("LocalLM_spawner"));

        SceneUpdate = null;

        // cleanup
        player.SetActive(false);
        SceneManager.UnloadScene(loadedScene.buildIndex);
    }

    private SessionResult GetSessionResult()
    {
        // Sums the coins of all recorded rounds and divides by the summed maxima; the block passes
        // at 75% or more. Example: rounds of 2, 1 and 2 coins with maxima totalling 6 give 5 / 6 ≈
        // 0.83, a pass. With a zero maximum the float division gives NaN for zero coins (fail) and
        // infinity otherwise (pass).
        var session = App.model.currentSession;

        var coinCount     = 0;

        foreach (var coins in session.roundResults)
        {
            coinCount += coins;
        }

        var percentage = (float) coinCount / session.maxCoinCount;

        var result = new SessionResult
                     {
                         coinCount  = coinCount,
                         percentage = percentage,
                         passed = percentage >= 0.75f
                     };

        return result;
    }

    void CompleteRound(int coins, int maxcoins)
    {
        // Called by BetweenRoundsTime after the interval. It logs the round, adds its coins and
        // maximum to the session totals, then either navigates to the next round of the block or
        // scores the whole block.
        Debug.Log("running_completeround");

        SceneUpdate = null;
        player.SetActive(false);

        // log round result
        var session = App.model.currentSession;
        var challengeblock = App.model.currentChallenge.blocks[session.blockIndex];

        var user        = App.model.currentUser;
        var challengeIndex = (int)App.model.currentChallenge.type;
        // Read before any update, so the round log carries the best block from before this round.
        var bestblock = user.blockProgress[challengeIndex]; 

        // log round

        var resultLog = new ResultLog
        {
            usercode = App.model.currentUser.token,
            challengeType = App.model.currentChallenge.type,
            blockIndex = App.model.currentSession.blockIndex,
            bestBlock = bestblock,
            roundIndex = session.roundIndex,
            roundsTotal = challengeblock.rounds.Length,
            duration = Time.realtimeSinceStartup - levelStartTime,
            coins = coins,
            maxCoins = maxcoins,
            roundDetails = session.roundDetails,

        };
        App.service.LogResult(resultLog, () => { });
        Debug.Log("wat er naar de log gaat is " + resultLog);
        // store round result
        session.roundResults.Add(coins);
        // These running totals are what GetSessionResult scores at the end of the block.
        session.maxCoinCount += maxcoins;

        // increase round index
        session.roundIndex++;

        // check next round
        if (session.roundIndex < challengeblock.rounds.Length)
        {
            // More rounds remain in this block: Navigate resets the round state and loads the next
            // map.
            Navigate(App.model.currentChallenge, session.blockIndex, session.roundIndex);
            return;
        }

        // end of session
        var result = GetSessionResult();

        if (result.passed)
        {
            // unfold next block
            var nextblock = Mathf.Min(session.blockIndex + 1, App.model.currentChallenge.blocks.Length);

            // Passing unlocks the next block, capped at blocks.Length (one past the last index),
            // and progress never goes down. Example: passing block 2 of 5 with a best of 1 stores
            // 3; passing block 4 stores 5.
            bestblock = Mathf.Max(nextblock, user.blockProgress[challengeIndex]);
            user.blockProgress[challengeIndex] = bestblock;


            Debug.Log("variable bestblock = " + bestblock);
            Debug.Log("variable challengeIndex = " + challengeIndex);
            // The new best is also copied into one DirectoryHandler field for each challenge index
            // from 0 to 5.
            if (challengeIndex == 0)
            {
                DirectoryHandler.BPelement1 = bestblock;
            }
            if (challengeIndex == 1)
            {
                DirectoryHandler.BPelement2 = bestblock;
            }
            if (challengeIndex == 2)
            {
                DirectoryHandler.BPelement3 = bestblock;
            }
            if (challengeIndex == 3)
            {
                DirectoryHandler.BPelement4 = bestblock;
            }
            if (challengeIndex == 4)
            {
                DirectoryHandler.BPelement5 = bestblock;
            }
            if (challengeIndex == 5)
            {
                DirectoryHandler.BPelement6 = bestblock;
            }

            Debug.Log("user.blockprogress = " + user.blockProgress);

            // Sends the updated progress array; the callback does nothing.
            App.service.Progress(user.token, user.blockProgress, () => { });

            // show next block to beat
            result.nextblock = nextblock;
        }
        else
        {
            // show current block again
            result.nextblock = session.blockIndex;
        }

        PlayState = false;

        App.ui.ShowResults(result);
    }

    void DestroyDemoBloks()
    {

        // Ends the demo phase of the landmark navigation round. It removes every object tagged
        // EgoSeq and sets EgoLMphase to 1, so the next SceneUpdate builds the play layout.
        Debug.Log("stop de demo");
        GameObject[] balls = GameObject.FindGameObjectsWithTag("EgoSeq");
        foreach (GameObject ball in balls)
        {
            Destroy(ball);
        }
            EgoLMphase = 1;
        
    }

    // HELPERS

    void SpawnPlayer(Vector3 position)
    {
        // Reuses the player if one exists and places it with a random yaw that callers may
        // override. It leaves the player inactive until a view method or setup activates it.
        if (player == null)
        {
            player = Instantiate(playerPrefab);
        }
        player.transform.position = position;
        player.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0);

        player.AddComponent<PlayerCollisionReporter>();

        player.SetActive(false);
    }


    GameObject SpawnAt(Transform transform, GameObject prefab, Transform parent)
    {
        // Instantiates under parent and copies the anchor's world position and rotation, so pieces
        // chain onto attach points whatever the parent's pose.
        var spawned           = Instantiate(prefab);
        spawned.transform.parent   = parent;
        spawned.transform.position = transform.position;
        spawned.transform.rotation = transform.rotation;

        return spawned;
    }

    GameObject Spawn(GameObject prefab, Transform parent)
    {
        // Like SpawnAt, but at the world origin with no rotation.
        var spawned           = Instantiate(prefab);
        spawned.transform.parent   = parent;
        spawned.transform.position = Vector3.zero;
        spawned.transform.rotation = Quaternion.identity;
        return spawned;
    }

    /// <summary>
    /// A start marker and the target marker it is paired with.
    /// </summary>
    class Target
    {
        public Transform start;
        public Transform target;
    }

    Target[] CollectTargets()
    {
        // Finds every childless transform in the level whose name starts with Target_Location and
        // pairs it with its first sibling whose name starts with Start_Location. Targets without
        // such a sibling are left out.
        var objects = loadedScene.FindObjectsOfType<Transform>();

        var result = new List<Target>();

        foreach (var obj in objects)
        {
            if (obj.name.StartsWith("Target_Location") && obj.transform.childCount == 0)
            {
                foreach (Transform sibling in obj.parent)
                {
                    if (sibling.name.StartsWith("Start_Location"))
                    {
                        result.Add(new Target {start = sibling, target = obj});
                        break;
                    }
                }
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Role of a map-use room; Minotaur rooms are textured and logged as road blocks.
    /// </summary>
    enum AlloRoomType
    {
        Empty,
        Player,
        Target,
        Minotaur,
        Landmark,
    }

    /// <summary>
    /// References into one map-use room, found by child names, plus the role assigned during setup.
    /// </summary>
    class AlloMapRoom
    {
        public Transform room;
        public Transform playerStart;
        public Transform targetDot;
        public Transform landmark;
        public Transform debris;
        public Collider  hitBox;

        public AlloRoomType type;
    }

    AlloMapRoom[] CollectAlloRooms()
    {
        // Builds one room for each childless Target_Location transform, taking its parent as the
        // room and expecting Start_Location, Landmark and RoomHitbox children there. The result is
        // unsorted; the map-use setup sorts it by position before indexing.
        var objects = loadedScene.FindObjectsOfType<Transform>();

        var result = new List<AlloMapRoom>();

        foreach (var obj in objects)
        {
            if (obj.name.StartsWith("Target_Location") && obj.transform.childCount == 0)
            {
                var map = new AlloMapRoom
                {
                    room        = obj.parent,
                    playerStart = obj.parent.Find("Start_Location"),
                    targetDot   = obj,
                    landmark    = obj.parent.Find("Landmark"),
                    hitBox      = obj.parent.Find("RoomHitbox").GetComponent<Collider>(),
                    debris      = obj.Find("Allo_Map_Debris"),
                };

                result.Add(map);
            }
        }

        return result.ToArray();
    }

    void FillRooms(AlloMapRoom[] rooms, int mapsize, AlloRoomType filltype, int fillcount)
    {
        // create roads
        var tries = 1000;

        while (fillcount > 0 && tries-- > 0)
        {
            var x = UnityEngine.Random.Range(0, mapsize);
            var y = UnityEngine.Random.Range(0, mapsize);

            var room = rooms[x + mapsize * y];

            if (room.type == AlloRoomType.Empty)
            {
                room.type = filltype;

                fillcount--;
            }
        }
    }

    void ReplaceAllTextures(Transform parent, string path)
    {
        // Each renderer under parent gets its own copy of its shared material carrying the loaded
        // texture, so the shared material used elsewhere is left unchanged. A path that Resources
        // cannot find yields a null texture.
        var tex = Resources.Load<Texture2D>(path);

        foreach (var cr in parent.gameObject.GetComponentsInChildren<Renderer>())
        {
            var mat         = new Material(cr.sharedMaterial);
            mat.mainTexture = tex;
            cr.sharedMaterial = mat;
        }
    }




    // BETWEEN ROUNDS TIME

    void BetweenRoundsTime()
    {


        // While BetweenRounds is set, PlayState is held false and the interval page is shown until
        // BRTime seconds after OnsetTimeBR; then the flag is cleared and CompleteRound runs.
        // Example: BRTime 3 with onset at 10 s shows the page until 13 s, and the first frame
        // after that completes the round.
        var session = App.model.currentSession;

        if (BetweenRounds == true)
        {
            PlayState = false;
            // The two branches act the same for roundIndex below MaxRounds and equal to it. The
            // second is skipped in the frame the first completes the round, because the flag is
            // already clear. With roundIndex above MaxRounds neither acts and the flag stays set.
            if (session.roundIndex < MaxRounds)
            {
                // The elapsed check uses Time.time, which stops while the game is paused.
                if (Time.time - OnsetTimeBR < BRTime || Time.time - OnsetTimeBR == BRTime)
                {
                    App.ui.Show(UIPage.BetweenGames);

                }
                else
                {
                    OnsetTimeBR = 0;
                    DistCalc.StartDistCalc = false;
                    Debug.Log("nu switch");
                    Debug.Log(App.model.currentSession.roundDetails);
                    BetweenRounds = false;
                    CompleteRound(App.model.currentSession.inventoryCoins, MaxCoins);
                }
            }
            if (BetweenRounds == true && session.roundIndex == MaxRounds)
            {
                if (Time.time - OnsetTimeBR < BRTime || Time.time - OnsetTimeBR == BRTime)
                {
                    App.ui.Show(UIPage.BetweenGames);

                }
                else
                {
                    OnsetTimeBR = 0;
                    DistCalc.StartDistCalc = false;
                    BetweenRounds = false;
                    CompleteRound(App.model.currentSession.inventoryCoins, MaxCoins);
                }
            }
        }
    }

    // PAUSE MENU   

    public void Unpause ()
    {
        // Restores time, the gameplay page, a locked cursor and player movement; it needs a live
        // player.
        Time.timeScale = 1f;
        App.ui.Show(UIPage.Gameplay);
        Paused = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        player.GetComponent<FirstPersonController>().enabled = true;
    }

    public void Pause ()
    {
        // Freezing scaled time also halts the between-rounds timer and the path preview. The
        // player's first-person controller is disabled while the menu has the cursor.
        Time.timeScale = 0f;
        App.ui.Show(UIPage.PauseMenu);
        Paused = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        player.GetComponent<FirstPersonController>().enabled = false;
    }

    void Shuffle(int[] array)
    {
        // In-place shuffle where position i swaps with a random position from i to the end.
        // Example: length 4, i 1 and a draw of 0.5 give 1 + (int)(0.5 * 3) = 2.
        int length = array.Length;
        for (int i = 0; i < length; i++)
        {
            var randI = i + (int)(UnityEngine.Random.Range(0f, 1f) * (length - i));
            var temp = array[randI];
            array[randI] = array[i];
            array[i] = temp;
        }
    }

    void StringShuffle(String[] array)
    {
        // The same in-place shuffle for strings; the block-layout setup runs it on the split
        // layout pieces.
        int length = array.Length;
        for (int i = 0; i < length; i++)
        {
            var randI = i + (int)(UnityEngine.Random.Range(0f, 1f) * (length - i));
            var temp = array[randI];
            array[randI] = array[i];
            array[i] = temp;
        }
    }
}
