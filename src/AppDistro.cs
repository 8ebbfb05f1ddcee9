/*
 * In the editor, passes the construct chosen in setWorldConstruct to WorldManager.SetDistribution
 * whenever it differs from the last one applied.
 */
using UnityEngine;

/**
 * 
 * Editor Script only.
 * 
 */
[ExecuteInEditMode]
public class AppDistro : MonoBehaviour {
	public ShapeFigure.FigureConstruct setWorldConstruct;
	public ShapeFigure.FigureConstruct currentConstruct; 
	
	void Update () {
		if (currentConstruct != setWorldConstruct) {
			WorldManager.SetDistribution(setWorldConstruct);
			currentConstruct = setWorldConstruct;
		}
	}
}
