/*
 * Runtime component for a draggable block built from ShapeElement children. Initialize finds the
 * block's sprite and elements and adds a sphere collider sized from the sprite bounds. UpdateScale
 * must run after that, because it uses the collider. Rotation steps the block and every child
 * element's rotation id together. PlaceBlock parents the block to a ShapeFigure, turns off its
 * collider and records the elements it covers, which ShapeFigure.RemoveBlock later reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShapeBlock : MonoBehaviour {
	
	public const int DESELECTED_DEPTH = 5;
	public const int SELECTED_DEPTH = 10;
	public int blockPoints = 1;
	public tk2dBaseSprite blockSprite;

	public float collRadius;
	public int rotationSteps;
	public int currentRotation;
	public bool blockPlaced;
	public float speedUp;

	public ShapeElement[] occupiedElements;
	public ShapeElement[] sElements;

	private SphereCollider sphereCol;

	/// <summary>
	/// If several direct-child sprites exist, the last one found wins. Must run before UpdateScale,
	/// which uses sphereCol.
	/// </summary>
	public void Initialize() {
		foreach(tk2dBaseSprite spr in GetComponentsInChildren<tk2dBaseSprite>(true)) {
			if (spr.transform.parent == transform) {
				blockSprite = spr;
			}
		}

		sElements = gameObject.GetComponentsInChildren<ShapeElement>(true);

		// The radius reaches one unit past the larger of the sprite's right and top bounds, so it
		// covers the sprite at any rotation about its pivot.
		collRadius = Mathf.Max(blockSprite.GetBounds().max.x, blockSprite.GetBounds().max.y) + 1;
		sphereCol = gameObject.AddComponent<SphereCollider>();
		sphereCol.radius = collRadius;		
	}

	public void UpdateScale() {
		transform.localScale = ShapeFigureUtils.GetFigureScale(WorldManager.GetCurrentStageConstruct()) * Vector3.one;
		// A SphereCollider radius is scaled by the transform, so dividing by the figure scale
		// keeps the world radius at collRadius. For example, scale 0.5 gives a local radius of 2 ×
		// collRadius.
		sphereCol.radius = collRadius * 1f / ShapeFigureUtils.GetFigureScale(WorldManager.GetCurrentStageConstruct());
	}

	public void RotateBlock(bool playSound) {

		ShapeElement[] sElements = GetComponentsInChildren<ShapeElement>(true);
		foreach (var item in sElements) {
			item.RotateId();
		}

		// currentRotation wraps to 0 after rotationSteps turns. With 6 steps, step 1 gives 1*360/6
		// = 60 degrees. The angle uses integer arithmetic, so a step count that does not divide
		// 360 is truncated.
		currentRotation = (currentRotation + 1) % rotationSteps;
		transform.rotation = Quaternion.AngleAxis(currentRotation * 360 / rotationSteps, Vector3.back);
	}

	public void RotateRandomly() {
		// Applies 0 to rotationSteps-1 single steps, so each element id is advanced the same
		// number of times as the block.
		int n = Random.Range(0, rotationSteps);
		for (int i=0;i<n;++i) {
			RotateBlock(false);
		}
	}


	public void SelectBlock() {
		// Moves one unit toward the camera along -z; DeselectBlock moves it back by the same
		// amount.
		transform.Translate(Vector3.back);
	}

	public void DeselectBlock() {
		transform.Translate(-Vector3.back);
	}

	public int GetTrashPenalty() {
		return blockPoints;
	}

	public void PlaceBlock(ShapeFigure shapeFigure, List<ShapeElement> shapeElements, bool playSound) {

		blockPlaced = true;

		transform.parent = shapeFigure.transform;
		Vector3 lp = transform.localPosition;
		// A small negative z keeps the placed block just in front of the figure's elements, which
		// sit at z -0.1 locally.
		lp.z = -0.01f;
		transform.localPosition = lp;

		sphereCol.enabled = false;		
		occupiedElements = shapeElements.ToArray();
		
	}

	public void HideShapeElements() {
		foreach(ShapeElement el in sElements) {
			el.gameObject.SetActive(false);
		}
	}




}
