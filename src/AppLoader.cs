/*
 * Runs app startup in four steps, one every tenth frame, and lights a spinning gem for each
 * finished step. Step 0 creates the world and keeps its LostShapes, which every later step uses.
 * Step 1 creates the stage, complete, failed and pause panels. Step 2 fills the block dictionary.
 * Step 3 sets up the organizers, sounds, sets, the world manager and all panels, then shows the
 * menu. When all steps are done, the loader switches its own object off.
 */
using UnityEngine;

public class AppLoader : MonoBehaviour {
   
	public static int MAX_STAGES = 4;
	public static int MAX_TICK_MISS =10;
	private const float ROTATE_SPEED = 50.0f;
	
	public const int STAGE_INIT = 0;
	public const int STAGE_GAME = 2;
	public const int STAGE_MENU = 1;
	public const int STAGE_ADD = 3;
	

	private int currentStage;
	
	private float rotationAngle;
	
	private GameObject inlayWorldObj;

	private LostShapes lostShapes;

	public static AppLoader instance;

	public tk2dSprite[] gemFront;

	private bool loading = true;
	private int tickMiss = MAX_TICK_MISS;
	

	void Start () {
		instance = this;

		Application.targetFrameRate = 60;

		for (int i = 0; i < gemFront.Length; i++) {
			gemFront[i].gameObject.SetActive(false);
		}
		tickMiss = MAX_TICK_MISS;
	}
	
	void Update () {
		
		// While MissTick reports a skipped frame, nothing loads, but the gems keep rotating.
		if (!MissTick () ){
			if (loading) {
				if (currentStage == STAGE_INIT){
					// This step must run first, because the later steps read lostShapes, its
					// gameRoot and its camera.
					inlayWorldObj = (GameObject) Instantiate(Resources.Load("InlayWorlds")) ;
					inlayWorldObj.transform.localPosition = new Vector3(0,0,0);
					inlayWorldObj.SetActive(true);
					lostShapes = inlayWorldObj.transform.GetChild(0).GetComponent<LostShapes> ();
					lostShapes.InitInstance();
					AssignAnchorCamera( inlayWorldObj );
				} else if( currentStage == STAGE_MENU ){
					InitStagePanel();
					InitLevelComplete();
					InitLeveleFailed() ;
					InitLevelPause();
				} else if (currentStage == STAGE_GAME){
					InitBlocks();
				} else if (currentStage == STAGE_ADD){
					ShapesOrganizer.InitOrganizers();
					InitSounds();
					LostShapesOrganizer.InitializeSets();
					InitWorldManager();
					InitPanels();
				} 
				StageLoaded();
			} else {
				// Runs ten frames after the last step, because StageLoaded reset the tick count.
				gameObject.SetActive(false);
			}
		}
		UpdateRotation();
	}

	/// <summary>
	/// Counts down once per call and returns false when the count reaches zero. Starting from 10,
	/// calls one to nine return true and the tenth returns false, so a step runs on every tenth
	/// frame.
	/// </summary>
	public bool MissTick(){
		tickMiss--;
		if (tickMiss > 0)
						return true;
		tickMiss = 0;

		return false;
	}

	public void StageLoaded(){
		// Lights the gem for the step just finished; a step with no matching gem lights nothing.
		if (currentStage < gemFront.Length) {
			gemFront[currentStage].gameObject.SetActive(true);
		}
		SetMissTick ();
		currentStage++;
		if (currentStage >= MAX_STAGES) {
			loading = false;
		}

	}

	public bool IsLoading(){
		return loading;
	}

	public void SetMissTick () {
		tickMiss = MAX_TICK_MISS;
	}

	/// <summary>
	/// Turns at 50 degrees per second, one full turn every 7.2 seconds, and keeps the angle between
	/// 0 and 360.
	/// </summary>
	public void UpdateRotation(){
		rotationAngle += Time.deltaTime * ROTATE_SPEED;
		if (rotationAngle > 360)
		   rotationAngle -= 360;
		if (rotationAngle < - 0 )
		    rotationAngle += 360;
		
		for (int i = 0; i < gemFront.Length; i++)
		{
			float angle = rotationAngle;
			// Resetting the parent to identity first makes the angle absolute, instead of adding
			// to last frame's rotation.
			gemFront[i].transform.parent.localRotation = Quaternion.identity;
			gemFront[i].transform.parent.Rotate(Vector3.back , angle , Space.World);
		}
	}
	
