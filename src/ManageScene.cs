/*
 * Runs one gameplay scene's flow and UI on a mobile game. Awake finds every panel, button and
 * scene object by name. Start hides them, then a timed loading screen leads into instruction
 * pages, and the last page starts play. During play, public methods called by other scripts and UI
 * buttons switch controls, the car, the map, the inventory and knockouts, and each scene build
 * index picks its own messages and goals. Inventory counts and crafted-item flags are kept in
 * PlayerPrefs, so they carry across scenes. Pause, win and game over all fade the screen before
 * stopping time with Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using Invector.CharacterController;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using Invector;

public class ManageScene : MonoBehaviour {

    //A simple script for managing game scenes

    //We can Find all variables from Name

    private GameObject LoadingPanel, InstructionsPanel, PauseBtn, ResumeMenu, WinPanel,
     GameOverPanel, Fading, CustomControls, Player, PlayerCamera, MainCamera, TempleInside_Front,
     UICanvas, TempleOutside_Front, Minimap, PickUpBtn, KnockOutBtn, InGameTipsPanel, ShootBtn;

    public GameObject Map;

    /// <summary>
    /// Text on the loading panel that ShowHints rewrites every 3.5 seconds.
    /// </summary>
    private Text Hints;
    private GameManager GM;

    /// <summary>
    /// Set to true only after the pause fade has finished, and cleared when the resume fade ends.
    /// Resume does nothing while it is false.
    /// </summary>
    private bool pauseBool;
    /// <summary>
    /// Set by the first gameWin or gameOver so the end-of-level sequence runs once. It also stops
    /// map reading from counting further.
    /// </summary>
    private bool GameStatus;

    public GameObject SubtitleScreen;
    [HideInInspector]
    public bool missionComplete;
    private GameObject ExitPoint;
    /// <summary>
    /// currentScene is the active scene's build index. Every per-level branch below compares
    /// against it.
    /// </summary>
    private int currentInstruction, totalInstruction, currentScene;
    private GameObject Bus, PickUps, Enemies, Tips, AIEnemyToKill;
    /// <summary>
    /// Local copies of the PlayerPrefs "Wood", "Stone" and "Rope" counts. CreateInventoryItem
    /// reloads them before it uses them.
    /// </summary>
    private int Woods, Stones, Ropes;

    /// <summary>
    /// Static, so other scripts can read it without a reference. It is true from the start of
    /// GrappleKnockOut until 0.15 s into KnockOut.
    /// </summary>
    public static bool GrappleAttack = false;
    //Inventory
    public GameObject[] inventoryItems;
    private GameObject Inventorypanel, WoodRaft, WoodCamp;
   

    private Text InventoryWarningPanel;

	/// <summary>
	/// Fourteen hint lines, filled in Start and picked at random by ShowHints.
	/// </summary>
	private string[] HintsText = new string[14];

    //Map

    private GameObject readMapBtn;
    /// <summary>
    /// Radial progress for reading the map. FixedUpdate fills it while readingMap is true.
    /// </summary>
    private Image mapProgress;
    [HideInInspector]
    public bool readingMap;

    //Car
    // handling for car
    private GameObject Car, Car_Camera, Car_Controls, Car_Manager,
    Car_Btn;

    /// <summary>
    /// Only ever read inside ShowCarDoor.
    /// </summary>
    private GameObject CarEnterSource;
    /// <summary>
    /// True while the player drives the car. EnterCar flips it, and pause and resume use it to
    /// choose between car controls and on-foot controls.
    /// </summary>
    private bool playerIsInside;
    /// <summary>
    /// Every MonoBehaviour on the car, cached in Start. EnterCar turns them all on and later turns
    /// them off again, except CarHandler and MapMarker.
    /// </summary>
    MonoBehaviour[] Car_Components;
    /// <summary>
    /// PanelLockSource holds the object passed to the two-argument showPanelLock, so the
    /// one-argument overload can switch it later.
    /// </summary>
    private GameObject PanelLock, PanelLockSource;

    void Awake()
    {
        // Resets time in case the previous scene ended paused. Restart does not reset it itself,
        // so it relies on this line.
        Time.timeScale = 1;
        
        //Canvas for Switching Panels
        UICanvas = GameObject.Find("UIElementsCanvas");
        //UI Panels and get instructions Text from Instruction text script
        LoadingPanel = UICanvas.transform.FindChild("LoadingPanel").gameObject;
        InstructionsPanel = UICanvas.transform.FindChild("InstructionsPanel").gameObject;
        PauseBtn = UICanvas.transform.FindChild("PauseBtn").gameObject;
        ResumeMenu = UICanvas.transform.FindChild("ResumeMenu").gameObject;

        WinPanel = UICanvas.transform.FindChild("WinPanel").gameObject;
        GameOverPanel = UICanvas.transform.FindChild("GameOverPanel").gameObject;

        Fading = GameObject.Find("Fade");
        CustomControls = UICanvas.transform.FindChild("CustomControls").gameObject;
        Minimap = UICanvas.transform.FindChild("MiniMap").gameObject;
        Inventorypanel = UICanvas.transform.FindChild("InventoryPanel").gameObject;

		Hints = LoadingPanel.transform.FindChild ("Hints").GetComponent<Text>();

        PickUpBtn = UICanvas.transform.FindChild("PickUpBtn").gameObject;
        InventoryWarningPanel = Inventorypanel.transform.FindChild("InventoryWarningPanel").GetComponent<Text>();

        GM = UICanvas.transform.FindChild("GameManager").GetComponent<GameManager>();

        // Build index of the active scene, for example 1 for the first story level. Start, the
        // messages and the crafting rules all branch on it.
        currentScene = SceneManager.GetActiveScene().buildIndex;

        KnockOutBtn = CustomControls.transform.FindChild("KnockOut").gameObject;
        InGameTipsPanel = UICanvas.transform.FindChild("InGameTipsPanel").gameObject;
        WoodRaft = GameObject.Find("WoodRaft");
        WoodCamp = GameObject.Find("WoodCamp");
        readMapBtn = UICanvas.transform.FindChild("ReadMapBtn").gameObject;
        mapProgress = UICanvas.transform.FindChild("MapProgress").GetComponent<Image>();

        Player = GameObject.Find("Player");
        PlayerCamera = GameObject.Find("3rdPersonCamera").gameObject;
        ExitPoint = GameObject.Find("ExitPoint").gameObject;
        ShootBtn = CustomControls.transform.FindChild("ShootBtn").gameObject;
		Enemies = GameObject.Find("Enemies").gameObject;

        ConsoliAds.Instance.HideBanner();
        //Car 
        Car = GameObject.Find("ToonCar").gameObject;
        Car_Manager = GameObject.Find("Car Manager").gameObject;
        Car_Controls = UICanvas.transform.FindChild("CarControls").gameObject;
        Car_Camera = GameObject.Find("Car Camera").gameObject;
        Car_Btn = UICanvas.transform.FindChild("Car Btn").gameObject;
        PanelLock = UICanvas.transform.FindChild("PanelLock").gameObject;

        // The bus is looked up only in scene 1, and instructionPlay only uses it in scene 1.
        if (currentScene == 1)
        {
            Bus = GameObject.Find("TransportBus").gameObject;
        }
        PickUps = GameObject.Find("PickUps").gameObject;
    }

    void Start() {

        SubtitleScreen = GameObject.Find("Subtitle");
        // Crafted Camp and Raft flags are cleared in early scenes, so they can be built again
        // there: Camp up to scene 2, Raft up to scene 7.
        if(currentScene <= 2)
        {
            PlayerPrefs.SetString("Camp", "0");
        }
        if(currentScene <= 7)
        {
            PlayerPrefs.SetString("Raft", "0");
        }
        currentInstruction = 0;
        Fading = GameObject.Find("Fade");
        PauseBtn.SetActive(false);
        LoadingPanel.SetActive(true);
        // The number of instruction pages for this level. Play compares currentInstruction against
        // it to decide when to leave the instructions.
        totalInstruction = InstructionsPanel.transform.FindChild("Text").GetComponent<InstructionText>().currentLevelTotalInstruction();
        InstructionsPanel.SetActive(false);
        // Hides the parent of the inventory item icons. CustomUpdate only refreshes those icons
        // while this parent is active.
        inventoryItems[0].transform.parent.gameObject.SetActive(false);
        ResumeMenu.SetActive(false);

        StartCoroutine(ShowInstructionsAfterLoading());
        
        PickUpBtn.SetActive(false);
        readMapBtn.SetActive(false);
        mapProgress.fillAmount = 0;
        mapProgress.enabled = false;
        ExitPoint.SetActive(false);
        GameOverPanel.SetActive(false);
        WinPanel.SetActive(false);
        PickUps.SetActive(false);
        CustomControls.SetActive(false);
        Enemies.SetActive(false);
        ShootBtn.SetActive(false);
        // Shows the counts saved from earlier scenes in the inventory panel.
        Inventorypanel.transform.FindChild("Items").FindChild("Wood").FindChild("Number").GetComponent<Text>().text = PlayerPrefs.GetInt("Wood").ToString();
        Inventorypanel.transform.FindChild("Items").FindChild("Stone").FindChild("Number").GetComponent<Text>().text = PlayerPrefs.GetInt("Stone").ToString();
        Inventorypanel.transform.FindChild("Items").FindChild("Rope").FindChild("Number").GetComponent<Text>().text = PlayerPrefs.GetInt("Rope").ToString();

        Woods = PlayerPrefs.GetInt("Wood");
        Stones = PlayerPrefs.GetInt("Stone");
        Ropes = PlayerPrefs.GetInt("Rope");

		HintsText [0] = "You can sneak behind any enemy to perform a grapple knockout!";
		HintsText [1] = "if a car breaks down on the way, you'll have to walk your way on foot.";
		HintsText [2] = "Enemies/Threats are marked as red blob on the map.";
		HintsText [3] = "Getting in Police sight will alert them to attack you!";
		HintsText [4] = "You can shoot with the fire button";
		HintsText [5] = "when you sneak behind the enemy the knockout button will get active!";
		HintsText [6] = "you can tap on the knockout button once it gets active to perform a grapple knockout!";
		HintsText [7] = "Knockout button will get active once you get close behind the enemy.";
		HintsText [8] = "whenever you get lost there will be a hint for you!";
		HintsText [9] = "Areas are locked in the start!";
		HintsText [10] = "Once you progress in the story you'll unlock new attack moves!";
		HintsText [11] = "Antonio will give you a gun when you gain his trust.";
		HintsText [12] = "You have to escape the town once the police is on high alert.";
		HintsText [13] = "Antonio's car have heating problem if you drive it for a long run.";    

        // Starts rotating hints at once and changes them every 3.5 s. It keeps running after the
        // loading panel is hidden.
        InvokeRepeating("ShowHints", 0.1f, 3.5f);
        // Marks the current level as unlocked as soon as it is played.
        PlayerPrefs.SetInt("UnlockLevel" + currentScene, 1);
        Car_Components = Car.GetComponents<MonoBehaviour>();
        // Parks the car. Only CarHandler and MapMarker stay enabled, and the frozen rigidbody
        // keeps the car in place until EnterCar releases it.
        foreach(MonoBehaviour element in Car_Components)
        {
            if(element.GetType() != typeof(CarHandler) && element.GetType() != typeof(MapMarker))
            {
                element.enabled = false;
            }
        }
        Car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
        Car_Camera.SetActive(false);
        Car_Manager.SetActive(false);
        Car_Controls.SetActive(false);
        Car_Btn.SetActive(false);

        // Runs CustomUpdate once a second instead of every frame.
        InvokeRepeating("CustomUpdate", 0.1f, 1);
    }

    /// <summary>
    /// Turning enemies on also detaches them from the "Enemies" parent. After that, calling this
    /// again with false no longer hides the enemies that were moved to the scene root.
    /// </summary>
    public void ReleaseEnemies(bool val)
    {
        Enemies.SetActive(val);
        if(val == true)
        {

            Enemies.transform.DetachChildren();

        }
    }

    /// <summary>
    /// Moves the player into the temple behind a fade. It also caches MainCamera, which
    /// FadeForTempleOut uses, so GetOffTemple needs this method to have run first.
    /// </summary>
    public void EnterInTemple()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        TempleInside_Front = GameObject.Find("Temple_Front");
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        StartCoroutine(FadeForTempleIn());
    }
    IEnumerator FadeForTempleIn()
    {
        // BeginFade(1) fades the screen out and returns how long that takes. The extra 0.5 s makes
        // sure the screen is fully dark before the teleport.
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime + 0.5f);


        // The player and camera move to fixed world coordinates inside the temple, and the player
        // turns to face the temple front marker.
        Player.transform.position = new Vector3(991.06f, 997.84f, 982.43f);
        MainCamera.transform.position = new Vector3(991.06f, 997.84f, 982.43f);
        Player.transform.LookAt(TempleInside_Front.transform.position);
        // Waits 1.5 s in the dark before BeginFade(-1) fades the scene back in.
        yield return new WaitForSeconds(1.5f);
        Fading.GetComponent<Fading>().BeginFade(-1);
    }
    /// <summary>
    /// Does the reverse of EnterInTemple, placing the player at fixed coordinates outside the
    /// temple and turning them to face the outside marker.
    /// </summary>
    public void GetOffTemple()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        TempleOutside_Front = GameObject.Find("TempleOutside_Front");
        StartCoroutine(FadeForTempleOut());
    }
    IEnumerator FadeForTempleOut()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime + 0.5f);


        Player.transform.position = new Vector3(-123.48f, -0.36f, 50.23f);
        MainCamera.transform.position = new Vector3(-123.48f, -0.36f, 50.23f);
        Player.transform.LookAt(TempleOutside_Front.transform.position);
        yield return new WaitForSeconds(1.5f);
        Fading.GetComponent<Fading>().BeginFade(-1);
    }
    /// <summary>
    /// The loading panel stays up for a fixed 24 seconds. The swap to the instructions panel
    /// happens while the screen is faded out, so the change is not visible.
    /// </summary>
    IEnumerator ShowInstructionsAfterLoading()
    {
        yield return new WaitForSeconds(24);
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        LoadingPanel.SetActive(false);
        InstructionsPanel.SetActive(true);
        Fading.GetComponent<Fading>().BeginFade(-1);
        SubtitleScreen.SetActive(false);
    }

    /// <summary>
    /// Runs on each instruction button press. For example, with totalInstruction 3, the first two
    /// presses move to pages 1 and 2, and the third press (2+1 &lt; 3 is false) starts play.
    /// </summary>
    public void Play()
    {
        pauseBool = false;
        Time.timeScale = 1;

        // Any pause state is cleared first, so pressing Play always leaves time running.
        if (currentInstruction + 1 < totalInstruction)
        {
            StartCoroutine(nextInstruction());
        }
        else StartCoroutine(instructionPlay());
    }

    IEnumerator nextInstruction()
    {
        currentInstruction++;
        // Disabling the instruction text and enabling it again after 0.5 s lets InstructionText
        // pick up the new page. Increasing the counter alone does not show the new page.
        InstructionsPanel.transform.FindChild("Text").GetComponent<InstructionText>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        InstructionsPanel.transform.FindChild("Text").GetComponent<InstructionText>().enabled = true;
    }

    /// <summary>
    /// Leaves the instructions for gameplay behind a fade: it shows the pause button and controls,
    /// hides the knockout button, and sets the level's first goal.
    /// </summary>
    IEnumerator instructionPlay()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        InstructionsPanel.SetActive(false);
        PauseBtn.SetActive(true);
        KnockOutBtn.SetActive(false);
        CustomControls.SetActive(true);
        // In scenes 5 to 7 the exit point is shown right away. ShowExitPoint also sets that
        // scene's message, but ConstantInstructionMessage right after replaces it.
        if (currentScene == 5 || currentScene == 6 || currentScene == 7)
        {
            ShowExitPoint(true);
        }
        if (currentScene == 1)
        {
            Bus.GetComponent<TransportBus>().SetTarget();

        }
        ConstantInstructionMessage();
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);
    }

    /// <summary>
    /// Chooses the level's opening goal text by build index. Scenes without a case, such as 9 or
    /// 10, get the resource-collecting text.
    /// </summary>
    void ConstantInstructionMessage()
    {
        string GameMessage;
        switch (currentScene)
        {
            case 1:
                GameMessage = "Meet Mario!";
                break;
            case 2:
                GameMessage = "Meet Antonio and get the work details!";
                break;
            case 3:
                GameMessage = "Get back to Antonio!";
                break;
            case 4:
                GameMessage = " Antonio is waiting for you! ";
                break;
            case 5:
                GameMessage = "Meet Antonio at his candyShop.";
                break;
            case 6:
                GameMessage = "Escape the Area!";
                break;
            case 7:
                GameMessage = "Find Antonio's car near the Downtown construction site! ";
                break;
            case 8:
                GameMessage = "Reach the Unlocked area on the North side and meet Antonio!";
                break;
            default:
                GameMessage = "Collect the resources";
                break;
        }
        GM.Instruction_2(GameMessage);
    }
    public void pause()
    {
        StartCoroutine(PauseGame());
    }

    /// <summary>
    /// Opens the pause menu behind a fade. Time stops only after the fade-in has finished:
    /// WaitForSeconds uses scaled time, so a time scale of 0 any earlier would freeze this
    /// coroutine halfway.
    /// </summary>
    IEnumerator PauseGame()
    {
        ConsoliAds.Instance.ShowInterstitial(3);
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        PauseBtn.SetActive(false);
        ResumeMenu.SetActive(true);
        CustomControls.SetActive(false);
        if (currentScene == 2)
        {
            readMapBtn.SetActive(false);
        }
        // While the player is driving, the car controls are hidden. The on-foot controls are
        // hidden in every case.
        if (playerIsInside == true)
        {
            Car_Controls.SetActive(false);
            Car_Btn.SetActive(false);
        }
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);
        // Setting pauseBool last means Resume is ignored while the pause fade is still running.
        pauseBool = true;
        Time.timeScale = 0;
    }

    public void MainMenu()
    {
        // Time is restored before loading, because the menu is entered from a paused or ended
        // game.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Time is restarted before resumeGame begins, so the fade waits inside that coroutine can
    /// advance.
    /// </summary>
    public void Resume()
    {
        if (pauseBool)
        {
            Time.timeScale = 1;
            StartCoroutine(resumeGame());
        }
    }

    IEnumerator resumeGame()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        PauseBtn.SetActive(true);
        ResumeMenu.SetActive(false);
        //show Controls again
        if (playerIsInside == true)
        {
            Car_Controls.SetActive(true);
            Car_Btn.SetActive(true);
        }
        else
        {
            CustomControls.SetActive(true);
        }
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);
        pauseBool = false;
    }

    /// <summary>
    /// Hides the controls and minimap while a subtitle is shown. The walk joystick is reset first,
    /// before its parent is hidden.
    /// </summary>
    public void SubtitleOn()
    {
        SubtitleScreen.SetActive(true);
        CustomControls.transform.FindChild("Joystick_Walk").GetComponent<TouchController>().ResetController();
        CustomControls.SetActive(false);
        Minimap.SetActive(false);
        
    }

    public void SubtitleOff()
    {
        SubtitleScreen.SetActive(false);
        CustomControls.SetActive(true);
        Minimap.SetActive(true);
    }

    /// <summary>
    /// Runs once a second. It copies the saved wood and stone counts into the first two item icons,
    /// but only while their parent is shown.
    /// </summary>
    void CustomUpdate()
    {
        if (inventoryItems[0].transform.parent.gameObject.activeInHierarchy == true)
        {
            inventoryItems[0].GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Wood").ToString();
            inventoryItems[1].GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Stone").ToString();
        }
    }

    /// <summary>
    /// Loads the next scene by build order and restarts time, which was stopped by GameWinOrFail.
    /// </summary>
    public void NextLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(currentScene + 1);
    }

    /// <summary>
    /// Shows or hides the goal marker. Showing it also posts a per-scene instruction, and scene 6
    /// falls through to the general message.
    /// </summary>
    public void ShowExitPoint(bool val)
    {
        ExitPoint.SetActive(val);
        if (val == true)
        {
            if (currentScene == 1)
            {
                GM.Instruction_2("Go and Meet Antonio, Location is marked on the map!");
            }
            else if (currentScene == 2)
            {
                GM.Instruction_2("Get these packages back to Antonio!");
            }
            else if (currentScene == 3)
            {
                GM.Instruction_2("Reach the Downtown construction site!");
            }
            else if (currentScene == 4) {
                GM.Instruction_2("Run away from the dead body! ");
            }
            else if(currentScene == 5)
            {
                GM.Instruction_2("Meet Antonio at his candyShop! ");
            }
            else if (currentScene == 7)
            {
                GM.Instruction_2("Find Antonio's car at the downtown construction site! ");
            }
            else
            {
                GM.Instruction_2("Go to the Point Marked on the Map!");
            }
        }
    }

    /// <summary>
    /// Runs once per scene: it unlocks the next level, shows an interstitial ad and starts the win
    /// sequence. From scene 10 on, the Next button is swapped for Complete.
    /// </summary>
    public void gameWin()
    {
        if (!GameStatus)
        {
            PlayerPrefs.SetInt("UnlockLevel" + (currentScene + 1), 1);
            ConsoliAds.Instance.ShowInterstitial(4);
            if (currentScene >= 10)
            {
                WinPanel.transform.FindChild("Next").gameObject.SetActive(false);
                WinPanel.transform.FindChild("Complete").gameObject.SetActive(true);
            }
            StartCoroutine(GameWinOrFail(true));
            GameStatus = true;
        }
    }

    public void ShowPickUps(bool val)
    {
        PickUps.SetActive(val);
    }

    public void showShootBtn(bool val)
    {
        ShootBtn.SetActive(val);
    }

    /// <summary>
    /// Runs once per scene, guarded by the same GameStatus flag as gameWin, so a win and a loss
    /// cannot both play.
    /// </summary>
    public void gameOver()
    {
        Debug.Log("Got in game status!");
        if (!GameStatus)
        {
            ConsoliAds.Instance.ShowInterstitial(5);
            StartCoroutine(GameWinOrFail(false));
            GameStatus = true;
        }
    }

    /// <summary>
    /// After a 2 s delay, fades out, shows the win or lose panel and hides the controls, then fades
    /// in and stops time.
    /// </summary>
    IEnumerator GameWinOrFail(bool win)
    {
        yield return new WaitForSeconds(2);
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        if (win == true)
            WinPanel.SetActive(true);
        else
            GameOverPanel.SetActive(true);
        CustomControls.SetActive(false);
        if (currentScene == 2)
        {
            readMapBtn.SetActive(false);
        }
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);
        Time.timeScale = 0;
    }

    public void ShowPickupBtn(bool show)
    {
        // Unity's overloaded bool check skips the call when this component or the button has been
        // destroyed, for example by a trigger firing while the scene unloads.
        if (this && PickUpBtn)
        {
            if (show == true)
            {
                PickUpBtn.SetActive(true);
            }
            else
            {
                PickUpBtn.SetActive(false);
            }
        }

    }

    void ShowHints()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to 13 and
        // covers every hint.
        Hints.text = " Hints: " + HintsText[Random.Range(0, HintsText.Length)];
    }

    /// <summary>
    /// Slides the tips panel with its Animator bool and hides the on-foot controls while the panel
    /// is shown. The joystick reset comes after the SetActive call.
    /// </summary>
    public void ShowTipsPanel(bool show)
    {

        InGameTipsPanel.GetComponent<Animator>().SetBool("InventoryPanel", show);
        CustomControls.SetActive(!show);
        CustomControls.transform.FindChild("Joystick_Walk").GetComponent<TouchController>().ResetController();
    }
    /// <summary>
    /// Same as the overload above, but also sets the tip text before the panel slides in.
    /// </summary>
    public void ShowTipsPanel(bool show, string Tips)
    {
        InGameTipsPanel.GetComponent<Animator>().SetBool("InventoryPanel", show);
        InGameTipsPanel.GetComponentInChildren<Text>().text = Tips;
        CustomControls.SetActive(!show);
        CustomControls.transform.FindChild("Joystick_Walk").GetComponent<TouchController>().ResetController();
    }

    /// <summary>
    /// Each call flips the controller's run-only flag, so one button switches between running and
    /// walking.
    /// </summary>
    public void Sprint()
    {
        Player.GetComponent<vTopDownController>().isRunOnly = !Player.GetComponent<vTopDownController>().isRunOnly;
    }

    /// <summary>
    /// Remembers which enemy the knockout button acts on. GrappleKnockOut uses the most recent
    /// enemy passed in here.
    /// </summary>
    public void ShowKnockOutBtn(bool show, GameObject EnemyAI)
    {
        KnockOutBtn.SetActive(show);
        AIEnemyToKill = EnemyAI;

    }
    /// <summary>
    /// Hides or shows the button without changing the stored enemy. The null check covers calls
    /// made after the button has been destroyed.
    /// </summary>
    public void ShowKnockOutBtn(bool show)
    {
        if (KnockOutBtn)
        {
            KnockOutBtn.SetActive(show);
        }

    }
    /// <summary>
    /// Starts a stealth takedown on the stored enemy. It blinds the enemy, stops its agent, removes
    /// its sight child, shrinks its collider to zero and turns the player toward it, then KnockOut
    /// plays out the rest.
    /// </summary>
    public void GrappleKnockOut()
    {
        GrappleAttack = true;
        Debug.Log("GrappleAttack set to" + GrappleAttack);
        //This boolean will tell us that the player successfully attacked the guards so another script will finish the other necessary process.
        AIEnemyToKill.GetComponent<Invector.v_AIController>().fieldOfView = 0;
        Player.GetComponent<Animator>().SetTrigger("StealthGrapple");
        AIEnemyToKill.GetComponent<NavMeshAgent>().Stop();
        if (AIEnemyToKill.GetComponentInChildren<AIAgentView>())
        {
            Destroy(AIEnemyToKill.GetComponentInChildren<AIAgentView>().gameObject);
        }

        AIEnemyToKill.GetComponent<CapsuleCollider>().radius = 0;
        Player.transform.LookAt(AIEnemyToKill.transform);
        StartCoroutine("KnockOut");
    }
    /// <summary>
    /// Plays the enemy's knockout animation. After 0.15 s it removes the enemy's knockout trigger
    /// and damage component and clears GrappleAttack. The collider radius returns to 0.25 about
    /// 3.65 s after the takedown starts.
    /// </summary>
    IEnumerator KnockOut()
    {
        // This knockout's enemy, so that a second knockout before the radius is back does not
        // take its place.
        GameObject AIEnemyToKnockOut = AIEnemyToKill;
        AIEnemyToKnockOut.GetComponent<Animator>().SetBool("KnockOut", true);
        yield return new WaitForSeconds(0.15f);
        if (AIEnemyToKnockOut.transform.FindChild("KnockOutTrigger"))
        {
            Destroy(AIEnemyToKnockOut.transform.FindChild("KnockOutTrigger").gameObject);
        }
        Destroy(AIEnemyToKnockOut.GetComponentInChildren<vObjectDamage>());
        AIEnemyToKnockOut.GetComponent<Animator>().SetBool("Grounded", false);
        GrappleAttack = false;
        yield return new WaitForSeconds(3.5f);
        AIEnemyToKnockOut.GetComponent<CapsuleCollider>().radius = 0.25f;
    }

    /// <summary>
    /// Builds a raft or a camp from the saved wood and stone. Counts are reloaded from PlayerPrefs
    /// first, and on success they are written back before the panel text is refreshed.
    /// </summary>
    public void CreateInventoryItem(string Item)
    {
        Woods = PlayerPrefs.GetInt("Wood");
        Stones = PlayerPrefs.GetInt("Stone");
        Ropes = PlayerPrefs.GetInt("Rope");
        switch (Item)
        {
            case "Raft":
                // A raft costs 10 wood and 10 stone and can only be built from scene 7 on, once
                // per reset. For example, 12 wood and 10 stone leaves 2 wood and 0 stone.
                if (Woods >= 10 && Stones >= 10)
                {
                    if(currentScene <= 6)
                    {
                        InventoryWarningPanel.text = "Progress further in the story to create the raft!";
                    }
                    else if(PlayerPrefs.GetString("Raft") == "1")
                    {
                        InventoryWarningPanel.text = "Raft has already been created";
                    }
                    else
                    {
                        InventoryWarningPanel.text = "Raft Created";
                        Woods -= 10;
                        Stones -= 10;
                        WoodRaft.SetActive(true);
                        PlayerPrefs.SetString("Raft", "1");
                        // In scene 7, building the raft wins the level 10 seconds later.
                        if(currentScene == 7)
                        {
                            
                                Invoke("gameWin", 10f);
                        }
                        // The order matters here: UpdateInventoryText reads from PlayerPrefs, so
                        // the new counts must be saved first.
                        UpdateInventoryItem();
                        UpdateInventoryText();
                    }
                }
                else
                {
                    InventoryWarningPanel.text = "Collect some More Woods and stones!";
                }
                break;
            case "Camp":
                // A camp costs 4 wood and 4 stone, and in scene 2 it wins the level after 10 s.
                // The built flag is checked before the resources, so a second attempt reports that
                // the camp already exists.
                if (PlayerPrefs.GetString("Camp") == "1")
                {
                    InventoryWarningPanel.text = "Camp has already been created";
                }
                else if (Woods >= 4 && Stones >= 4)
                {
                    InventoryWarningPanel.text = "Camp Created";
                    Woods = Woods - 4;
                    Stones = Stones - 4;
                    WoodCamp.SetActive(true);
                    PlayerPrefs.SetString("Camp", "1");
                    if(currentScene == 2)
                    {
                        Invoke("gameWin", 10f);
                    }
                    UpdateInventoryItem();
                    UpdateInventoryText();
                }
                else
                {
                    InventoryWarningPanel.text = "Collect some More Woods and stones!";
                }
                break;
            
            default:
                InventoryWarningPanel.text = "Collect some Missing Resources!";
                break;
        }

    }

    /// <summary>
    /// Refreshes the counts before the panel slides in. Opening the panel clears any earlier
    /// crafting message.
    /// </summary>
    public void ShowInventoryPanel(bool show)
    {
        UpdateInventoryText();
        Inventorypanel.GetComponent<Animator>().SetBool("InventoryPanel", show);
        if (show == true)
        {
            InventoryWarningPanel.text = " ";
        }
    }

    /// <summary>
    /// Saves all three counts. Rope is written back unchanged because crafting never spends it.
    /// </summary>
    void UpdateInventoryItem()
    {
        PlayerPrefs.SetInt("Wood", Woods);
        PlayerPrefs.SetInt("Stone", Stones);
        PlayerPrefs.SetInt("Rope", Ropes);
    }
    void UpdateInventoryText()
    {
        Debug.Log("Woods Remaining: " + PlayerPrefs.GetInt("Wood") + "Stones Remaining" + PlayerPrefs.GetInt("Stone"));
        Inventorypanel.transform.FindChild("Items").FindChild("Wood").FindChild("Number").GetComponent<Text>().text = PlayerPrefs.GetInt("Wood").ToString();
        Inventorypanel.transform.FindChild("Items").FindChild("Stone").FindChild("Number").GetComponent<Text>().text = PlayerPrefs.GetInt("Stone").ToString();
        Inventorypanel.transform.FindChild("Items").FindChild("Rope").FindChild("Number").GetComponent<Text>().text = PlayerPrefs.GetInt("Rope").ToString();
    }

    /// <summary>
    /// While the map is being read, progress rises by 0.05 per second, so a full read takes about
    /// 20 s. fillAmount is clamped to 1, so it does reach 1 and triggers the win.
    /// </summary>
    void FixedUpdate()
    {
        if (readingMap == true)
        {
            if (!GameStatus)
            {
                mapProgress.fillAmount = mapProgress.fillAmount + 0.05f * Time.deltaTime;
                if (mapProgress.fillAmount == 1)
                {
                    Debug.Log("Map learned");
                    gameWin();
                }
            }
               
        }
        
    }

    /// <summary>
    /// Starts or stops map reading. It switches the map object, the player's reading animation, the
    /// progress bar and the music from the AudioManager on this object.
    /// </summary>
    public void ReadMap(bool value)
    {
        Map.SetActive(value);
        Player.GetComponent<Animator>().SetBool("ReadMap", value);
        mapProgress.enabled = value;
        readingMap = value;
        if (value == true)
        {
            this.gameObject.GetComponent<AudioManager>().ReadingMapMusic();
        }
        else
        {
            this.gameObject.GetComponent<AudioManager>().NormalMusic();
        }
    }

    /// <summary>
    /// Shows or hides the button for getting in or out of the car.
    /// </summary>
    public void ShowCarDoor(bool value, GameObject source)
    {
        if (value == true)
        {
            source = CarEnterSource;
        }

        Car_Btn.SetActive(value);
    }

    /// <summary>
    /// Each call switches between walking and driving. Getting in hides the player and its camera,
    /// enables every car script, releases the rigidbody and points the minimap at the car.
    /// </summary>
    public void EnterCar()
    {
        playerIsInside = !playerIsInside;
        if (playerIsInside == true)
        {
            CustomControls.SetActive(false);
            Player.SetActive(false);
            PlayerCamera.SetActive(false);
            foreach (MonoBehaviour element in Car_Components)
            {
                element.enabled = true;
            }
            Car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // The car's box collider is shrunk to zero while driving and set back to unit size
            // after leaving.
            Car.GetComponent<BoxCollider>().size = Vector3.zero;
            Car_Manager.SetActive(true);
            Car_Camera.SetActive(true);
            Car_Controls.SetActive(true);
            Minimap.GetComponent<MapCanvasController>().playerTransform = Car.transform;
            if (currentScene == 2 && GM.ItemsCollected < 3)
            {
                GM.Instruction_2("Find the Packages shown in the map!");
            }
        }
        else
        {
            CustomControls.SetActive(true);
            Player.SetActive(true);
            Car_Btn.SetActive(false);
            Minimap.GetComponent<MapCanvasController>().playerTransform = Player.transform;
            // The player reappears 1 unit along x and 0.5 units up from the car.
            Player.transform.position = Car.transform.position + new Vector3(1, 0.5f, 0);
            Car.GetComponent<BoxCollider>().size = Vector3.one;
            PlayerCamera.SetActive(true);
            // Leaving the car parks it again the same way Start does, keeping CarHandler and
            // MapMarker enabled.
            foreach (MonoBehaviour element in Car_Components)
            {
                if (element.GetType() != typeof(CarHandler) && element.GetType() != typeof(MapMarker))
                {
                    element.enabled = false;
                }
            }
            Car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            Car_Manager.SetActive(false);
            Car_Camera.SetActive(false);
            Car_Controls.SetActive(false);
            if (currentScene == 2)
            {
                GM.Instruction_2("Take the Package and get inside the Car!");
            }
        }
    }

    /// <summary>
    /// Shows or hides a locked-area panel together with the object that triggered it, and swaps the
    /// on-foot controls the opposite way.
    /// </summary>
    public void showPanelLock(bool value, GameObject source)
    {
        PanelLockSource = source.gameObject;
        source.SetActive(value);
        if (PanelLock)
        {
            PanelLock.SetActive(value);
        }
        CustomControls.SetActive(!value);
    }

    /// <summary>
    /// Closes or reopens the lock panel and the last source stored by the two-argument overload.
    /// </summary>
    public void showPanelLock(bool value)
    {
        
            PanelLock.SetActive(value);
        
        CustomControls.SetActive(!value);
        if (PanelLockSource)
        {
            PanelLockSource.SetActive(value);
        }
    }

}
