using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Level complete panel - appear after succeeding.
/// </summary>
public class InlayLevelComplete : MonoBehaviour
{
    /// <summary>
    /// Menu button.
    /// </summary>
    public Przycisk menuButton;
    /// <summary>
    /// Retry button.
    /// </summary>
    public Przycisk retryButton;
    /// <summary>
    /// Next button.
    /// </summary>
    public Przycisk nextButton;
    
    /// <summary>
    /// Points mesh.
    /// </summary>
    public tk2dTextMesh pointsMesh;
    /// <summary>
    /// Play indicator - turns black when off.
    /// </summary>
    public tk2dSprite playIndicator;
    /// <summary>
    /// Gold inlay sprite.
    /// </summary>
    public tk2dSprite goldFront;
    /// <summary>
    /// Gold inlay sprite.
    /// </summary>
    public tk2dSprite goldBack;
    /// <summary>
    /// Gem inlay sprite.
    /// </summary>
    public tk2dSprite[] gemsFront;
    /// <summary>
    /// Gem inlay sprite.
    /// </summary>
    public tk2dSprite[] gemsBack;
    /// <summary>
    /// Collection of gems for inlay.
    /// </summary>
    public GemPulsator[] gems;
    /// <summary>
    /// Sprites that serves as overlay on play indicator 
    /// when panel is blocked, so it wont visually change when hidden.
    /// </summary>
    public tk2dBaseSprite[] blockerSprites;

    /// <summary>
    /// Is the panel active.
    /// </summary>
    public bool active;
    /// <summary>
    /// Points to show points mesh.
    /// </summary>
    public int currentPoints;
    /// <summary>
    /// Points curretnly displayed for counting up effect,
    /// </summary>
    public int pointsDisplayed;
    /// <summary>
    /// Points to calculate total fractions for counting up effect.
    /// </summary>
    private float pointsFloat;

    /// <summary>
    /// Gems to show.
    /// </summary>
    private int gemsToShow;
    /// <summary>
    /// How many gems was shown.
    /// </summary>
    private int currentGems;
    /// <summary>
    /// Delay for showing gems.
    /// </summary>
    private float showGemsDelay;
    /// <summary>
    /// Speed of counting for points.
    /// </summary>
    private float countingSpeed;

    /// <summary>
    /// Initiation of panel, sets button events.
    /// </summary>
    public void InitLevelCompletePanel()
    {
        menuButton.ButtonPressedEvent += LostShapes.GetInstance().inlayGamePanel.ReturnToLevels;
        retryButton.ButtonPressedEvent += LostShapes.GetInstance().LevelRetry;
        nextButton.ButtonPressedEvent += LostShapes.GetInstance().inlayGamePanel.NextLevel;
    }

    /// <summary>
    /// Controlling effect of points and gems showning.
    /// </summary>
    void Update()
    {
        // show points effect
        if (active && pointsDisplayed < currentPoints)
        {
            // Accumulates fractional points so slow speeds still advance: at 50 points/s and 0.016
            // s frames, 0.8 adds nothing, the next frame 1.6 adds 1 and keeps 0.6.
            pointsFloat += countingSpeed * Time.deltaTime;
            pointsDisplayed += (int)pointsFloat;
            // Only the whole part is consumed; the remainder carries into the next frame.
            pointsFloat -= (int)pointsFloat;
            if (pointsDisplayed >= currentPoints)
            {
                // A large frame step can overshoot, so the display is clamped to the final score.
                pointsFloat = 0;
                pointsDisplayed = currentPoints;
            }
        }

        // show gems effect
        if (active && showGemsDelay > 0)
        {
            showGemsDelay -= Time.deltaTime;
            if (showGemsDelay <= 0)
            {
                // Gems are revealed one per expiry, in array order, starting at index 0.
                // gemsToShow must not exceed gems.Length.
                gems[currentGems].PulseIfHidden();
                Sounds.Get().PlaySound(SoundClips.GemSound3);
                currentGems += 1;
                // The delay is rearmed only while gems remain. Otherwise it stays at or below zero
                // and this block stops running.
                if (currentGems < gemsToShow)
                {
                    showGemsDelay = 0.3f;
                }
            }
        }

        // Text is refreshed every frame while the panel is active, even after counting has
        // finished.
        if (active)
        {
            pointsMesh.text = pointsDisplayed.ToString();
        }
    }

