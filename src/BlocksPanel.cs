/*
 * Runs the row of shape blocks on the panel. Block names are drawn from a JustDice, and each new
 * block is instantiated at addOrigin and appended to listBlocks. Each frame the row slides left
 * and is packed against the left border and against its neighbours. Blocks spawn on a timer, at
 * once when the panel is empty, or on a tap or swipe. InitBlocksPanel must run before SetBlockSet
 * fills the dice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlocksPanel : MonoBehaviour
{
  /// <summary>
  /// Base leftward speeds in world units per second; speedMode 0 picks the easy one, and each
  /// block's speedUp multiplies it.
  /// </summary>
  public static float BLOCK_SPEED_EASY = 2f;
  public static float BLOCK_SPEED_FAST = 2.4f;
  public Transform addOrigin;
  public Transform leftBorder;
  public Transform rightBorder;
  public JustDice<string> sDice;
  public List<ShapeBlock> listBlocks;
  public Collider panelCollider;
  private float generationVessel;
  private string lastBlock;
  private bool pressing;
  private int touchId;
  private Vector3 pressPos;
  private Vector3 cursorPos;

  public void InitBlocksPanel()
  {
    this.panelCollider = this.GetComponent<BoxCollider>();
    this.sDice = new JustDice<string>();
  }

  public void UpdateBlockGeneration()
  {
    this.generationVessel += Time.deltaTime;
    if (this.generationVessel > (InlayGamePanel.speedMode == 0 ? InlayGamePanel.BLOCK_GENERATION_PAUSE_SLOW : InlayGamePanel.BLOCK_GENERATION_PAUSE_FAST))
    {
      // Subtracting the pause instead of zeroing keeps the overflow: with a pause of 3 and 3.1
      // accumulated, a block spawns and 0.1 carries over.
      this.generationVessel -= InlayGamePanel.speedMode == 0 ? InlayGamePanel.BLOCK_GENERATION_PAUSE_SLOW : InlayGamePanel.BLOCK_GENERATION_PAUSE_FAST;
      this.GenerateNewBlock(this.generationVessel);
    }
    else
    {
      // With no timed spawn due, an empty panel with nothing selected gets a block at once, and
      // the timer restarts from zero.
      if (InlayGamePanel.selectedBlock != null || this.GetListCount() != 0)
        return;
      this.GenerateBlockInstantly();
    }
  }

  public void GenerateBlockInstantly()
  {
    this.generationVessel = 0.0f;
    this.GenerateNewBlock(this.generationVessel);
  }

  private void GenerateNewBlock(float timeAhead)
  {
    int diceIdx = this.sDice.GetRandomIdx();
    string blockName = this.sDice.GetIdxValue(diceIdx);
    // Up to 100 rerolls avoid the same name twice in a row; if only that name can come up, the
    // loop ends and the repeat is accepted.
    int rerolls = 100;
    while (blockName.Equals(this.lastBlock))
    {
      diceIdx = this.sDice.GetRandomIdx();
      blockName = this.sDice.GetIdxValue(diceIdx);
      --rerolls;
      if (rerolls == 0)
        break;
    }
    this.sDice.GetRollByIdx(diceIdx);
    this.lastBlock = blockName;
    ShapeBlock shapeBlock = UnityEngine.Object.Instantiate<ShapeBlock>(LostShapes.GetInstance().blocksDictionary[blockName]);
    shapeBlock.Initialize();
    shapeBlock.RotateRandomly();
    this.AddBlock(shapeBlock);
  }

  /// <summary>
  /// Blocks are walked in list order, left to right. Each moves left, then is pushed right out of
  /// any overlap. The first block is pushed against the left border and later ones against the
  /// previous block's right edge. A block's edges are at x plus or minus SHAPES_SCALE times
  /// collRadius.
  /// </summary>
  public void UpdateBlockList()
  {
    ShapeBlock previousBlock = null;
    // allPushed stays true only while every block so far has been pushed. A pushed chain that then
    // crosses the right border fails the level.
    bool allPushed = true;
    foreach (ShapeBlock listBlock in this.listBlocks)
    {
      // speedUp falls by 1 per second, floored at 1: a block that AddBlock set to 2 starts at
      // double speed and is at normal speed one second later.
      if (listBlock.speedUp > 1f)
      {
        listBlock.speedUp -= Time.deltaTime;
        if (listBlock.speedUp < 1f)
          listBlock.speedUp = 1f;
      }
      listBlock.transform.Translate(-listBlock.speedUp * (InlayGamePanel.speedMode == 0 ? BlocksPanel.BLOCK_SPEED_EASY : BlocksPanel.BLOCK_SPEED_FAST) * Time.deltaTime, 0.0f, 0.0f, Space.World);
      if (previousBlock == null)
      {
        float leftGap = listBlock.transform.position.x - LostShapes.SHAPES_SCALE * listBlock.collRadius - this.leftBorder.position.x;
        if (leftGap < 0f)
          listBlock.transform.Translate(-leftGap, 0.0f, 0.0f, Space.World);
        else
          allPushed = false;
      }
      else
      {
        float leftEdge = listBlock.transform.position.x - LostShapes.SHAPES_SCALE * listBlock.collRadius;
        float previousRightEdge = previousBlock.transform.position.x + LostShapes.SHAPES_SCALE * previousBlock.collRadius;
        if (leftEdge - previousRightEdge < 0f)
        {
          listBlock.transform.Translate(-(leftEdge - previousRightEdge), 0.0f, 0.0f, Space.World);
          // The level fails only when this block crosses the right border and every block back to
          // the left border was pushed. A gap anywhere earlier clears allPushed.
          if (listBlock.transform.position.x + LostShapes.SHAPES_SCALE * listBlock.collRadius - this.rightBorder.position.x > 0f && allPushed)
            LostShapes.GetInstance().inlayGamePanel.LevelFailed();
        }
        else
          allPushed = false;
      }
      previousBlock = listBlock;
    }
  }

  /// <summary>
  /// Tracks one press at a time. While no press is held, it looks for one starting over
  /// panelCollider. It then follows that finger or the mouse button until release. On the release
  /// frame it may spawn a block. A selected block drops any held press.
  /// </summary>
  public void UpdatePanelInput()
  {
    if (InlayGamePanel.selectedBlock != null)
    {
      this.pressing = false;
    }
    else
    {
      if (!this.pressing)
      {
        bool pushedThisFrame = false;
        if (Input.multiTouchEnabled)
        {
          for (int index = 0; index < Input.touchCount; ++index)
          {
            Touch touch = Input.GetTouch(index);
            if (touch.phase == TouchPhase.Began && this.panelCollider.Raycast(Camera.main.ScreenPointToRay(touch.position), out RaycastHit _, 1000f))
            {
              this.HandleButtonPress(touch.fingerId, touch.position);
              pushedThisFrame = true;
              break;
            }
          }
        }
        if (!pushedThisFrame && Input.GetMouseButtonDown(0) && this.panelCollider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit _, 1000f))
          this.HandleButtonPress(-1, Input.mousePosition);
        return;
      }
      if (this.touchId != -1)
      {
        bool found = false;
        for (int index = 0; index < Input.touchCount; ++index)
        {
          Touch touch = Input.GetTouch(index);
          if (touch.fingerId == this.touchId)
          {
            // Breaking before cursorPos is set keeps the last position seen while the finger was
            // down as the release point.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
              break;
            this.cursorPos = touch.position;
            found = true;
          }
        }
        if (!found)
          this.pressing = false;
      }
      else
      {
        if (!Input.GetMouseButton(0))
          this.pressing = false;
        this.cursorPos = Input.mousePosition;
      }
      // Acts only on the frame the press ended, and only if the release point is over the panel.
      if (this.pressing || !this.panelCollider.Raycast(Camera.main.ScreenPointToRay(this.cursorPos), out RaycastHit _, 1000f))
        return;
      Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(this.cursorPos - this.pressPos);
      // The drag is measured as a viewport fraction. A mostly horizontal drag with x below 0.15
      // counts as a swipe, so any leftward swipe qualifies: 300 px left and 40 px up on a 1000 by
      // 800 screen gives x -0.3, y 0.05. A drag under 0.1 on both axes counts as a tap. Both stop
      // at BLOCK_ADD_LIMIT.
      if (viewportPoint.x < 0.15f && Mathf.Abs(viewportPoint.x) > Mathf.Abs(viewportPoint.y))
      {
        if (this.listBlocks.Count >= LostShapes.BLOCK_ADD_LIMIT)
          return;
        this.GenerateBlockInstantly();
        Sounds.Get().PlaySound(7);
      }
      else if (Mathf.Abs(viewportPoint.x) < 0.1f && Mathf.Abs(viewportPoint.y) < 0.1f && this.listBlocks.Count < LostShapes.BLOCK_ADD_LIMIT)
      {
        this.GenerateBlockInstantly();
        Sounds.Get().PlaySound(7);
      }
    }
  }

  private void HandleButtonPress(int id, Vector3 position)
  {
    this.touchId = id;
    this.pressing = true;
    this.pressPos = position;
  }

  public void SetBlockSet(string[] blockSet) => this.sDice.InitDice(blockSet);

  /// <summary>
  /// Removes the front block once per block counted at the start, destroys each object and restarts
  /// the spawn timer.
  /// </summary>
  public void ResetBlockPanel()
  {
    this.generationVessel = 0.0f;
    for (int index = this.listBlocks.Count; index > 0; --index)
    {
      ShapeBlock listBlock = this.listBlocks[0];
      this.listBlocks.RemoveAt(0);
      UnityEngine.Object.Destroy(listBlock.gameObject);
    }
  }

  /// <summary>
  /// Keeps the block's x, takes y from the panel and z from addOrigin. It inserts the block before
  /// the first block with greater x: returned at x 4 among 1, 3 and 5, it lands at index 2. Past
  /// every block, it is appended.
  /// </summary>
  public void ReturnShapeBlock(ShapeBlock shapeBlock)
  {
    shapeBlock.transform.parent = this.transform;
    shapeBlock.UpdateScale();
    Vector3 position = this.addOrigin.position;
    position.x = shapeBlock.transform.position.x;
    position.y = this.transform.position.y;
    shapeBlock.transform.position = position;
    if (this.listBlocks.Count == 0)
    {
      this.listBlocks.Add(shapeBlock);
    }
    else
    {
      for (int index = 0; index < this.listBlocks.Count; ++index)
      {
        if (this.listBlocks[index].transform.position.x > shapeBlock.transform.position.x)
        {
          this.listBlocks.Insert(index, shapeBlock);
          break;
        }
        if (index == this.listBlocks.Count - 1)
        {
          this.listBlocks.Add(shapeBlock);
          break;
        }
      }
    }
  }

  public void RemoveFromList(ShapeBlock shapeBlock)
  {
    if (!this.listBlocks.Contains(shapeBlock))
      return;
    this.listBlocks.Remove(shapeBlock);
  }

  /// <summary>
  /// Returns 0 when listBlocks is null.
  /// </summary>
  public int GetListCount() => this.listBlocks == null || this.listBlocks.Count == 0 ? 0 : this.listBlocks.Count;

  /// <summary>
  /// A new block starts with speedUp 2. If it overlaps the previous last block, it shifts right
  /// until the edges touch: a right edge at 5 and a left edge at 4.5 give a gap of -0.5 and a shift
  /// of 0.5.
  /// </summary>
  public void AddBlock(ShapeBlock sBlock)
  {
    sBlock.transform.parent = this.transform;
    sBlock.UpdateScale();
    sBlock.speedUp = 2f;
    Vector3 position = this.addOrigin.position;
    position.y = this.transform.position.y;
    sBlock.transform.position = position;
    this.listBlocks.Add(sBlock);
    if (this.listBlocks.Count <= 1)
      return;
    ShapeBlock previousBlock = this.listBlocks[this.listBlocks.Count - 2];
    ShapeBlock newBlock = this.listBlocks[this.listBlocks.Count - 1];
    float gap = newBlock.transform.position.x - LostShapes.SHAPES_SCALE * newBlock.collRadius - (previousBlock.transform.position.x + LostShapes.SHAPES_SCALE * previousBlock.collRadius);
    if (gap >= 0f)
      return;
    newBlock.transform.Translate(-gap, 0.0f, 0.0f, Space.World);
  }
}
