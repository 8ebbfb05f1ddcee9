/*
 * Turns mouse or first-touch input into world positions each frame and uses them to pick up, drag,
 * drop and rotate blocks for the owning InlayGamePanel. The panel's Update calls processGameInput
 * only while a shape is loaded and the game is unpaused. A touch that starts on the rotate, pause
 * or trash button can swallow the frame; otherwise presses and releases are handled and the held
 * block is moved along with its selection ring or ray. The held block is the static
 * InlayGamePanel.selectedBlock, which the panel sets on selection and clears on placement, return
 * or trash.
 */
using UnityEngine;

public class InlayGameInput
{
	/// <summary>
	/// Default touch-mode offset that puts the dragged block up and to the left of the pointer.
	/// </summary>
	private static Vector3 startOffset = new Vector3(-2.3f, 2.3f, 0F);
	
	InlayGamePanel gamePanel;
	private Vector3 worldPos;
	public bool mouseMode;
	private bool rotateTouchTrap;
	private bool trashTouchTrap;
	private bool pauseTouchTrap;
	
	/// <summary>
	/// Added to the pointer position to place the held block. The constructor sets it by aspect
	/// ratio; updateMouseMode sets it to zero in mouse mode and to startOffset in touch mode.
	/// </summary>
	private Vector3 pointerOffset = startOffset;
	
	
	public InlayGameInput(InlayGamePanel gamePanel)
	{
		this.gamePanel = gamePanel;
		
		// A 4:3 screen (1.333) gives a blend of about 0. A 16:10 screen (1.6) gives about 0.82, so
		// the offset is about (-3.04, 3.04). Vector3.Lerp clamps the blend to [0,1], so very wide
		// screens stop at (-3.2, 3.2).
		float screenProp = (float)Screen.width / (float)Screen.height;
		float blend = (screenProp - 1.33f) / 0.33f;
		
		pointerOffset = Vector3.Lerp(startOffset, new Vector3(-3.2F, 3.2F, 0F), blend);
		gamePanel.selectionRaySprite.transform.localScale = Vector3.Lerp(new Vector3(1F, 0.4F, 1F), new Vector3(1F, 0.7F, 1F), blend);
	}
	
	/// <summary>
	/// Releases any touch a button still holds, so a new level doesn't start with input swallowed.
	/// </summary>
	public void resetGameInput()
	{
		rotateTouchTrap = false;
		pauseTouchTrap = false;
		trashTouchTrap = false;
	}
	