    /// <summary>
    /// Sets level completion results overlay.
    /// </summary>
    /// <param name="shapeDesc">Shape descriptor.</param>
    /// <param name="score">Score gathered.</param>
    public void SetData(ShapeDescriptor shapeDesc, int score)
    {
        // Resets the count-up so every completion starts from zero rather than from the previous
        // result.
        currentPoints = score;
        pointsDisplayed = 0;
        pointsFloat = 0;
        pointsMesh.text = String.Empty;

        // hide gems as default
        for (int i = 0; i < gems.Length; i++)
        {
            // All gems start hidden so the reveal in Update can pulse them in one by one.
            gems[i].HideGem();
        }

        // calculate gems to be shown
        gemsToShow = LostShapesData.GetDiamondsForPoints( shapeDesc.shapeName, currentPoints);
        currentGems = 0;
        if (gemsToShow > 0)
        {
            // The first gem waits 0.4 s; later gems follow every 0.3 s.
            showGemsDelay = 0.4f;
        }
        else
        {
            // Zero keeps the gem branch in Update idle when no gems were earned.
            showGemsDelay = 0;
        }

        // calculate counting speed
        countingSpeed = LostShapesOrganizer.GetCountingSpeed(currentPoints);

        // update sprites
        for (int i = 0; i < gemsFront.Length; i++)
        {
            // gemsBack is indexed in step with gemsFront, so it must be at least as long.
            WorldManager.SetGemSprite(shapeDesc.figureConstruct, gemsFront[i], gemsBack[i]);
        }
        WorldManager.SetGoldSprite(shapeDesc.figureConstruct, goldFront, goldBack);
    }

    /// <summary>
    /// Shows the panel.
    /// </summary>
    public void ShowPanel()
    {
        // Guards against repeated calls, which would request another ad delay and reblock the
        // buttons.
        if (active == false)
        {
            this.gameObject.SetActive(true);
            active = true;
            // When an ad will play, the buttons stay blocked until the ad controller calls
            // UnblockButtons after the delay.
            if (LostShapes.GetInstance().adController.CheckPlayAd())
            {
                // block buttons before the animation
                LostShapes.GetInstance().adController.DelayAd(2, UnblockButtons);
                BlockButtons(true);
            }
            else
            {
                BlockButtons(false);
            }
        }
    }

