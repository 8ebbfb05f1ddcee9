using UnityEngine;

/// <summary>
/// Inlay shape frame - represents the scroller frame.
/// </summary>
public class InlayShapeFrame : MonoBehaviour
{
    /// <summary>
    /// The mesh creator will create a shape after shape descriptor is set.
    /// </summary>
    public MeshCreator meshCreator;
    /// <summary>
    /// The shape data holder.
    /// </summary>
    public GameObject shapeData;
    /// <summary>
    /// The shape jumper.
    /// </summary>
    public ShapeJumper shapeJumper;
    /// <summary>
    /// The lock shaker.
    /// </summary>
    public LockShaker lockShaker;
    /// <summary>
    /// The shape number text mesh.
    /// </summary>
    public tk2dTextMesh numberTextMesh;
    /// <summary>
    /// The score text mesh.
    /// </summary>
    public tk2dTextMesh scoreTextMesh;
    /// <summary>
    /// The gold back sprite.
    /// </summary>
    public tk2dSprite goldBack;
    /// <summary>
    /// The gold front sprite.
    /// </summary>
    public tk2dSprite goldFront;
    /// <summary>
    /// The gem front sprites.
    /// </summary>
    public tk2dSprite[] gemsFront;
    /// <summary>
    /// The gem back sprites.
    /// </summary>
    public tk2dSprite[] gemsBack;
    /// <summary>
    /// The diamonds pulsators.
    /// </summary>
    public GemPulsator[] diamonds;
    /// <summary>
    /// The current score.
    /// </summary>
    public int currentPoints;
    /// <summary>
    /// The points displayed for effect.
    /// </summary>
    public int pointsDisplayed;
    /// <summary>
    /// The points float for calculation.
    /// </summary>
    private float pointsFloat;
    /// <summary>
    /// The current gems quad.
    /// </summary>
    private int currentGems;
    /// <summary>
    /// The gems displayed quad.
    /// </summary>
    private int gemsDisplayed;
    /// <summary>
    /// The delay for progressive lather effect of gems.
    /// </summary>
    private float showGemsDelay;
    /// <summary>
    /// The counting speed of gems and points.
    /// </summary>
    private float countingSpeed;
    /// <summary>
    /// The shape desc.
    /// </summary>
    private ShapeDescriptor shapeDesc;
    /// <summary>
    /// The shape number.
    /// </summary>
    private int shapeNum;
    /// <summary>
    /// The locked.
    /// </summary>
    private bool locked;
    /// <summary>
    /// The current color.
    /// </summary>
    private int currentColor;
    
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (pointsDisplayed < currentPoints)
        {
            // Same fractional accumulation as the completion panel. The text updates only while
            // counting.
            pointsFloat += countingSpeed * Time.deltaTime;
            pointsDisplayed += (int)pointsFloat;
            pointsFloat -= (int)pointsFloat;
            // Clamps an overshooting step to the exact score.
            if (pointsDisplayed >= currentPoints)
            {
                pointsFloat = 0;
                pointsDisplayed = currentPoints;
            }
            scoreTextMesh.text = pointsDisplayed.ToString();
        }

