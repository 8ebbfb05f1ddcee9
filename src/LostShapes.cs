/*
 * Holds the scene-wide references to camera, sound, ad and panel objects, and routes between the
 * shape list, the first-run tutorial and the game panel. InitInstance stores this object in the
 * static field that GetInstance returns, so it must run before anything calls GetInstance.
 * ShowGamePanel either opens the game panel for a shape or, on a first run, parks the shape in
 * shapeToDisplay and shows the tutorial instead. CloseFirstTutorial and LevelRetry both re-enter
 * ShowGamePanel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/**
 * Class responsible for managing the game focus and logic.
 */
public class LostShapes : MonoBehaviour
{
    /// <summary>
    /// WorldManager casts these values to int and back as stage indices, so their order fixes
    /// Triangle 0, Hex 1, Square 2, Diamond 3.
    /// </summary>
    public enum LostShapeStage { Triangle, Hex, Square, Diamond }

    //Singleton
    private static LostShapes instance;

    public static int BLOCK_ADD_LIMIT = 4;
    public static float SLIDE_DIST_LONG = 15.0f;
    public static float SLIDE_DIST = 10.0f;
    public static float SHAPES_SCALE = 1.0f;
    public static float COUNTING_SPEED = 100.0f;


    public Camera gameCamera;
    public tk2dCamera tk2dGameCamera;

    public WorldManager worldManager;
    public GameObject gameRoot;

    public AdController adController;

    public Sounds sounds;

    public InlayMenuPanel inlayMenuPanel;
    public InlayTutorialPanel inlayTutorialPanel;
    public InlayShapeList inlayShapeList;
    public InlayScoreChart inlayScoreChart;
    public InlayStagePanel inlayStagePanel;
    public InlayGamePanel inlayGamePanel;

    public InlayLevelComplete inlayLevelComplete;
    public InlayLevelFailed inlayLevelFailed;
    public InlayLevelPause inlayLevelPause;

    public GameObject tutorialFistPanel;

    public GameObject loadingFade;

    /// <summary>
    /// Shape held back while the first tutorial is open; CloseFirstTutorial passes it on.
    /// </summary>
    private ShapeDescriptor shapeToDisplay;

    public IDictionary<string, ShapeBlock> blocksDictionary = new Dictionary<string, ShapeBlock>();

    //=================

    public static LostShapes GetInstance() { return instance; }

    void Update()
    {
    }
   

    public void ExitApp()
    {
        Application.Quit();
        Debug.Log("Bye bye.");
    }

    //=======LOGIC====

    public void InitInstance()
    {
        instance = this;
    }

    public void ShowGamePanel(ShapeDescriptor shapeDesc)
    {
        inlayShapeList.HidePanel();

        inlayLevelFailed.gameObject.SetActive(false);
        inlayLevelPause.gameObject.SetActive(false);
        inlayLevelComplete.HidePanel();

        // The result panels are hidden before this check, so they stay closed while the tutorial
        // is shown.
        if (LostShapesData.displayFirstTutorial())
        {
            shapeToDisplay = shapeDesc;
            tutorialFistPanel.SetActive(true);
            return;
        }

        inlayGamePanel.SetCurrentShape(shapeDesc);
        inlayGamePanel.ShowPanel();

        PlayGameMusic();
    }

    public void ShowTutorialPanel()
    {
        inlayTutorialPanel.GetComponent<InlayTutorialPanel>().ShowPanel();
        LostShapesData.tutorialDisplayed();
    }

    public void PlayMenuMusic()
    {
        Sounds.Get().PlayMusic(0, 1);
    }
    public void PlayGameMusic()
    {
        Sounds.Get().PlayMusic(2, 4);
    }

    public void CloseFirstTutorial()
    {
        tutorialFistPanel.SetActive(false);
        // ShowGamePanel checks the tutorial flag again, so the game panel opens only once
        // LostShapesData.displayFirstTutorial returns false.
        ShowGamePanel(shapeToDisplay);
    }

    public void LevelRetry(Przycisk button)
    {
        // The button is not read; the current shape is restarted, which also hides the failed,
        // pause and complete panels.
        ShowGamePanel(inlayGamePanel.GetCurrentShapeDesc());
    }

}
