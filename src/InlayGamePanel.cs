/*
 * Runs one level of the inlay game. It loads a shape figure and its back mesh, lets BlocksPanel
 * generate and list blocks, passes per-frame input to an InlayGameInput, and decides where a
 * dropped block fits. Placing a block adds its points, and trashing subtracts a penalty. The shown
 * score counts toward currentPoints over several frames. When the figure is filled, the level ends
 * two seconds later: complete if the points are positive, failed otherwise. Pause, fail and
 * complete all set active false and paused true. Call InitGamePanel once, then SetCurrentShape
 * before ShowPanel, because ShowPanel reads shapeDesc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InlayGamePanel : MonoBehaviour
{
	public static int speedMode = 0;
	
	public bool active = false;
	public bool paused = false;
	public Camera gameCamera;
	
	public SlidePanel topPanel;
	public SlidePanel bottomPanel;
	public BlocksPanel blockPanel;
	public tk2dTextMesh pointsMesh;
	public tk2dTextMesh previousMesh;
	public tk2dSprite goldBack;
	public tk2dSprite goldFront;
	public tk2dSprite[] gemsBack;
	public tk2dSprite[] gemsFront;
	public GemPulsator[] gems;
	public Przycisk rotatePrzycisk;
	public Przycisk trashPrzycisk;
	public Przycisk pausePrzycisk;
	public GameObject selectionRing;
	public GameObject selectionRay;
	public GameObject selectionRaySprite;
	public ParticleSystem winParticles;
	public ParticleSystem placeParticles;
	public tk2dTextMesh pointsLabel;
	public tk2dTextMesh pointsLabelShadow;
	
	private Vector3 shapePanelOffset = new Vector3(0.7F, 2.1F, 0F);
	private ShapeDescriptor shapeDesc = null;
	
	/// <summary>
	/// The block the player holds, or null. It is static and also read and cleared by
	/// InlayGameInput.
	/// </summary>
	public static ShapeBlock selectedBlock = null;
	
	public ShapeFigure currentShape;
	public MeshCreator backCreator;

	private InlayGameInput gameInputListener;
	
	/// <summary>
	/// Index 0 is no nudge. Indices 1 to 6 are nudges that ProcessPlaceBlock tries when a block is
	/// dropped.
	/// </summary>
	private Vector3[] offsetVectors;
	
	public int currentPoints = 0;
	public int pointsDisplayed = 0;
	public int previousPoints = 0;
	
	/// <summary>
	/// Seconds left to show the floating points label.
	/// </summary>
	private float pointsLabelFloat = 0;
	
	/// <summary>
	/// Fractional carry for the score counter, so slow counting still advances over several frames.
	/// </summary>
	private float pointsFloat = 0;
	
	public static float POINTS_LABEL_SPEED = 1.5F;
	
	public static float BLOCK_GENERATION_PAUSE_FAST = 4F;
	public static float BLOCK_GENERATION_PAUSE_SLOW = 5.5F;
	
	/// <summary>
	/// Countdowns in seconds. While either is positive, the level has ended and is waiting to show
	/// its result panel.
	/// </summary>
	private float delayFailed = 0;
	private float delayComplete = 0;
	
	/// <summary>
	/// Button states are refreshed only after the bottom panel has stopped sliding.
	/// </summary>
	private bool updateButtons = false;
	
	void Update()
	{
		if (active)
		{
			if (updateButtons && !bottomPanel.slide)
			{
				UpdateGameButtons();
				updateButtons = false;
			}
			
			UpdateDispScore();
			
			// While an end delay runs, gameplay and input are not updated, so no block can be
			// moved after the figure is filled.
			if (delayFailed > 0)
			{
				delayFailed -= Time.deltaTime;
				if (delayFailed <= 0)
				{
					LevelFailed();
				}
			}
			else if (delayComplete > 0)
			{
				delayComplete -= Time.deltaTime;
				if (delayComplete <= 0)
				{
					ShowLevelComplete();
				}
			}
			else if (shapeDesc != null && !paused)
			{
				// Gameplay runs only with a shape loaded and not paused. Blocks are generated and
				// listed before input is read.
				blockPanel.UpdateBlockGeneration();
				blockPanel.UpdateBlockList();
				blockPanel.UpdatePanelInput();
				gameInputListener.processGameInput();
			}
		}
	}
	
	private void InitOffsetVectors()
	{
		// Builds six directions at angles (2k+1)·π/6, that is 30°, 90°, 150°, 210°, 270° and 330°.
		// Each is scaled to length 0.6, or 0.55 for Hex stages. ProcessPlaceBlock multiplies them
		// by the figure scale.
		int count = 6;
		offsetVectors = new Vector3[count + 1];
		offsetVectors[0] = Vector3.zero;
		
		for (int i = 1; i < offsetVectors.Length; i++)
		{
			offsetVectors[i] = new Vector3(
			                               Mathf.Cos((2 * (i-1) + 1) * (6.2831855F / (2F * count))),
			                               Mathf.Sin((2 * (i-1) + 1) * (6.2831855F / (2F * count))),
			                               0F);
		}
		
		float mu = 0.6F;
		if (WorldManager.GetCurrentStageConstruct() == ShapeFigure.FigureConstruct.Hex)
		{
			mu = 0.55F;
		}
		
		for (int i = 1; i < offsetVectors.Length; i++)
		{
			offsetVectors[i].Normalize();
			offsetVectors[i] = mu * offsetVectors[i];
		}
	}
	
	public void InitGamePanel()
	{
		// Must run before Update or ShowPanel, which use offsetVectors and gameInputListener. The
		// input listener reads the screen aspect now.
		InitOffsetVectors();
		gameInputListener = new InlayGameInput(this);
		blockPanel.InitBlocksPanel();
	}
	
	public void ShowPanel()
	{
		// Calls while already active do nothing. The offset vectors are rebuilt here because mu
		// depends on the current stage's construct.
		if (!active)
		{
			gameObject.SetActive(true);
			topPanel.Slide(LostShapes.SLIDE_DIST * Vector3.down, true);
			bottomPanel.Slide(LostShapes.SLIDE_DIST_LONG * Vector3.up, false);
			updateButtons = true;
			
			active = true;
			InitDispScore();
			InitOffsetVectors();
			
		}
	}
	
	/// <summary>
	/// Destroys any held block and resets the block panel, input traps, selection markers and
	/// score. previousPoints is left for InitDispScore to reload.
	/// </summary>
	private void ClearGamePanel()
	{
		ClearCurrentShape();
		if (selectedBlock != null)
		{
			Destroy(selectedBlock.gameObject);
			selectedBlock = null;
		}
		
		blockPanel.ResetBlockPanel();
		gameInputListener.resetGameInput();
		selectionRing.SetActive(false);
		selectionRay.SetActive(false);
		paused = false;
		currentPoints = 0;
		pointsDisplayed = 0;
		pointsFloat = 0F;
	}
	
	public void SetCurrentShape(ShapeDescriptor shapeDesc)
	{
		// Clears the previous level first, so its figure, held block and pending delays don't
		// carry over.
		ClearGamePanel();
		
		this.shapeDesc = shapeDesc;
        currentShape = new GameObject().AddComponent<ShapeFigure>();
        currentShape.SetShapeDescriptor(shapeDesc);        
        currentShape.name = shapeDesc.shapeName;
        currentShape.transform.parent = transform;
        currentShape.GenerateVisualShape(true);
        
        backCreator.setMaterial(WorldManager.getFrameMaterial(currentShape.figureConstruct));
        backCreator.CreateFigureMesh(shapeDesc, true);
		
		ShapePlacement(currentShape, backCreator.gameObject, shapePanelOffset, 1F);
		
        
        currentShape.gameObject.SetActive(true);
        backCreator.gameObject.SetActive(true);
        
        blockPanel.SetBlockSet(ShapesOrganizer.shapeBlockSet[shapeDesc.shapeName]);
        
        // Each gemsFront entry is paired with gemsBack at the same index.
        for (int i = 0; i < gemsFront.Length; i++)
		{
			WorldManager.SetGemSprite(shapeDesc.figureConstruct, gemsFront[i], gemsBack[i]);
		}
		WorldManager.SetGoldSprite(shapeDesc.figureConstruct, goldFront, goldBack);
        
	}
	
	public ShapeDescriptor GetCurrentShapeDesc()
	{
		return shapeDesc;
	}
	
	private void ClearCurrentShape()
	{
		if (currentShape != null)
		{
			currentShape.gameObject.SetActive(false);
			Destroy(currentShape.gameObject);
			currentShape = null;
			backCreator.gameObject.SetActive(false);
			shapeDesc = null;
		}
		
		// The win effect and the floating label are stopped even when no figure was loaded.
		if (LostShapes.GetInstance().inlayGamePanel.winParticles.isPlaying)
		{
			LostShapes.GetInstance().inlayGamePanel.winParticles.Stop();
		}
		pointsLabel.gameObject.SetActive(false);
		
		// Zeroing both delays stops a pending fail or complete from firing after the level is
		// left.
		delayFailed = 0;
		delayComplete = 0;
	}
	
	public void ShapePlacement(ShapeFigure sFigure, GameObject bFigure, Vector3 panelOffset, float scaleMul)
	{
		// The figure and back mesh get the same scale and position. The back mesh sits one unit
		// further along +z, behind the figure.
		sFigure.transform.localScale = scaleMul * ShapeFigureUtils.GetFigureScale(sFigure.figureConstruct) * Vector3.one;
        sFigure.transform.localPosition = sFigure.GetWorldOffset() + panelOffset;
        
        if (bFigure != null)
        {
			bFigure.transform.localScale = scaleMul * ShapeFigureUtils.GetFigureScale(sFigure.figureConstruct) * Vector3.one;
			bFigure.transform.localPosition = sFigure.GetWorldOffset() + panelOffset + Vector3.forward;
		}
	}
	
	public void SelectBlock(ShapeBlock sBlock)
	{
		
		selectedBlock = sBlock;
		// Reparenting to the panel takes the block out of the block list's hierarchy while it is
		// dragged.
		selectedBlock.transform.parent = transform;
		blockPanel.RemoveFromList(selectedBlock);
		Sounds.Get().PlaySound(8);
		UpdateGameButtons();
	}
	
	public void RotateBlock()
	{
		if (selectedBlock != null)
		{
			selectedBlock.RotateBlock(true);
			Sounds.Get().PlaySound(2);
		}
	}
	
	public void UnselectBlock()
	{
		selectedBlock = null;
		UpdateGameButtons();
	}
	
	public void ProcessPlaceBlock(Vector3 worldPos)
	{
		
		// Tries each offset in turn, starting with no nudge. Every block element's world centre,
		// moved by the nudge, must land in a free figure element with the same shapeType and
		// rotationId that this try has not already claimed. If any element finds no match, the try
		// fails. tempVector, from the last match, is the snap distance. If no nudge fits, the
		// search stops at once. Otherwise the try with the shortest snap wins: if nudges 2 and 5
		// fit with snaps 0.4 and 0.25, nudge 5 is used.
		ShapeFigure currentFigure = currentShape;
		
		bool okCoords = false;
		bool firstOffset = true;
		float minMagnitude = float.MaxValue;
		ShapeElement[] figureElements = currentFigure.GetComponentsInChildren<ShapeElement>();
		ShapeElement[] blockElements = selectedBlock.GetComponentsInChildren<ShapeElement>();
	
		List<ShapeElement> occElements = new List<ShapeElement>();
		List<ShapeElement> tempOccElements = new List<ShapeElement>();
		
		Vector3 outputVector = Vector3.zero;
		Vector3 tempVector = Vector3.zero;
		
		foreach(Vector3 offset in offsetVectors)
		{
			tempOccElements.Clear();
			
			foreach (ShapeElement bElement in blockElements)
			{
				bElement.shapeOccupy = true;
				Vector3 point = bElement.transform.TransformPoint(bElement.center);
				point += ShapeFigureUtils.GetFigureScale(currentFigure.figureConstruct) * offset;
				okCoords = false;
			
				foreach (ShapeElement fElement in figureElements)
				{
					if (!tempOccElements.Contains(fElement))
					{
						if (fElement.CollisionCheck(point) && bElement.shapeType == fElement.shapeType && bElement.rotationId == fElement.rotationId && !fElement.shapeOccupy)
						{
							okCoords = true;
							tempOccElements.Add(fElement);
							tempVector = fElement.transform.position - bElement.transform.position;
						}
					}
				}
				if (!okCoords)
				{
					break;
				}
			}
			
			if (okCoords)
			{
				if (tempVector.magnitude < minMagnitude)
				{
					minMagnitude = tempVector.magnitude;
					occElements.Clear();
					occElements.AddRange(tempOccElements);
					outputVector = tempVector;
				}

				if (firstOffset)
					break;
			}

			firstOffset = false;
		}
		
		// A fit moves the block by the snap, fills the figure, adds points and releases the block.
		// Because of that release, the return and trash checks below are skipped.
		if (occElements.Count > 0)
		{
			selectedBlock.transform.Translate(outputVector, Space.World);
			selectedBlock.PlaceBlock(currentFigure, occElements, true);
			placeParticles.transform.position = selectedBlock.transform.position + 5F * Vector3.back;
            if (placeParticles.isPlaying)
                placeParticles.Stop();
            placeParticles.Play();
			currentFigure.FillElements(selectedBlock, occElements);
			currentPoints += selectedBlock.blockPoints;
			DisplayPointsLabel(selectedBlock.blockPoints.ToString(), new Color(1F, 1F, 1F), selectedBlock.transform.position + 7F * Vector3.back + 1F * Vector3.up);
			UnselectBlock();
			UpdateGems();
			if (currentFigure.IsShapeFilled())
			{
				bool figureCorrect = true;
				if (figureCorrect)
				{
					// A filled figure with positive points saves the best score and completes
					// after 2 s. With zero or negative points, it fails after 2 s.
					if (currentPoints > 0)
					{
						CompleteLevelStoreData();
						delayComplete = 2F;
						if (!winParticles.isPlaying)
						{
							winParticles.Play();
						}
						winParticles.transform.position = currentShape.transform.position - currentShape.GetWorldOffset() + 3F * Vector3.forward;
						Sounds.Get().PlaySound(4);
					}
					else
					{
						delayFailed = 2F;
					}
				}
				else
				{
					Sounds.Get().PlaySound(5);
					currentFigure.gameObject.AddComponent<EffectVanish>();
				}
			}
			Sounds.Get().PlaySound(1);
		}
		
		if (selectedBlock != null)
		{
			RaycastHit hit;
			// An unplaced block goes back to the panel if the pointer or the block is over the
			// panel collider. Trashing is tried only if the block is still held after that.
			if (blockPanel.panelCollider.Raycast(new Ray(worldPos + Vector3.back, Vector3.forward), out hit, 100F))
			{
				blockPanel.ReturnShapeBlock(selectedBlock);
				UnselectBlock();
			}
			if (selectedBlock != null && blockPanel.panelCollider.Raycast(new Ray(selectedBlock.transform.position + Vector3.back, Vector3.forward), out hit, 100F))
			{
				blockPanel.ReturnShapeBlock(selectedBlock);
				UnselectBlock();
			}
		}
		
		if (selectedBlock != null && !trashPrzycisk.buttonDisabled)
		{
			RaycastHit hit;
			if (trashPrzycisk.buttonCollider.Raycast(new Ray(selectedBlock.transform.position + Vector3.back, Vector3.forward), out hit, 100F) ||
			    trashPrzycisk.buttonCollider.Raycast(new Ray(worldPos + Vector3.back, Vector3.forward), out hit, 100F))
			{
				TrashBlock();
			}
		}
		
	}
	
	private void InitDispScore()
	{
		for (int i = 0; i < gems.Length; i++)
		{
			gems[i].HideGem();
		}
		
		// Only scores above zero are shown as a best score.
		previousPoints = LostShapesData.GetPoints(shapeDesc.shapeName);
		
		previousMesh.text = (previousPoints > 0) ? "Best: " + previousPoints : string.Empty;
		
		pointsMesh.text = currentPoints.ToString();
	}
	
	public void ShowLevelComplete()
	{
		if (active)
		{
			// Shrinks the figure to 0.55 and moves it so it shows above the result panel.
			ShapePlacement(currentShape, backCreator.gameObject, new Vector3(0F, 1F, 0F), 0.55F);
			winParticles.transform.position = currentShape.transform.position - currentShape.GetWorldOffset() + 3F * Vector3.forward;
			
			LostShapes.GetInstance().inlayLevelComplete.SetData(shapeDesc, currentPoints);
			LostShapes.GetInstance().inlayLevelComplete.ShowPanel();
			topPanel.Slide(LostShapes.SLIDE_DIST * Vector3.up);
			bottomPanel.Slide(LostShapes.SLIDE_DIST_LONG * Vector3.down);
			
			active = false;
			paused = true;
		}
	}
	
	public void CompleteLevelStoreData()
	{	
		// Saves only when the new score beats the stored one.
		if (currentPoints > LostShapesData.GetPoints(shapeDesc.shapeName))
		{
			LostShapesData.SetPoints(shapeDesc.shapeName, currentPoints);
		}
	}
	
	public void LevelFailed()
	{
		if (active)
		{
			ShapePlacement(currentShape, backCreator.gameObject, new Vector3(0F, 2.4F, 0F), 0.55F);
			
			LostShapes.GetInstance().inlayLevelFailed.ShowPanel(shapeDesc, currentPoints);
			topPanel.Slide(LostShapes.SLIDE_DIST * Vector3.up);
			bottomPanel.Slide(LostShapes.SLIDE_DIST_LONG * Vector3.down);
			
			active = false;
			paused = true;
		}
	}
	
	public void ButtonPause()
	{
		if (active)
		{
			LostShapes.GetInstance().inlayLevelPause.gameObject.SetActive(true);
			topPanel.Slide(LostShapes.SLIDE_DIST * Vector3.up);
			bottomPanel.Slide(LostShapes.SLIDE_DIST_LONG * Vector3.down);
			active = false;
			paused = true;
		}
	}
	
	public void TrashBlock()
	{
		if (selectedBlock != null)
		{
			currentPoints -= selectedBlock.GetTrashPenalty();
			// The score cannot go below -9999. At -9990 with a penalty of 20, the result -10010 is
			// raised to -9999.
			if (currentPoints < -9999)
			{
				currentPoints = -9999;
			}
			selectedBlock.HideShapeElements();
			
			// The block is moved onto the trash button and left to EffectRotateVanish, without
			// being destroyed here.
			selectedBlock.transform.position = trashPrzycisk.transform.position + Vector3.back;
			Vector3 locPos = selectedBlock.blockSprite.transform.localPosition;
			locPos.z = 0F;
			selectedBlock.blockSprite.transform.localPosition = locPos;
			
			selectedBlock.gameObject.AddComponent<EffectRotateVanish>();
			DisplayPointsLabel("-" + selectedBlock.GetTrashPenalty().ToString(), new Color(1F, 0F, 0F), selectedBlock.transform.position + 7F * Vector3.back + 1F * Vector3.up);
			UnselectBlock();
			UpdateGems();
			Sounds.Get().PlaySound(3);
		}
	}
	
	private void UpdateGameButtons()
	{
		// Rotate and trash are disabled while no block is held.
		rotatePrzycisk.BlockButton(selectedBlock == null);
		trashPrzycisk.BlockButton(selectedBlock == null);
	}
	
	private void UpdateDispScore()
	{
		if (pointsDisplayed > currentPoints)
		{
			// Each frame adds COUNTING_SPEED·deltaTime to pointsFloat. The whole part moves the
			// shown score and the fraction carries over. At 0.5 per frame, the score changes by 0,
			// then 1, then 0, then 1. An overshoot is snapped to currentPoints.
			pointsFloat += LostShapes.COUNTING_SPEED * Time.deltaTime;
			pointsDisplayed -= (int)pointsFloat;
			pointsFloat -= (int)pointsFloat;
			
			if (pointsDisplayed <= currentPoints)
			{
				pointsFloat = 0F;
				pointsDisplayed = currentPoints;
			}
			
			pointsMesh.text = pointsDisplayed.ToString();
		}
		else if (pointsDisplayed < currentPoints)
		{
			pointsFloat += LostShapes.COUNTING_SPEED * Time.deltaTime;
			pointsDisplayed += (int)pointsFloat;
			pointsFloat -= (int)pointsFloat;
			
			if (pointsDisplayed >= currentPoints)
			{
				pointsFloat = 0F;
				pointsDisplayed = currentPoints;
			}
			
			pointsMesh.text = pointsDisplayed.ToString();
		}
		// The label drifts up for about one second, then hides once its timer drops below zero.
		if (pointsLabelFloat > 0)
		{
			pointsLabelFloat -= Time.deltaTime;
			if (pointsLabelFloat < 0)
			{
				pointsLabel.gameObject.SetActive(false);
			}
			pointsLabel.transform.Translate(Time.deltaTime * POINTS_LABEL_SPEED * Vector3.up);
		}
	}
	
	private void UpdateGems()
	{
		// The first `diamonds` gems pulse and the rest are hidden, so gems can also disappear
		// after trashing.
		int diamonds = LostShapesData.GetDiamondsForPoints(shapeDesc.shapeName, currentPoints);
		
		for (int i = 0; i < gems.Length; i++)
		{
			if (i < diamonds)
			{
				gems[i].PulseIfHidden();
			}
			else
			{
				gems[i].HideGem();
			}
		}
	}
	
	private void DisplayPointsLabel(string label, Color color, Vector3 pos)
	{
		pointsLabel.text = label;
		pointsLabelShadow.text = label;
		pointsLabel.color = color;
		pointsLabel.transform.position = pos;
		pointsLabel.gameObject.SetActive(true);
		pointsLabelFloat = 1F;
	}
	
	public void NextLevel(Przycisk button)
	{
		// After the last shape, the player goes back to the level list.
		if (ShapesOrganizer.currentOrganizer.IsLastShape(shapeDesc.shapeName))
		{
			ReturnToLevels(null);
		}
		else
		{
			LostShapes.GetInstance().ShowGamePanel(ShapesOrganizer.currentOrganizer.GetNextShape(shapeDesc));
		}
	}
	
	public void ReturnToLevels(Przycisk button)
	{
		// Works only while the panel is inactive, that is after pause, fail or complete.
		if (!active)
		{
			ClearGamePanel();
			LostShapes.GetInstance().inlayLevelPause.gameObject.SetActive(false);
			LostShapes.GetInstance().inlayLevelFailed.gameObject.SetActive(false);
			LostShapes.GetInstance().inlayLevelComplete.HidePanel();
			LostShapes.GetInstance().inlayShapeList.ShowPanel();
			
		}
	}
	
	public void LevelResume(Przycisk button)
	{
		LostShapes.GetInstance().inlayLevelPause.gameObject.SetActive(false);
		paused = false;
		// ShowPanel reactivates the panel and calls InitDispScore, which hides every gem.
		// UpdateGems then shows the gems already earned.
		ShowPanel();
		UpdateGems();
	}


}
