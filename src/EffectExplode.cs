/*
 * Scores and animates the clearing of blocks next to a placed block. ProcessBlockExposion collects
 * the neighbouring blocks and tags them, their occupied elements, the selected block and its
 * elements with this component. Each tagged object then flies along an arc while its sprites fade
 * over one second, then deactivates. The component also serves as the marker that GetShapeBlocks
 * and GetOccupiedNeighbours skip.
 */
using System.Collections.Generic;
using UnityEngine;
public class EffectExplode : MonoBehaviour
{
  private float startTime;
  private Vector3 startVector;
  private tk2dBaseSprite[] baseSprites;
  private static float TIME_DURATION = 1f;

  private void Start()
  {
    this.startTime = Time.time;
    // Mostly upward with a small random sideways tilt, normalized, then scaled to a length of 0.2
    // to 0.4.
    this.startVector = new Vector3(Random.Range(-0.1f, 0.1f), 0.2f, 0.0f);
    this.startVector.Normalize();
    this.startVector = Random.Range(0.2f, 0.4f) * this.startVector;
    this.baseSprites = this.GetComponentsInChildren<tk2dBaseSprite>(true);
  }

  private void Update()
  {
    // y falls by 1 per second, so the path curves down after rising.
    this.startVector.y -= Time.deltaTime * 1f;
    this.transform.Translate(this.startVector, Space.World);
    float progress = (Time.time - this.startTime) / EffectExplode.TIME_DURATION;
    if (progress <= 1f)
    {
      foreach (tk2dBaseSprite baseSprite in this.baseSprites)
        baseSprite.color = new Color(1f, 1f, 1f, 1f - progress);
    }
    else
    {
      progress = 1f;
      this.enabled = false;
      this.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// The score is the sum of blockPoints of the neighbours and the selected block, times the
  /// neighbour count plus one. Neighbours worth 3 and 4 with a selected block worth 5 give
  /// (3+4+5)*3 = 36. With no neighbours, it returns 0 and tags nothing.
  /// </summary>
  public static int ProcessBlockExposion(
    ShapeFigure sFigure,
    ShapeBlock selectedBlock,
    List<ShapeElement> selectedElements)
  {
    int blockExposion = 0;
    List<ShapeElement> neighbours = EffectExplode.GetOccupiedNeighbours(sFigure, selectedElements, selectedBlock);
    List<ShapeBlock> shapeBlocks = EffectExplode.GetShapeBlocks(neighbours);
    if (shapeBlocks.Count > 0)
    {
      foreach (ShapeBlock shapeBlock in shapeBlocks)
      {
        if (shapeBlock.gameObject.GetComponent<EffectExplode>() == null)
          shapeBlock.gameObject.AddComponent<EffectExplode>();
        foreach (ShapeElement occupiedElement in shapeBlock.occupiedElements)
        {
          if (occupiedElement.gameObject.GetComponent<EffectExplode>() == null)
            occupiedElement.gameObject.AddComponent<EffectExplode>();
        }
        blockExposion += shapeBlock.blockPoints;
      }
      selectedBlock.gameObject.AddComponent<EffectExplode>();
      foreach (ShapeElement selectedElement in selectedElements)
      {
        if (selectedElement.gameObject.GetComponent<EffectExplode>() == null)
          selectedElement.gameObject.AddComponent<EffectExplode>();
      }
      blockExposion += selectedBlock.blockPoints;
      blockExposion *= shapeBlocks.Count + 1;
      Sounds.Get().PlaySound(6);
    }
    return blockExposion;
  }

  public static List<ShapeBlock> GetShapeBlocks(List<ShapeElement> selectedElements)
  {
    List<ShapeBlock> shapeBlocks = new List<ShapeBlock>();
    foreach (ShapeElement selectedElement in selectedElements)
    {
      // Deduplicates blocks and skips elements that are already exploding.
      if (selectedElement.occupyBlock != null && !shapeBlocks.Contains(selectedElement.occupyBlock) && selectedElement.GetComponent<EffectExplode>() == null)
        shapeBlocks.Add(selectedElement.occupyBlock);
    }
    return shapeBlocks;
  }

  /// <summary>
  /// Collects figure elements with a different rotationId that are occupied by another block not
  /// already exploding. They must be adjacent: same y with x differing by 1, or same x with y one
  /// less when the selected rotationId is 0, or one more when it is 1. Duplicates are possible;
  /// GetShapeBlocks removes them.
  /// </summary>
  public static List<ShapeElement> GetOccupiedNeighbours(
    ShapeFigure sFigure,
    List<ShapeElement> selectedElements,
    ShapeBlock selectedBlock)
  {
    List<ShapeElement> occupiedNeighbours = new List<ShapeElement>();
    foreach (ShapeElement selectedElement in selectedElements)
    {
      foreach (ShapeElement shapeElement in sFigure.shapeElements)
      {
        if (selectedElement.rotationId != shapeElement.rotationId && shapeElement.occupyBlock != null && shapeElement.occupyBlock != selectedBlock && shapeElement.occupyBlock.GetComponent<EffectExplode>() == null && (selectedElement.yPos == shapeElement.yPos && Mathf.Abs(selectedElement.xPos - shapeElement.xPos) == 1 || selectedElement.xPos == shapeElement.xPos && (selectedElement.yPos - shapeElement.yPos == 1 && selectedElement.rotationId == 0 || selectedElement.yPos - shapeElement.yPos == -1 && selectedElement.rotationId == 1)))
          occupiedNeighbours.Add(shapeElement);
      }
    }
    return occupiedNeighbours;
  }
}