	//INITERS

	public void InitStagePanel(){
		
		// Each panel is placed under gameRoot at local z of -7, and its camera anchors are bound
		// to the game camera.
		GameObject objStagePanel = (GameObject)Instantiate (Resources.Load ("Panels/InlayStagePanel"));
		objStagePanel.transform.parent = lostShapes.gameRoot.transform;
		objStagePanel.transform.localPosition = 7 * Vector3.back;

		lostShapes.inlayStagePanel = objStagePanel.GetComponent<InlayStagePanel> ();
		AssignAnchorCamera (objStagePanel);
	}
	
	public void InitLevelComplete(){
		GameObject objLevelComplete = (GameObject)Instantiate(Resources.Load("Panels/InlayLevelComplete"));
		objLevelComplete.transform.parent = lostShapes.gameRoot.transform;
		objLevelComplete.transform.localPosition = 7 * Vector3.back;
		
		lostShapes.inlayLevelComplete = objLevelComplete.GetComponent<InlayLevelComplete>();
		AssignAnchorCamera(objLevelComplete);
	}
	
	public void InitLeveleFailed(){
		GameObject objLevelFailed = (GameObject)Instantiate(Resources.Load("Panels/InlayLevelFailed"));
		objLevelFailed.transform.parent = lostShapes.gameRoot.transform;
		objLevelFailed.transform.localPosition = 7 * Vector3.back;
		
		lostShapes.inlayLevelFailed= objLevelFailed.GetComponent<InlayLevelFailed>();
		AssignAnchorCamera(objLevelFailed);
	}
	
	public void InitLevelPause(){
		GameObject objLevelPause  = (GameObject)Instantiate(Resources.Load("Panels/InlayLevelPause"));
		objLevelPause.transform.parent = lostShapes.gameRoot.transform;
		objLevelPause.transform.localPosition = 7 * Vector3.back;
		
		lostShapes.inlayLevelPause= objLevelPause.GetComponent<InlayLevelPause>();
		AssignAnchorCamera(objLevelPause);
	}
	
	public void InitSounds(){
		lostShapes.sounds.InitInstance();
		Sounds.Get().LoadAudio();
	}

	public void InitBlocks(){
		GameObject objBlocks = (GameObject) Instantiate(Resources.Load("InlayBlocks"));
		// Passing true also collects blocks on inactive objects. Blocks with the same name
		// overwrite each other, so the last one found stays.
		ShapeBlock [] blocks = objBlocks.GetComponentsInChildren<ShapeBlock>(true);
		foreach (ShapeBlock block in blocks) {
			lostShapes.blocksDictionary[block.name] = block ;
		}
	}

	
	public void InitWorldManager(){
		lostShapes.worldManager.InitWorldManager();
	}
	
	/// <summary>
	/// The panels created in step 1 must already exist here. Every panel is set up before the menu
	/// is shown.
	/// </summary>
	public void InitPanels(){
		lostShapes.inlayMenuPanel.InitMenuPanel();
		lostShapes.inlayStagePanel.InitStagePanel();
		lostShapes.inlayGamePanel.InitGamePanel();
		lostShapes.inlayLevelComplete.InitLevelCompletePanel();
		lostShapes.inlayLevelFailed.InitLevelFailedPanel();
		lostShapes.inlayLevelPause.InitLevelPausePanel();
		
		lostShapes.inlayMenuPanel.ShowMenuPanel();
	}


	//UTILS helpers
	
	public void AssignAnchorCamera( GameObject go ){
		// Includes inactive children, so anchors under hidden parts also follow the game camera.
		foreach( tk2dCameraAnchor anchor in go.GetComponentsInChildren<tk2dCameraAnchor>(true) ){
			anchor.AnchorCamera = lostShapes.gameCamera;
		}
	}
}