        // Runs only while fewer gems are shown than earned. Each expiry reveals the next index,
        // then waits another 0.4 s.
        if (gemsDisplayed < currentGems)
        {
            showGemsDelay -= Time.deltaTime;
            if (showGemsDelay <= 0)
            {
                diamonds[gemsDisplayed].PulseIfHidden();
                gemsDisplayed += 1;
                showGemsDelay = 0.4f;
            }
        }
    }

    /// <summary>
    /// Sets the frame data.
    /// </summary>
    /// <param name="shapeDesc">Shape desc.</param>
    /// <param name="shapeNum">Shape number.</param>
    public void InitFrameData(ShapeDescriptor shapeDesc, int shapeNum)
    {
        this.shapeDesc = shapeDesc;
        this.shapeNum = shapeNum;
        this.name = shapeDesc.shapeName;             

        // points
        currentPoints = LostShapesData.GetPoints(shapeDesc.shapeName);
        currentColor = LostShapesData.GetBackColor(shapeDesc);
        // The first fill shows the stored score immediately, with no count-up.
        pointsDisplayed = currentPoints;
        scoreTextMesh.text = pointsDisplayed.ToString();

        // gems
        gemsDisplayed = LostShapesData.GetDiamondsForPoints(shapeDesc.shapeName, currentPoints);
        currentGems = gemsDisplayed;
        // Assumes exactly three diamond pulsators. Earned gems appear plain, with no pulse.
        for (int i = 0; i < 3; i++)
        {
            if (i < gemsDisplayed)
            {
                diamonds[i].ShowPlain();
            }
            else
            {
                diamonds[i].HideGem();
            }
        }

        // preview mesh
        meshCreator.setMaterial(WorldManager.getFrameMaterial(shapeDesc.figureConstruct));
        meshCreator.CreateFigureMesh(shapeDesc, false);
        meshCreator.CenterToLocal(new Vector3(0, 0.1f, 0));

        // shape number
        string shapeNumStr = (shapeNum + 1).ToString();
        // Two identical checks pad to three digits: shape 4 becomes "005", while 99 becomes "100"
        // and is left alone.
        if (shapeNumStr.Length < 3)
        {
            shapeNumStr = "0" + shapeNumStr;
        }
        if (shapeNumStr.Length < 3)
        {
            shapeNumStr = "0" + shapeNumStr;
        }
        // In debug mode the shape name replaces the number, scaled down to fit.
        if (WorldManager.IsDebugging())
        {
            numberTextMesh.text = shapeDesc.shapeName;
            numberTextMesh.scale = 0.4f * Vector3.one;
        }
        else
        {
            numberTextMesh.text = shapeNumStr;
        }

        // model sprites
        for (int i = 0; i < gemsFront.Length; i++)
        {
            WorldManager.SetGemSprite(shapeDesc.figureConstruct, gemsFront[i], gemsBack[i]);
        }
        WorldManager.SetGoldSprite(shapeDesc.figureConstruct, goldFront, goldBack);

        // locks and jumps
        UpdateLocked();

        // first select event
        this.GetComponent<Przycisk>().ButtonPressedEvent += ShapeSelected;
    }

    /// <summary>
    /// Updates the frame data.
    /// </summary>
    public void UpdateFrameData()
    {
        // points
        currentPoints = LostShapesData.GetPoints(shapeDesc.shapeName);
        // A zero score resets the display fully, hiding gems and clearing counters, so the frame
        // can show a reset.
        if (currentPoints == 0)
        {
            pointsDisplayed = 0;
            currentGems = 0;
            gemsDisplayed = 0;
            scoreTextMesh.text = pointsDisplayed.ToString();

            for (int i = 0; i < 3; i++)
            {
                diamonds[i].HideGem();
            }
        }
        if (pointsDisplayed < currentPoints)
        {
            // Speed is based on the remaining gap, not the total, so only newly gained points are
            // counted up.
            countingSpeed = LostShapesOrganizer.GetCountingSpeed(currentPoints - pointsDisplayed);
        }

        // color
        currentGems = LostShapesData.GetDiamondsForPoints(shapeDesc.shapeName, currentPoints);
        // Only newly earned gems are revealed, after a 0.5 s delay. Gems already shown stay as
        // they are.
        if (gemsDisplayed < currentGems)
        {
            showGemsDelay = 0.5f;
        }
        // Back UVs are rebuilt only when the stored colour changes.
        if (currentColor != LostShapesData.GetBackColor(shapeDesc))
        {
            currentColor = LostShapesData.GetBackColor(shapeDesc);
            meshCreator.UpdateBackUvs(shapeDesc);
        }        

        // locks and jumps
        UpdateLocked();
    }

    /// <summary>
    /// Updates the visibility.
    /// </summary>
    /// <param name="xExtend">X extend.</param>
    public void UpdateVisibility(float xExtend)
    {
        // The frame is active only when its world x lies strictly within ±xExtend.
        this.gameObject.SetActive(this.transform.position.x < xExtend && 
            this.transform.position.x > -xExtend);

    }

    /// <summary>
    /// Updates the locked.
    /// </summary>
    public void UpdateLocked()
    {
        locked = LostShapesData.IsShapeLocked(shapeNum);
        lockShaker.gameObject.SetActive(locked);    
        shapeData.gameObject.SetActive(!locked);

        // jumponly when uncomplete
        if (!locked && LostShapesData.IsUncomplete(shapeDesc))
        {
            shapeJumper.JumpShape();
        }
        else
        {
            shapeJumper.NoJumping();
        }
    }

    /// <summary>
    /// Button press event.
    /// </summary>
    /// <param name="przycisk">Przycisk.</param>
    public void ShapeSelected(Przycisk przycisk)
    {
        // A locked frame shakes its lock instead of opening the game panel.
        if (!locked)
        {
            LostShapes.GetInstance().ShowGamePanel(shapeDesc);
        }
        else
        {
            lockShaker.Shake();
        }
    }
}