    /// <summary>
    /// Hides the panel.
    /// </summary>
    public void HidePanel()
    {
        if (active == true)
        {
            // Win particles belong to the game panel and are stopped here so they do not keep
            // playing over the next screen.
            if (LostShapes.GetInstance().inlayGamePanel.winParticles.isPlaying)
            {
                LostShapes.GetInstance().inlayGamePanel.winParticles.Stop();
            }
            active = false;
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unblocks level buttons.
    /// </summary>
    void UnblockButtons()
    {
        BlockButtons(false);
    }

    /// <summary>
    /// Blocks unblocks buttons.
    /// </summary>
    /// <param name="block">If set to <c>true</c> block.</param>
    void BlockButtons(bool block)
    {
        menuButton.BlockButton(block);
        retryButton.BlockButton(block);
        nextButton.BlockButton(block);
        // Blocker sprites overlay the play indicator, so the blocked state does not change how it
        // looks.
        foreach (var item in blockerSprites)
        {
            item.gameObject.SetActive(block);
        }
    }

}

/// <summary>
/// Level failed panel - appear after losing.
/// </summary>
public class InlayLevelFailed : MonoBehaviour
{
    /// <summary>
    /// Menu button.
    /// </summary>
    public Przycisk menuButton;
    /// <summary>
    /// Retry button.
    /// </summary>
    public Przycisk retryButton;

    /// <summary>
    /// Gold inlay sprite.
    /// </summary>
    public tk2dSprite goldFront;
    /// <summary>
    /// Gold inlay sprite.
    /// </summary>
    public tk2dSprite goldBack;
    /// <summary>
    /// Text mesh displying current score.
    /// </summary>
    public tk2dTextMesh scoreMesh;

    /// <summary>
    /// Initiation of panel, sets button events.
    /// </summary>
    public void InitLevelFailedPanel()
    {
        menuButton.ButtonPressedEvent += LostShapes.GetInstance().inlayGamePanel.ReturnToLevels;
        retryButton.ButtonPressedEvent += LostShapes.GetInstance().LevelRetry;
    }

    /// <summary>
    /// Shows the panel with data.
    /// </summary>
    /// <param name="shapeDesc">Shape descriptor.</param>
    /// <param name="currentPoints">Current points.</param>
    public void ShowPanel(ShapeDescriptor shapeDesc, int currentPoints)
    {
        // Sets the values before activating, so the panel never appears with stale gold or score.
        WorldManager.SetGoldSprite(shapeDesc.figureConstruct, goldFront, goldBack);
        scoreMesh.text = currentPoints.ToString();        
        this.gameObject.SetActive(true);
    }
}

/// <summary>
/// Level pause panel - appear while in pause.
/// </summary>
public class InlayLevelPause : MonoBehaviour
{
    /// <summary>
    /// Menu button.
    /// </summary>
    public Przycisk menuButton;
    /// <summary>
    /// Retry button.
    /// </summary>
    public Przycisk retryButton;
    /// <summary>
    /// Resume button
    /// </summary>
    public Przycisk resumeButton;

    /// <summary>
    /// Initiation of panel, sets button events.
    /// </summary>
    public void InitLevelPausePanel()
    {
        menuButton.ButtonPressedEvent += LostShapes.GetInstance().inlayGamePanel.ReturnToLevels;
        retryButton.ButtonPressedEvent += LostShapes.GetInstance().LevelRetry;
        resumeButton.ButtonPressedEvent += LostShapes.GetInstance().inlayGamePanel.LevelResume;
    }
}

/// <summary>
/// Inlay score chart - automatically sorts list by points.
/// </summary>
public class InlayScoreChart : MonoBehaviour
{
    /// <summary>
    /// Organizer local.
    /// </summary>
    ShapesOrganizer shapesOrganizer;

    /// <summary>
    /// Secret code info.
    /// </summary>
    int[] codeSequence = new int[7];

    /// <summary>
    /// Generated objects map.
    /// </summary>
    List<GameObject> generatedObjects = new List<GameObject>();

	/// <summary>
	/// Checks second touch input for secret codes.
	/// </summary>
	void Update()
	{
		// ENCODED SECRET CODES TO GET ALL OR ERASE ALL POINTS
	    if (Input.multiTouchEnabled && Input.touchCount > 1)
	    {
	        // Only the start of the second touch counts, so a held finger adds one entry rather
	        // than one per frame.
	        if (Input.GetTouch(1).phase == TouchPhase.Began)
	        {
	            updateCodes(Input.GetTouch(1).position);
	        }
	    }
	}

    /// <summary>
    /// Updates codes for input.
    /// </summary>
    /// <param name="pixelPos">Position.</param>
    void updateCodes( Vector3 pixelPos )
    {
        // Stays -1 when the touch lies exactly on a centre line. That value breaks any sequence
        // being entered.
        int quad = -1;
        Vector3 viewPos = Camera.main.ScreenToViewportPoint(pixelPos);
        // Quadrants are numbered clockwise from the top left: 1 top-left, 2 top-right, 3
        // bottom-right, 4 bottom-left.
        if (viewPos.x < 0.5f && viewPos.y > 0.5f)
        {
            quad = 1;
        }
        else if (viewPos.x > 0.5f && viewPos.y > 0.5f)
        {
            quad = 2;
        }
        else if (viewPos.x > 0.5f && viewPos.y < 0.5f)
        {
            quad = 3;
        }
        else if (viewPos.x < 0.5f && viewPos.y < 0.5f)
        {
            quad = 4;
        }

        // do secret code thing
        for (int i = 0; i < codeSequence.Length-1; i++)
        {
            codeSequence[i] = codeSequence[i + 1];
        }
        codeSequence[codeSequence.Length - 1] = quad;

        // Compares the last seven taps against fixed quadrant sequences.
        if (codeSequence[0] == 1 && 
            codeSequence[1] == 1 && 
            codeSequence[2] == 1 && 
            codeSequence[3] == 2 && 
            codeSequence[4] == 3 && 
            codeSequence[5] == 4 && 
            codeSequence[6] == 3 )
        {
            Debug.Log("SECRED CODE 1");
            LostShapesData.SetShapeListPoints();
        }
        else if (codeSequence[0] == 1 && 
            codeSequence[1] == 1 && 
            codeSequence[2] == 1 && 
            codeSequence[3] == 4 && 
            codeSequence[4] == 3 && 
            codeSequence[5] == 2 && 
            codeSequence[6] == 3 )
        {
            Debug.Log("SECRET CODE 2");
            LostShapesData.resetData();
        }
    }

    /// <summary>
    /// Init the score chart for appropriate stage
    /// </summary>
    /// <param name="stage">Stage to sort.</param>
    public void InitScoreChart(int stage)
    {
        ShapesOrganizer organizer = WorldManager.GetOrganizerForStage(stage);

        // sort only for new organizer
        if (organizer != shapesOrganizer)
        {
            shapesOrganizer = organizer;

            // get organizer data for sort
            int maxId = organizer.GetMaxBlockId();
            // Block ids run from 1 to maxId, stored at index id-1.
            int[] points = new int[maxId];
            int[] ids = new int[points.Length];

            for (int i = 0; i < ids.Length; i++)
            {
                points[i] = LostShapes.GetInstance().blocksDictionary[organizer.GetBlockName(i+1)].blockPoints;
                ids[i] = i + 1; //branches ids starts from 1
            }

            // sort by apropriate order - dificulty in our case
            ids = InlayUtils.sortListByPoints(ids, points);

            // make a line up structure
            int entriesPerLine = 5;
            // Ceiling division: 12 blocks at 5 per line give 1 + 11/5 = 3 lines.
            int lines = 1 + (maxId-1) / entriesPerLine; 

            // Splits 13 units of height between the lines. With 3 lines each is about 4.33, and
            // the first row sits at 6.5 - 2.17 + 0.4 ≈ 4.73.
            float scalar = 13.0f/lines;
            float startingYpos = 6.50f;
            startingYpos -= scalar / 2;
            startingYpos += 0.4f; //add for tk2dTextMesh baseline

            float blockScale = 0.5f;

            // destroy old data
            for (int i = 0; i < generatedObjects.Count; i++)
            {
                // Detaching and deactivating first hides the old objects now, since Destroy only
                // takes effect at the end of the frame.
                generatedObjects[i].transform.parent = null;
                generatedObjects[i].SetActive(false);
                Destroy(generatedObjects[i]);
            }
            generatedObjects.Clear();

            // create new data
            Transform masterTransform = this.gameObject.transform.GetChild(0);
            for (int i = 0; i < ids.Length; i++)
            {
                // Sorted order fills rows left to right, five per row, with x going -8, -4, 0, 4,
                // 8.
                int line = i / entriesPerLine;
                int positionInLine =   i % entriesPerLine;

                // block part
                string blockName = organizer.GetBlockName(ids[i]);
                ShapeBlock block = Instantiate(LostShapes.GetInstance().blocksDictionary[blockName]);
                // The parent is set before localScale and localPosition, so those values are
                // relative to the chart child.
                block.transform.parent = masterTransform;
                block.transform.localScale = blockScale * Vector3.one;
                block.transform.localPosition = new Vector3(-8 + 4 * positionInLine, startingYpos - (scalar * line), 0);
                generatedObjects.Add(block.gameObject);

                //text part
                tk2dTextMesh textMesh = ((GameObject)Instantiate(Resources.Load("Prefabs/MeshPattern"))).GetComponent<tk2dTextMesh>();
                textMesh.text = block.blockPoints.ToString();
                // For the text the scale is applied before parenting, so it reads as a world scale
                // until the parent is assigned.
                textMesh.transform.localScale = (blockScale+0.1f) * Vector3.one; 
                textMesh.transform.parent = masterTransform;
                // Sits 1.5 below its block and at z -2, which places it in front of the block.
                textMesh.transform.localPosition = new Vector3(-8 + 4 * positionInLine, startingYpos - 1.5f - (scalar * line), -2);
                generatedObjects.Add(textMesh.gameObject);

                //gold sprite part
                GameObject go = new GameObject();
                tk2dSprite goldSprite = go.AddComponent<tk2dSprite>();
                goldSprite.transform.parent = masterTransform;
                goldSprite.transform.localScale = (blockScale-0.2f)*Vector3.one;
                // The gold icon follows the text by offset: 1.2 to the right and 0.1 further back
                // in z.
                goldSprite.transform.localPosition = textMesh.transform.localPosition + new Vector3(1.2f, 0 , 0.1f);
                goldSprite.SetSprite(WorldManager.GetUICollection(), WorldManager.GetGoldSpriteName(WorldManager.GetConstructForStage(stage)));
                generatedObjects.Add(go);
            } 
        }
    }
}
