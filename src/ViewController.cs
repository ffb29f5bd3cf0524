/*
 * Drives the game's NGUI screens and popups. Start looks up shared scene objects by name, and the
 * show and close methods then create named panels from Resources prefabs under the GUI camera or
 * another parent, and later remove them by finding them again by that name. Since every lookup
 * uses GameObject.Find with a fixed string, a panel's name is its identity, so each show and its
 * close must use the same name. Warning popups and the tutorial also read or set the
 * HellGateV3ProtoController's game state. Warning popups turn camera pan and zoom off while they
 * are open and back on when they close.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
    GameObject nguiCam;
    GameDataV3 gameData;
	GameV3 gameV3;
    CommonScreenObject commonScreenObject;
    GUICameraController camController;
    ChromaController chromaController;

    /// <summary>
    /// Unity ignores targetFrameRate while vSyncCount is non-zero, so vSync is turned off here to
    /// make the 60 fps cap take effect.
    /// </summary>
    void Awake()
    {
		QualitySettings.vSyncCount = 0;  // VSync must be disabled
		Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Every field used by the other methods is resolved here by object name. Calling a show or
    /// close method before Start has run, or with one of these objects missing from the scene,
    /// throws a null reference.
    /// </summary>
    void Start()
    {
        nguiCam = GameObject.Find("NGUICameraGUI");
        camController = GameObject.Find("NGUICameraScene").GetComponent<GUICameraController>();

        gameV3 = GameObject.Find("Game").GetComponent<GameV3>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        chromaController = GameObject.Find("ChromaController").GetComponent<ChromaController>();

        GameDataV3 gameData = gameV3.getGameData();

        // The loading screen is created before reference data loading is started, so it is already
        // in place while that work begins.
        showLoadingScreen();
        GameObject.Find("RefDataController").GetComponent<RefDataController>().getRefDataFromFile();

        // Replace GUI fonts to fit each platform
        CommonAPI.ReplaceAllFonts(nguiCam);
    }

    public void showLoadingScreen()
    {
        commonScreenObject.createPrefab(nguiCam, "Panel_LoadingScreen", "Prefabs/Loading/Panel_LoadingScreen");
    }

    public void closeLoadingScreen()
    {
        // The panel is removed after a 0.3 second delay rather than at once.
        commonScreenObject.destroyPrefabDelay(GameObject.Find("Panel_LoadingScreen"), 0.3f);
    }

    // V3
    public void showStartScreen()
    {
        GameObject.Find("AudioController").GetComponent<AudioController>().changeBGMBySet("startScreen", "hpwth_mainmenu_03_loop");
        commonScreenObject.createPrefab(nguiCam, "Panel_StartScreen", "Prefabs/Loading/Panel_StartScreen");
        // This needs Panel_HellFieldProtoV3 to already exist, because the start screen also sets
        // up the field controller's key bindings.
        GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().initKeyBindings();

        // Start intro scene chroma
        chromaController.loopChromaAnim("ShowdownFire");
    }

    public void closeStartScreen()
    {
        commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_StartScreen"));
    }

    public void enableCamZoom()
    {
        camController.enableZooming();
    }

    public void disableCamZoom()
    {
        camController.disableZooming();
    }

    public void enableCamPan()
    {
        camController.enablePanning();
    }

    public void disableCamPan()
    {
        camController.disablePanning();
    }

    public void showGeneralPopup(GeneralPopupType aType, string aParam1, System.Collections.Generic.Dictionary<string, int> aParam2 = null)
    {
        // The popup is given a z of -250, the same depth the warning popups below use.
        GameObject generalPopup = commonScreenObject.createPrefab(nguiCam, "Panel_GeneralPopup"
            , "Prefabs/GeneralPopup/Panel_GeneralPopup", new Vector3(0, 0, -250)
            , Vector3.one, Vector3.zero);
    }

    public void closeGeneralPopup()
    {
        destroyPrefabImmediate(GameObject.Find("Panel_GeneralPopup"));
    }

    /// <summary>
    /// Pan and zoom are disabled before the field panel is checked, so they stay off even if no
    /// popup is created.
    /// </summary>
    public void showGeneralWarningPopup(GeneralWarningPopupType aType, string aParam1 = "", System.Collections.Generic.Dictionary<string, int> aParam2 = null)
    {
        disableCamPan();
        disableCamZoom();

        GameObject game = GameObject.Find("Panel_HellFieldProtoV3");
        if (game != null)
        {
            HellGateV3ProtoController hellFieldController = game.GetComponent<HellGateV3ProtoController>();
            GameObject generalWarningPopup = null;
            // Start Screen
            if (hellFieldController.getGameState() == GameState.StartScreen)
            {
                generalWarningPopup = commonScreenObject.createPrefab(GameObject.Find("Panel_StartScreenOverlay"), "Panel_GeneralWarningPopup"
                    , "Prefabs/GeneralPopup/GeneralWarningPopup", new Vector3(0, 0, -250)
                    , Vector3.one, Vector3.zero);
            }
            // Game Scene
            else
            {
                generalWarningPopup = commonScreenObject.createPrefab(nguiCam, "Panel_GeneralWarningPopup"
                    , "Prefabs/GeneralPopup/GeneralWarningPopup", new Vector3(0, 0, -250)
                    , Vector3.one, Vector3.zero);
            }
            generalWarningPopup.GetComponent<GeneralWarningPopupController>().setGeneralWarningPopup(aType, aParam1);
        }
    }

    /// <summary>
    /// Closing searches the same parent that showGeneralWarningPopup picked from the game state. If
    /// the state has changed between show and close, findChild looks under the other parent.
    /// </summary>
    public void closeGeneralWarningPopup()
    {
        enableCamPan();
        enableCamZoom();

        GameObject game = GameObject.Find("Panel_HellFieldProtoV3");
        if (game != null)
        {
            HellGateV3ProtoController hellFieldController = game.GetComponent<HellGateV3ProtoController>();
            GameObject generalWarningPopup = null;
            // Start Screen
            if (hellFieldController.getGameState() == GameState.StartScreen)
            {
                // The popup is not destroyed here; closing is handed to the popup's own
                // controller.
                commonScreenObject.findChild(GameObject.Find("Panel_StartScreenOverlay"), "Panel_GeneralWarningPopup").GetComponent<GeneralWarningPopupController>().closeGeneralWarningPopup();
            }
            // Game Scene
            else
            {
                commonScreenObject.findChild(nguiCam, "Panel_GeneralWarningPopup").GetComponent<GeneralWarningPopupController>().closeGeneralWarningPopup();
            }
        }
    }

    /// <summary>
    /// The parent is passed by object name and found with GameObject.Find. The default z of -600 is
    /// further along negative z than the -250 used for the warning popups.
    /// </summary>
    public void showNamePopup(string aParent, string aType, string aQn, string aDefault, string aButtonText, float aZPos = -600)
    {
        GameObject namePopup = commonScreenObject.createPrefab(GameObject.Find(aParent), "Panel_NamePopup"
            , "Prefabs/V3/Panel_NamePopup", new Vector3(0, 0, aZPos)
            , Vector3.one, Vector3.zero);
        namePopup.GetComponent<NamePopupScript>().setNamePopup(aType, aQn, aDefault, aButtonText);
    }

    public void closeNamePopup(float aDelay)
    {
        commonScreenObject.destroyPrefabDelay(GameObject.Find("Panel_NamePopup"), aDelay);
    }

    public void showStartInputPopup(string aParent, float aZPos = -600)
    {
        GameObject namePopup = commonScreenObject.createPrefab(GameObject.Find(aParent), "Panel_StartInputPopup"
            , "Prefabs/V3/Panel_StartInputPopup", new Vector3(0, 0, aZPos)
            , Vector3.one, Vector3.zero);
        namePopup.GetComponent<StartInputPopupScript>().setStartInputPopup();
    }

    public void closeStartInputPopup(float aDelay)
    {
        commonScreenObject.destroyPrefabDelay(GameObject.Find("Panel_StartInputPopup"), aDelay);
    }

    /// <summary>
    /// The game state is switched to IntroScene before the start screen is destroyed and the intro
    /// panel is created.
    /// </summary>
    public void showIntroScene()
    {
        GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setGameState(GameState.IntroScene, true);
        closeStartScreen();

        commonScreenObject.createPrefab(nguiCam, "Panel_IntroScene", "Prefabs/Panel_IntroScene");
    }

    public void closeIntroScene()
    {
        commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_IntroScene"));
    }

    public void showCredits(bool isVeggilAlive)
    {
        GameObject credits = commonScreenObject.createPrefab(nguiCam, "Panel_Credits"
                 , "Prefabs/Credits/Panel_Credits", Vector3.zero
                 , Vector3.one, Vector3.zero);
        credits.GetComponent<CreditsScript>().setReference(isVeggilAlive);
    }

    public void closeCredits()
    {
        commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_Credits"));
    }

    /// <summary>
    /// Only one transition object is kept. If CameraTargetTransition already exists, its running
    /// transition is overwritten with the new arguments instead of a second one being created.
    /// </summary>
    public void showScreenTransition(string aScreen, string aTextureName, bool aRotate = false, float aDelay = 0f, string aParam = "")
    {
        GameObject screenTransition = GameObject.Find("CameraTargetTransition");
        if (screenTransition == null)
        {
            // Created with no parent and given a position of 10000 on every axis.
            screenTransition = commonScreenObject.createPrefab(null, "CameraTargetTransition", "Prefabs/V3/CameraTargetTransition", new Vector3(10000, 10000, 10000), Vector3.one, Vector3.zero);
            screenTransition.GetComponentInChildren<ScreenTransitionScript>().showTransition(aScreen, aTextureName, aRotate, aDelay, aParam);
        }
        else if (screenTransition != null)
        {
            screenTransition.GetComponentInChildren<ScreenTransitionScript>().overwriteTransition(aScreen, aTextureName, aRotate, aDelay, aParam);
        }
    }

    public void closeScreenTransition(float aDelay)
    {
        commonScreenObject.destroyPrefabDelay(GameObject.Find("CameraTargetTransition"), aDelay);
    }

    /// <summary>
    /// When the field panel exists, the state is set to Tutorial and the game is paused before the
    /// tutorial panel appears. Without it, the panel is still created but nothing is paused.
    /// </summary>
    public void showTutorial(string aTutorialSet)
    {
        GameObject game = GameObject.Find("Panel_HellFieldProtoV3");
        if (game != null)
        {
            HellGateV3ProtoController hellFieldController = game.GetComponent<HellGateV3ProtoController>();

            hellFieldController.setGameState(GameState.Tutorial, true);
            hellFieldController.setPause(true, false, false, true);
        }

        GameObject tutorial = commonScreenObject.createPrefab(nguiCam, "Panel_Tutorial"
            , "Prefabs/V3/Tutorial/Panel_Tutorial", new Vector3(0, 0, -600)
            , Vector3.one, Vector3.zero);
        tutorial.GetComponent<TutorialScript>().setTutorial(aTutorialSet);
    }

    public void closeTutorial(float aDelay)
    {
        GameObject game = GameObject.Find("Panel_HellFieldProtoV3");
        if (game != null)
        {
            HellGateV3ProtoController hellFieldController = game.GetComponent<HellGateV3ProtoController>();
        }

        commonScreenObject.destroyPrefabDelay(GameObject.Find("Panel_Tutorial"), aDelay);
    }

    // V3.101
    public void showDemoEndPopup()
    {
        GameObject panelHud = GameObject.Find("Panel_OverHUD");        
        GameObject demoEndPopup = (commonScreenObject.createPrefab(panelHud, "Panel_DemoEndPopup", "Prefabs/DemoEnd/Panel_DemoEndPopup")); 
        // Anchoring to Panel_OverHUD with all offsets at zero makes the popup's widget match the
        // HUD panel's edges.
        demoEndPopup.GetComponent<UIWidget>().SetAnchor(panelHud, 0, 0, 0, 0);
    }
    public void closeDemoEndPopup()
    {
        destroyPrefabImmediate(GameObject.Find("Panel_DemoEndPopup"));
    }

    // Battle UI
    public void spawnSearchPanel()
    {
        destroyPrefabImmediate(GameObject.Find("Panel_Generator"));
        destroyPrefabImmediate(GameObject.Find("Panel_Event"));
        GameObject searchPanel = createPrefab(nguiCam, "Panel_Search", "Prefabs/Panel_Search");
    }

    public void spawnGeneratorPanel()
    {
        destroyPrefabImmediate(GameObject.Find("Panel_Search"));
        destroyPrefabImmediate(GameObject.Find("Panel_Event"));
        GameObject generatorPanel = createPrefab(nguiCam, "Panel_Generator", "Prefabs/Panel_Generator");
    }

    public void spawnEventPanel()
    {
        destroyPrefabImmediate(GameObject.Find("Panel_Search"));
        destroyPrefabImmediate(GameObject.Find("Panel_Generator"));
        GameObject eventPanel = createPrefab(nguiCam, "Panel_Event", "Prefabs/Panel_Event");
    }

    public void showLoadingLanguage()
    {
    }

    public void closeLoadingLanguage()
    {
        commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_LoadingLanguage"));
    }

    /// <summary>
    /// Returns the scene object named aName if one exists, leaving its parent and transform
    /// unchanged. Only a newly made object is renamed, parented and reset. For example, a first
    /// createPrefab(nguiCam, "Panel_Search", "Prefabs/Panel_Search") instantiates the prefab, and a
    /// second call returns that same instance.
    /// </summary>
    public GameObject createPrefab(GameObject aParent, string aName, string aPath)
    {
        GameObject newGameObject = GameObject.Find(aName);
        if (newGameObject == null)
        {
            if (aPath != null)
            {
                try
                {
                    // If Resources.Load finds nothing, Instantiate throws on the null argument and
                    // the catch below substitutes an empty GameObject, so a bad path yields an
                    // empty object with the right name.
                    newGameObject = Instantiate(Resources.Load(aPath)) as GameObject;
                }
                catch(System.Exception e)
                {
                    newGameObject = new GameObject();
                }
            }
            else
            {
                // With a null path an empty object is made, which still gets the name, parent and
                // reset transform.
                newGameObject = new GameObject();
            }
            newGameObject.name = aName;

            if (aParent != null)
            {
                newGameObject.transform.parent = aParent.transform;
            }
            // The local transform is reset after parenting so the new object sits at the parent's
            // origin with unit scale and no rotation, whatever the prefab stored.
            newGameObject.transform.localPosition = Vector3.zero;
            newGameObject.transform.localScale = Vector3.one;
            newGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        return newGameObject;
    }

    /// <summary>
    /// The null check lets callers pass a GameObject.Find result directly, so closing a panel that
    /// is not present does nothing.
    /// </summary>
    public void destroyPrefabImmediate(GameObject aObj)
    {
        if (aObj != null)
            DestroyImmediate(aObj);
    }

    public void updateOutlineCamera()
    {
        // Looks for a child named Camera under the scene camera controller's object and refreshes
        // its GlowPrePass from that camera.
        commonScreenObject.findChild(camController.gameObject, "Camera").GetComponent<GlowPrePass>().updateCamera();
    }
}
