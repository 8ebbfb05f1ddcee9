/*
 * Ties a stage index from 0 to 3 to everything that differs per stage: the shape organizer, the
 * figure construct, the scenery and tutorial prefabs, the sprite atlases, the sprite names and
 * scales, and the frame materials. Any other value gets the triangle assets. The stage is stored
 * in PlayerPrefs under STAGE_KEY. InitWorldManager rebuilds the stage from the stored value, and
 * SetStageScenery rebuilds it from a chosen LostShapeStage. Both set the current organizer, swap
 * the scenery and tutorial instances, then refresh the tutorial, score chart and menu panels
 * through the LostShapes instance, so that instance must already be set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[ExecuteInEditMode]
public class WorldManager : MonoBehaviour {

    /// <summary>
    /// Holds the stage index; PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts
    /// on the triangle stage.
    /// </summary>
    public const string STAGE_KEY = "inlay_stage";

    /// <summary>
    /// Nothing in this class assigns it, so IsDebugging returns false.
    /// </summary>
    private static bool debug = false;    

    public GameObject gameRoot;
    public GameObject tutorialTab;
    public GameObject tutorialFirstPanel;

    /// <summary>
    /// Instances made by SetTutorial, one under tutorialTab and one under tutorialFirstPanel; each
    /// stage change destroys and replaces both.
    /// </summary>
    private GameObject tutorial1, tutorial2;
    /// <summary>
    /// The scenery instance under gameRoot, replaced on each stage change.
    /// </summary>
    private GameObject scenery;
    /// <summary>
    /// Index in LostShapeStage order; GetCurrentStageConstruct reads it through the LostShapes
    /// instance.
    /// </summary>
    public int stage;

    public static bool IsDebugging()
    {
        return debug;
    }

    public void InitWorldManager() {
        // The stored value is used as is, so an out-of-range value such as 7 gets triangle assets
        // while the panels receive 7.
        stage = PlayerPrefs.GetInt(STAGE_KEY);

        ShapesOrganizer.currentOrganizer = GetOrganizerForStage(stage);
        SetScenery(stage);
        SetTutorial(stage);
        LostShapes.GetInstance().inlayTutorialPanel.InitTutorialPanel(stage);
        LostShapes.GetInstance().inlayScoreChart.InitScoreChart(stage);
        LostShapes.GetInstance().inlayMenuPanel.UpdateSprites(stage);
    }

    public void SetStageScenery(LostShapes.LostShapeStage shapeStage)
    {
        // E.g. Square becomes 2, which is also saved below so that the next InitWorldManager
        // restores it.
        stage = (int) shapeStage;

        ShapesOrganizer.currentOrganizer = GetOrganizerForStage(stage);
        SetScenery(stage);
        SetTutorial(stage);
        LostShapes.GetInstance().inlayTutorialPanel.InitTutorialPanel(stage);
        LostShapes.GetInstance().inlayScoreChart.InitScoreChart(stage);
        LostShapes.GetInstance().inlayMenuPanel.UpdateSprites(stage);

        PlayerPrefs.SetInt(STAGE_KEY, stage);
    }

    private void SetTutorial(int stage)
    {
        // Destroy only takes effect after the current frame, so the old copy is first hidden and
        // unparented to keep it from showing or being found under its parent in the meantime.
        if(this.tutorial1 != null)
        {
            tutorial1.gameObject.SetActive(false);
            tutorial1.gameObject.transform.parent = null;
            GameObject.Destroy(tutorial1);
        }

        if (this.tutorial2 != null)
        {
            tutorial2.gameObject.SetActive(false);
            tutorial2.gameObject.transform.parent = null;
            GameObject.Destroy(tutorial2);
        }

        //New structure
        tutorial1 = UnityEngine.Object.Instantiate(GetTutorialPrefab(GetConstructForStage(stage)));
        // Assigning parent keeps the world position, so localPosition is zeroed to place each copy
        // at its parent's origin.
        tutorial1.transform.parent = tutorialTab.transform;
        tutorial1.transform.localPosition = Vector3.zero;
        tutorial2 = UnityEngine.Object.Instantiate(GetTutorialPrefab(GetConstructForStage(stage)));
        tutorial2.transform.parent = tutorialFirstPanel.transform;
        tutorial2.transform.localPosition = Vector3.zero;
    }

    private void SetScenery(int stage)
    {
        // Same deferred-destroy handling as for the tutorials.
        if(scenery != null)
        {
            scenery.gameObject.SetActive(false);
            scenery.gameObject.transform.parent = null;
            GameObject.Destroy(scenery);
        }

        // Change scene
        scenery = UnityEngine.Object.Instantiate(GetSceneryPrefab(GetConstructForStage(stage)));
        scenery.transform.parent = gameRoot.transform;
        scenery.transform.localPosition = Vector3.zero;

        // Passing true includes inactive children, so anchors on disabled objects are also pointed
        // at Camera.main and work once they are enabled.
        tk2dCameraAnchor[] anchors = scenery.GetComponentsInChildren<tk2dCameraAnchor>(true);

        foreach (tk2dCameraAnchor a in anchors)
        {
            a.AnchorCamera = Camera.main;
        }
    }

    public static ShapeFigure.FigureConstruct GetCurrentStageConstruct()
    {
        // Although static, it reads the stage field through the LostShapes instance's
        // worldManager, so both must be set.
        return GetConstructForStage(LostShapes.GetInstance().worldManager.stage);
    }

    /// <summary>
    /// Stage 3 maps to the gem organizer; any value other than 0 to 3 falls back to the triangle
    /// organizer.
    /// </summary>
    public static ShapesOrganizer GetOrganizerForStage(int stage)
    {
        if(stage == 0)
        {
            return ShapesTriangleOrganizer.triangleOrganizer;
        }
        if (stage == 1)
        {
            return ShapesHexOrganizer.hexOrganizer;
        }
        if (stage == 2)
        {
            return ShapesSquareOrganizer.squareOrganizer;
        }
        if (stage == 3)
        {
            return ShapesGemOrganizer.gemOrganizer;
        }

        return ShapesTriangleOrganizer.triangleOrganizer;
    }

    /// <summary>
    /// Same fallback, e.g. -1 or 4 gives TriDefault, so callers always get one of the four
    /// constructs.
    /// </summary>
    public static ShapeFigure.FigureConstruct GetConstructForStage(int stage)
    {
        if (stage == 0)
        {
            return ShapeFigure.FigureConstruct.TriDefault;
        }
        if (stage == 1)
        {
            return ShapeFigure.FigureConstruct.Hex;
        }
        if (stage == 2)
        {
            return ShapeFigure.FigureConstruct.Square;
        }
        if (stage == 3)
        {
            return ShapeFigure.FigureConstruct.Diamond;
        }

        return ShapeFigure.FigureConstruct.TriDefault;
    }

    /// <summary>
    /// Only writes the preference; the organizer, scenery, panels and stage field change when
    /// InitWorldManager next reads it.
    /// </summary>
    public static void SetDistribution(ShapeFigure.FigureConstruct construct)
    {
        // The construct values follow the stage indices, as GetConstructForStage maps them.
        PlayerPrefs.SetInt(STAGE_KEY, (int) construct);
    } 

    /// <summary>
    /// Values outside the enum, such as a cast 4, give "Shapes".
    /// </summary>
    public static string GetStageName(LostShapes.LostShapeStage stage)
    {
        if (stage == LostShapes.LostShapeStage.Triangle)
        {
            return "Triangle";
        }
        if (stage == LostShapes.LostShapeStage.Hex)
        {
            return "Hex";
        }
        if (stage == LostShapes.LostShapeStage.Square)
        {
            return "Square";
        }
        if (stage == LostShapes.LostShapeStage.Diamond)
        {
            return "Diamond";
        }
        return "Shapes";
    }

    /// <summary>
    /// Because GetConstructForStage only yields the four handled constructs, one branch always
    /// runs; square and diamond sprites are shrunk to 0.9.
    /// </summary>
    public static void SetSecondarySprite(int stage, tk2dSprite sprite)
    {
        ShapeFigure.FigureConstruct construct = GetConstructForStage(stage);

        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "block2n", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "hex2", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Square)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "sq2", 0.9f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "gem3", 0.9f);
        }
    }

    /// <summary>
    /// Same mapping as SetSecondarySprite, with the base sprite names.
    /// </summary>
    public static void SetBaseSprite(int stage, tk2dSprite sprite)
    {
        ShapeFigure.FigureConstruct construct = GetConstructForStage(stage);

        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "block1n", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "hex1", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Square)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "sq1", 0.9f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            SetSprite(sprite, GetSpriteCollection(construct), "gem1", 0.9f);
        }
    }

    /// <summary>
    /// Takes the construct directly, so a value outside the four leaves both sprites untouched.
    /// Names are looked up in each sprite's current collection through the overload without an
    /// atlas.
    /// </summary>
    public static void SetGemSprite(ShapeFigure.FigureConstruct construct, tk2dSprite sprite, tk2dSprite frame)
    {
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            SetSprite(sprite, "triangle", 1.1f);
            SetSprite(frame, "traingle_window_2", 0.9f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            SetSprite(sprite, "diamond1", 1.0f);
            SetSprite(frame, "diamond_window_2", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Square)
        {
            SetSprite(sprite, "gem_square", 1.0f);
            SetSprite(frame, "square_window", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            SetSprite(sprite, "gem_diamond", 1.0f);
            SetSprite(frame, "diamond_frame", 0.9f);
        }
    }

    public static void SetGoldSprite(ShapeFigure.FigureConstruct construct, tk2dSprite sprite, tk2dSprite frame)
    {
        // Differs from SetGemSprite in taking the sprite name from GetGoldSpriteName and, for
        // square, scaling the frame to 0.9.
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            SetSprite(sprite, GetGoldSpriteName(construct), 1.1f);
            SetSprite(frame, "traingle_window_2", 0.9f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            SetSprite(sprite, GetGoldSpriteName(construct), 1.0f);
            SetSprite(frame, "diamond_window_2", 1.0f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Square)
        {
            SetSprite(sprite, GetGoldSpriteName(construct), 0.92f);
            SetSprite(frame, "square_window", 0.9f);
        }
        else if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            SetSprite(sprite, GetGoldSpriteName(construct), 0.92f);
            SetSprite(frame, "diamond_frame", 0.9f);
        }
    }

    public static string GetGoldSpriteName(ShapeFigure.FigureConstruct construct)
    {
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            return "gold_tri";
        }
        else if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            return "hex_gold";
        }
        else if (construct == ShapeFigure.FigureConstruct.Square)
        {
            return "gold_sqr";
        }
        else if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            return "gold_gem";
        }
        // Any other construct uses the triangle name.
        return "gold_tri";
    }

    public static void SetSprite(tk2dSprite sprite, string spriteName, float scale)
    {
        // A null collection makes the other overload keep the sprite's current collection.
        SetSprite(sprite, null, spriteName, scale);
    }

    public static void SetSprite(tk2dSprite sprite, tk2dSpriteCollectionData data, string spriteName, float scale)
    {
        // A null sprite is skipped without error.
        if (sprite != null)
        {
            if (data != null)
                sprite.SetSprite(data, spriteName);
            else
                sprite.SetSprite(spriteName);

            // Replaces the whole local scale with a uniform one, e.g. 0.9 gives (0.9, 0.9, 0.9).
            sprite.gameObject.transform.localScale = scale * Vector3.one;
        }
    }

    public static tk2dSpriteCollectionData GetUICollection()
    {
        // If the asset is missing, Resources.Load returns null and the GetComponent call throws.
        return ((GameObject)Resources.Load("Atlas/UIPalmAtlas/UIPalmAtlas")).GetComponent<tk2dSpriteCollectionData>();
    }

    public static tk2dSpriteCollectionData GetSpriteCollection(ShapeFigure.FigureConstruct construct)
    {
        // Each call loads from Resources; the final return is the triangle atlas fallback.
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            return ((GameObject)Resources.Load("Atlas/Shapes/Shapes")).GetComponent<tk2dSpriteCollectionData>();
        }
        if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            return ((GameObject)Resources.Load("Atlas/ShapesHex/ShapesHex")).GetComponent<tk2dSpriteCollectionData>();
        }
        if (construct == ShapeFigure.FigureConstruct.Square)
        {
            return ((GameObject)Resources.Load("Atlas/ShapesSqr/ShapesSqr")).GetComponent<tk2dSpriteCollectionData>();
        }
        if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            return ((GameObject)Resources.Load("Atlas/ShapesGem/ShapesGem")).GetComponent<tk2dSpriteCollectionData>();
        }

        return ((GameObject)Resources.Load("Atlas/Shapes/Shapes")).GetComponent<tk2dSpriteCollectionData>();
    }

    public static GameObject GetSceneryPrefab(ShapeFigure.FigureConstruct construct)
    {
        // Falls back to the triangle scenery for any other construct.
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            return (GameObject)Resources.Load("Prefabs/SceneryTri");
        }
        if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            return (GameObject)Resources.Load("Prefabs/SceneryHex");
        }
        if (construct == ShapeFigure.FigureConstruct.Square)
        {
            return (GameObject)Resources.Load("Prefabs/ScenerySqr");
        }
        if(construct == ShapeFigure.FigureConstruct.Diamond)
        {
            return (GameObject)Resources.Load("Prefabs/SceneryGem");
        }
        return (GameObject) Resources.Load("Prefabs/SceneryTri");
    }

    public static GameObject GetTutorialPrefab(ShapeFigure.FigureConstruct construct)
    {
        // Tutorial prefabs follow the same mapping and fallback as the scenery.
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            return (GameObject)Resources.Load("Prefabs/TutorialTri");
        }
        if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            return (GameObject)Resources.Load("Prefabs/TutorialHex");
        }
        if (construct == ShapeFigure.FigureConstruct.Square)
        {
            return (GameObject)Resources.Load("Prefabs/TutorialSqr");
        }
        if (construct == ShapeFigure.FigureConstruct.Diamond)
        {
            return (GameObject)Resources.Load("Prefabs/TutorialGem");
        }
        return (GameObject)Resources.Load("Prefabs/TutorialTri");
    }

    public static int GetTextDim(ShapeFigure.FigureConstruct construct)
    {
        // Triangle, Diamond and any other construct give 6; Hex and Square give 4.
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            return 6;
        }
        if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            return 4;
        }
        if (construct == ShapeFigure.FigureConstruct.Square)
        {
            return 4;
        }
        return 6;
    }

    public static Material getFrameMaterial(ShapeFigure.FigureConstruct construct)
    {
        // Materials follow the same four-way mapping with the triangle fallback; a missing asset
        // yields null.
        if (construct == ShapeFigure.FigureConstruct.TriDefault)
        {
            return (Material)Resources.Load("Materials/FrameMatTri");
        }
        if (construct == ShapeFigure.FigureConstruct.Hex)
        {
            return (Material)Resources.Load("Materials/FrameMatHex");
        }
        if (construct == ShapeFigure.FigureConstruct.Square)
        {
            return (Material)Resources.Load("Materials/FrameMatSqr");
        }
        if(construct == ShapeFigure.FigureConstruct.Diamond)
        {
            return (Material)Resources.Load("Materials/FrameMatGem");
        }
        return (Material)Resources.Load("Materials/FrameMatTri");
    }

    public static string GetGoogleLink()
    {
        // Returns a constant string that does not depend on the stage.
        return "http://shapes-store.example/app";
    }

}