	public void processGameInput()
	{
		Vector3 newWorldPos = worldPos;
		
		if (Input.GetMouseButtonDown(0))
		{
			// The pointer source is decided before the position is read, so this press already
			// uses the right source.
			updateMouseMode();
		}
		
		if (mouseMode)
		{
			newWorldPos = LostShapes.GetInstance().gameCamera.ScreenToWorldPoint(Input.mousePosition);
		}
		else
		{
			// If touch mode is on and there are no touches, newWorldPos keeps the last worldPos,
			// so a held block stays where it was.
			if (Input.touchCount > 0)
			{
				newWorldPos = LostShapes.GetInstance().gameCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
			}
		}
		
		if (Input.touchCount > 0)
		{
			// poprawka do buggowania przycisków
			bool wasTrapped = rotateTouchTrap;
			if (Input.GetTouch(0).phase == TouchPhase.Began && gamePanel.rotatePrzycisk.isPosInsideCollider(newWorldPos))
			{
				rotateTouchTrap = true;
			}
			else if (rotateTouchTrap && (Input.GetTouch(0).phase == TouchPhase.Moved && !gamePanel.rotatePrzycisk.isPosInsideCollider(newWorldPos)))
			{
				rotateTouchTrap = false;
			}
			else if (rotateTouchTrap && (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended))
			{
				rotateTouchTrap = false;
			}
			// Returning here skips the worldPos update, so the held block does not follow a
			// trapped touch.
			if (wasTrapped || rotateTouchTrap)
				return;
			
			wasTrapped = pauseTouchTrap;
			if (Input.GetTouch(0).phase == TouchPhase.Began && gamePanel.pausePrzycisk.isPosInsideCollider(newWorldPos))
			{
				pauseTouchTrap = true;
			}
			else if (pauseTouchTrap && (Input.GetTouch(0).phase == TouchPhase.Moved && !gamePanel.pausePrzycisk.isPosInsideCollider(newWorldPos)))
			{
				pauseTouchTrap = false;
			}
			else if (pauseTouchTrap && (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended))
			{
				pauseTouchTrap = false;
			}
			if (wasTrapped || pauseTouchTrap)
				return;
			
			wasTrapped = trashTouchTrap;
			if (Input.GetTouch(0).phase == TouchPhase.Began && gamePanel.trashPrzycisk.isPosInsideCollider(newWorldPos))
			{
				trashTouchTrap = true;
			}
			else if (trashTouchTrap && (Input.GetTouch(0).phase == TouchPhase.Moved && !gamePanel.trashPrzycisk.isPosInsideCollider(newWorldPos)))
			{
				trashTouchTrap = false;
			}
			else if (trashTouchTrap && (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended))
			{
				trashTouchTrap = false;
			}
			if (wasTrapped || trashTouchTrap)
				return;
		}
		else
		{
			// With no touches at all, no trap can stay set.
			rotateTouchTrap = false;
			trashTouchTrap = false;
			pauseTouchTrap = false;
		}
		
		
		/* active lostShapesGame */
		
		worldPos = newWorldPos;
		

		
		// In mouse mode a click drops the held block, so picking and placing each take a click.
		// With nothing held, a ray cast along +z from just in front of the pointer picks the first
		// unplaced ShapeBlock. Once a block is selected, the other hits are ignored.
		if (Input.GetMouseButtonDown(0))
		{
			if (mouseMode && InlayGamePanel.selectedBlock != null)
			{
				gamePanel.ProcessPlaceBlock(worldPos);
			}
			else if (InlayGamePanel.selectedBlock == null)
			{
				RaycastHit[] hits = Physics.RaycastAll((worldPos + Vector3.back), Vector3.forward, 100F);
				foreach(RaycastHit hit in hits)
				{
					ShapeBlock sBlock = hit.collider.GetComponent<ShapeBlock>();
					
					if (InlayGamePanel.selectedBlock == null && sBlock != null && !sBlock.blockPlaced)
					{
						gamePanel.SelectBlock(sBlock);
						InlayGamePanel.selectedBlock.transform.position = worldPos + pointerOffset;
						Vector3 locPos = InlayGamePanel.selectedBlock.transform.localPosition;
						// Holds the block at local depth -3, toward the side the picking rays
						// start from.
						locPos.z = -3F;
						InlayGamePanel.selectedBlock.transform.localPosition = locPos;
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// In touch mode the block is placed on release (drag and drop).
			if (!mouseMode && InlayGamePanel.selectedBlock != null)
			{
				gamePanel.ProcessPlaceBlock(worldPos);
			}
		}
		
		if (InlayGamePanel.selectedBlock != null)
		{
			InlayGamePanel.selectedBlock.transform.position = worldPos + pointerOffset;
			Vector3 locPos = InlayGamePanel.selectedBlock.transform.localPosition;
			locPos.z = -3F;
			InlayGamePanel.selectedBlock.transform.localPosition = locPos;
			
			// While dragging, the ray marker sits at the pointer itself: the block position minus
			// pointerOffset, one unit further along +z.
			if (Input.GetMouseButton(0))
			{
				gamePanel.selectionRing.gameObject.SetActive(false);
				gamePanel.selectionRay.transform.position = InlayGamePanel.selectedBlock.transform.position - pointerOffset + Vector3.forward;
				if (!mouseMode)
				{
					gamePanel.selectionRay.gameObject.SetActive(true);
				}
				
				// A second finger lifted over empty space (the ray hits no collider) rotates the
				// held block. The local worldPos here is that finger's position, not the field.
				if (Input.touchCount > 1)
				{
					if (Input.GetTouch(1).phase == TouchPhase.Ended)
					{
						Vector3 screenPos = new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 0F);
						Vector3 worldPos = LostShapes.GetInstance().gameCamera.ScreenToWorldPoint(screenPos);
						RaycastHit hit;                
						if (!Physics.Raycast(new Ray(worldPos + Vector3.back, Vector3.forward), out hit, 100F))
						{
							gamePanel.RotateBlock();
						}
					}
				}
			}
			else
			{
				// When the button is not held, the ring marks the waiting block; it is shown only
				// for touch.
				gamePanel.selectionRing.transform.position = InlayGamePanel.selectedBlock.transform.position + Vector3.forward;
				if (!mouseMode)
				{
					gamePanel.selectionRing.gameObject.SetActive(true);
				}
				gamePanel.selectionRay.gameObject.SetActive(false);
			}
			
			if (Input.GetKeyDown(KeyCode.Space)) // for testing
			{
				gamePanel.RotateBlock();
			}
			else if (Input.touchCount == 0 && Input.GetMouseButtonUp(1)) // right button on mouse
			{
				gamePanel.RotateBlock();
			}
		}
		else
		{
			gamePanel.selectionRing.gameObject.SetActive(false);
			gamePanel.selectionRay.gameObject.SetActive(false);
		}
	}
	
	private void updateMouseMode()
	{
		// A left press with no active touches means a real mouse. Mouse mode uses no offset, so
		// the block sits under the cursor.
		mouseMode = Input.touchCount <= 0;
		if (mouseMode)
		{
			pointerOffset = new Vector3(0F, 0F, 0F);
		}
		else
		{
			pointerOffset = startOffset;
		}
	}
}
