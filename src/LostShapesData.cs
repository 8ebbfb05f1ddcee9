/*
 * Reads and writes per-shape scores and game settings in PlayerPrefs, storing each shape's score
 * under its name plus "_points". Shape names come from the current ShapesOrganizer or from the
 * organizer for a stage, and maximum points come from ShapesOrganizer, so an organizer must be set
 * before these calls. A zero score marks a shape as not yet completed, and that drives locking,
 * the last active shape and the background colour.
 */
using UnityEngine;

public class LostShapesData  {


    public static void resetData()
    {
		for(int i = 0; i  < ShapesOrganizer.currentOrganizer.GetShapeList().Length; i++)
		{
			LostShapesData.SetPoints(ShapesOrganizer.currentOrganizer.GetShapeList()[i], 0);
		}
		
		resetTutorialDisplay();
    }
    

	//sets points in PlayerPrefs so semi-complete words can exist
	public static void SetShapeListPoints()
	{
		for(int i = 0; i < ShapesOrganizer.currentOrganizer.GetShapeList().Length; i++)
		{
			string shapeName = ShapesOrganizer.currentOrganizer.GetShapeList()[i];
			int maxP = ShapesOrganizer.GetMaxPoints(shapeName);
			// Example: maxP 87 rounds down to 80, and Range(3,7) yields 3 to 6, so 30 to 60 is
			// subtracted and the stored score is 20 to 50.
			PlayerPrefs.SetInt(shapeName+"_points", ((maxP / 10)*10) - (UnityEngine.Random.Range(3,7) * 10));
		}
	}

    public static bool displayFirstTutorial()
    {
        // An unset key reads as 0, so the first call returns true and marks the tutorial as shown.
        bool firstTime = PlayerPrefs.GetInt("tutorial_displayed") == 0;

        if (firstTime == true)
        {
            LostShapesData.tutorialDisplayed();
        }

        return firstTime;
    }
	
	public static void resetTutorialDisplay()
	{
			PlayerPrefs.SetInt("tutorial_displayed", 0);
	}

    public static void tutorialDisplayed()
    {
        PlayerPrefs.SetInt("tutorial_displayed", 1);
    }



    // speed mode: 0 - easy, 1 - medium, 2 - hard
    public static void setSpeedMode(int mode)
    {
        PlayerPrefs.SetInt("speed_mode", mode);
    }

    public static int getSpeedMode()
    {
        return PlayerPrefs.GetInt("speed_mode");
    }



	public static int GetPoints(string shapeName)
	{
		return PlayerPrefs.GetInt(shapeName+"_points");
	}
	
	public static void SetPoints(string shapeName, int points)
	{
		PlayerPrefs.SetInt(shapeName+"_points", points);
	}
	
	public static int GetDiamondsForPoints(string shapeName, int points)
	{
		int maxPoints = ShapesOrganizer.GetMaxPoints(shapeName);
		// With maxPoints 100, a score of 100 or more gives 3, 71 to 99 gives 2, 41 to 70 gives 1,
		// and anything lower gives 0.
		if (points >= maxPoints)
			return 3;
		if (points > (0.7f * maxPoints))
			return 2;
		if (points > (0.4f * maxPoints))
			return 1;
		
		return 0;
	}
	
	public static string GetDiamondsPercentage(LostShapes.LostShapeStage stage)
	{
		ShapesOrganizer org = WorldManager.GetOrganizerForStage((int)stage);
		int diamondInfo = 0;
		int diamondValue = 0;
		for(int i = 0; i < org.GetShapeList().Length; i++) 
		{
			diamondInfo += LostShapesData.GetDiamondsForPoints(org.GetShapeList()[i], GetPoints(org.GetShapeList()[i]));
			diamondValue += 3;
		}
		
		return diamondInfo.ToString()+"/"+diamondValue.ToString();
	}
	
	public static int GetListPoints(LostShapes.LostShapeStage stage)
	{
		ShapesOrganizer org = WorldManager.GetOrganizerForStage((int)stage);
		int listPoints = 0;		
		for(int i = 0; i < org.GetShapeList().Length; i++) 
		{
			listPoints += GetPoints(org.GetShapeList()[i]);
		}
		return listPoints;
	}

	public static bool IsShapeLocked(int num)
	{
		// Shape num stays locked while the shape before it has no score. The first shape is never
		// locked.
		if (num == 0) return false;
		return GetPoints(ShapesOrganizer.currentOrganizer.GetShapeList()[num-1]) == 0;
	}

	public static bool IsUncomplete(ShapeDescriptor shapeDesc)
	{
		if (GetPoints(shapeDesc.shapeName) == 0)
			return true;
		return false;
	}

	public static string GetLastActive()
	{
		for(int j = 0; j < ShapesOrganizer.currentOrganizer.GetShapeList().Length; j ++)
		{
			if (GetPoints(ShapesOrganizer.currentOrganizer.GetShapeList()[j]) == 0)
			{
				return ShapesOrganizer.currentOrganizer.GetShapeList()[j];
			}
		}
		// When every shape has a score, the last shape is returned.
		return ShapesOrganizer.currentOrganizer.GetShapeList()[ShapesOrganizer.currentOrganizer.GetShapeList().Length-1];
	}
	
	public static int GetBackColor(ShapeDescriptor shapeDesc)
	{
		int points = GetPoints(shapeDesc.shapeName);
		int backColor = 0;
		// 0 means no score, 1 means some score, and 2 means at or above the maximum.
		if (points > 0)
			backColor = 1;
		if (points >= ShapesOrganizer.GetMaxPoints(shapeDesc.shapeName))
			backColor = 2;
		return backColor;
	}
    
}
