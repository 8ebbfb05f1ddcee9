/*
 * Lists the stages and loads the one the player picks. A pick shows the loading fade and blocks
 * every button. Update then counts frames: on the fifth it builds the scenery and shape list, and
 * on the tenth it hides the fade and switches to the shape list. Back returns to the menu.
 */
using UnityEngine;

public class InlayStagePanel : MonoBehaviour {
	
	public bool active;
	public Przycisk backButton;
	public SlidePanel topPanel;

	private InlayStageButton[] stageButtons;

	private int loadingStage;
	private LostShapes.LostShapeStage stageToLoad;
	
	public void InitStagePanel(){
		// AppLoader calls this during loading; each call adds the handlers again.
		backButton.ButtonPressedEvent += BackPressed;
		stageButtons = GetComponentsInChildren<InlayStageButton> (true);
		foreach (InlayStageButton button in stageButtons) {
			button.InitStageButton();
			button.przycisk.ButtonPressedEvent += StageSelected;
		}
	}
	
	void Update () {
		if (active) {
			// Zero means idle; StageSelected sets it to 1 and ShowPanel resets it to 0. Counting
			// stops once HidePanel clears active.
			if( loadingStage > 0 ){
				loadingStage ++;
				if( loadingStage == 5 ){
					LostShapes.GetInstance().worldManager.SetStageScenery(stageToLoad);
					LostShapes.GetInstance().inlayShapeList.InitShapeList();
				} else if (loadingStage == 10 ) {
					LostShapes.GetInstance().loadingFade.SetActive(false);
					HidePanel();
					LostShapes.GetInstance().inlayShapeList.ShowPanel();
				}
			}
		} else if (!active && !topPanel.slide ) {
			// Switching off waits until the top panel has finished sliding away.
			gameObject.SetActive (false);		
		}
	}
	
	public void StageSelected( Przycisk przycisk ){
		LostShapes.GetInstance().loadingFade.SetActive(true);
		loadingStage = 1;

		InlayStageButton button = przycisk.GetComponent<InlayStageButton>();
		stageToLoad = button.stage;

		topPanel.BlockButtons (true);
		SetStageButtonBlock (true);
	}
	
	public void SetStageButtonBlock( bool block ){
		foreach (InlayStageButton button in stageButtons) {
			button.przycisk.BlockButton(block);
		}
	}
	
	public void BackPressed(Przycisk przycisk ){
		HidePanel ();
		LostShapes.GetInstance().inlayMenuPanel.ShowMenuPanel();
	}

	public void ShowPanel(){
		if (!active) {
			loadingStage = 0;
			gameObject.SetActive(true);
			topPanel.Slide (LostShapes.SLIDE_DIST * Vector3.up, true);
			active = true;
			
			// Each show re-enables and refreshes the buttons, lifting the block set by an earlier
			// pick.
			foreach(InlayStageButton button in stageButtons){
				button.gameObject.SetActive(true);
				button.UpdateStageButton();
				button.przycisk.BlockButton(false);
			}

		}
	}

	public void HidePanel(){
		if (active) {
			
			foreach(InlayStageButton button in stageButtons){
				button.gameObject.SetActive(false);
			}
			topPanel.Slide(LostShapes.SLIDE_DIST  * Vector3.down, false);
			active = false;
		}
	}
}
