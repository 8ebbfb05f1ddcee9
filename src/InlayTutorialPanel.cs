/*
 * Shows the tutorial as tabs, one visible at a time, and moves between them with horizontal
 * swipes. InitTutorialPanel colours the gem, gold, base and secondary sprites for a stage through
 * WorldManager. ShowPanel and HidePanel slide the top and bottom bars in and out, and the object
 * switches itself off once both have stopped.
 */
using UnityEngine;

public class InlayTutorialPanel : MonoBehaviour {

	public bool active;

	public SlidePanel pagesPanel;
	public SlidePanel topPanel;
	public SlidePanel bottomPanel;

	public tk2dSprite[] redBase;
	public tk2dSprite[] secondarySprite;
	public tk2dSprite[] goldFront;
	public tk2dSprite gemFront;

	public GameObject[] tabs;
	public GameObject[] tabsButtons;
	public GameObject[] selectionBack;
	
	private int currentTab;

	private bool pressing;
	private Vector3 pressedPosition;

	public void InitTutorialPanel( int stage ){
		WorldManager.SetGemSprite (WorldManager.GetConstructForStage(stage) , gemFront , null );
		for (int i = 0; i < goldFront.Length; i++){
			WorldManager.SetGoldSprite( WorldManager.GetConstructForStage(stage) , goldFront[i] , null);
		}
		for (int i = 0 ; i < redBase.Length ; i++ ){
			WorldManager.SetBaseSprite (stage, redBase[i] );
		}
		for (int i = 0; i < secondarySprite.Length; i++) {
			WorldManager.SetSecondarySprite(stage,secondarySprite[i]);
		}
	}

	public void ShowPanel(){
		if ( !active ){
			gameObject.SetActive(true);
			pagesPanel.gameObject.SetActive(true);
			topPanel.Slide ( LostShapes.SLIDE_DIST * Vector3.down , true);
			bottomPanel.Slide (LostShapes.SLIDE_DIST* Vector3.up , true);
			active = true;
			pressing = false;

			activateCurrentTab();
		}
	}

	public void HidePanel(){
		if( active ){
			LostShapes.GetInstance().inlayMenuPanel.ShowMenuPanel();

			pagesPanel.gameObject.SetActive(false);
			topPanel.Slide(LostShapes.SLIDE_DIST* Vector3.up , false);
			bottomPanel.Slide(LostShapes.SLIDE_DIST* Vector3.down, false);
			active = false;
		}
	}
	
	void Update(){
		if ( !active && !topPanel.slide  && !bottomPanel.slide ){
			gameObject.SetActive(false);
		}

		if( Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A swipe starts only when the press hits no collider, so presses on buttons do not
			// count.
			RaycastHit [] hits = Physics.RaycastAll(ray , 1000);
			if( hits.Length == 0 ){
				pressing = true;
				pressedPosition = Input.mousePosition;
			}
		} else if( Input.GetMouseButtonUp(0) && pressing ) {
			// The movement is measured as a fraction of the screen.
			Vector3 delta = Camera.main.ScreenToViewportPoint(Input.mousePosition - pressedPosition);
			// A swipe must be mostly horizontal and cover more than a tenth of the screen width. A
			// swipe to the right goes back one tab; a swipe to the left goes forward.
			if( Mathf.Abs( delta.x) > Mathf.Abs(delta.y) && Mathf.Abs(delta.x) > 0.1f ){
				if( delta.x > 0 ){ 
					showPreviousTab();
				} else {
					showNextTab();
				}
			}
			pressing = false;
		}
	}

	public void showNextTab(){
		currentTab ++;
		// Tab changes stop at the first and last tab instead of wrapping around.
		if( currentTab >= tabs.Length ){
			currentTab =    tabs.Length - 1 ;
		}
		activateCurrentTab();
	}

	public void showPreviousTab(){
		currentTab --;
		if( currentTab < 0 ){
			currentTab = 0;
		}   
		activateCurrentTab();
	}

	/// <summary>
	/// ShowTab1 to ShowTab4 select tabs 0 to 3 directly.
	/// </summary>
	public void ShowTab1(){
		currentTab = 0;
		activateCurrentTab ();
	}

	public void ShowTab2(){
		currentTab = 1;
		activateCurrentTab ();
	}

	public void ShowTab3(){
		currentTab = 2;
		activateCurrentTab ();
	}

	public void ShowTab4(){
		currentTab = 3;
		activateCurrentTab ();
	}

	private void activateCurrentTab(){
		for (int i = 0 ; i < tabs.Length ; i++ ){
			// selectionBack must have at least as many entries as tabs.
			tabs[i].SetActive(i == currentTab);
			selectionBack[i].SetActive(i == currentTab);
		}
	}
}
