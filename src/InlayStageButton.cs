/*
 * A stage picker button whose title comes from WorldManager. UpdateStageButton refreshes the
 * stage's diamond percentage and points from saved data. InitStageButton must run first, because
 * it fetches the Przycisk.
 */
using UnityEngine;

public class InlayStageButton : MonoBehaviour {

	public LostShapes.LostShapeStage stage;
	public tk2dTextMesh titleMesh;
	public tk2dTextMesh pointsMesh;
	public tk2dTextMesh diamondsMesh;

	public Przycisk przycisk;


	public void InitStageButton( ){
		titleMesh.text = WorldManager.GetStageName (stage);
		przycisk = GetComponent<Przycisk> ();
	}

	public void UpdateStageButton( ){
		diamondsMesh.text = LostShapesData.GetDiamondsPercentage(stage) + "";
		pointsMesh.text = LostShapesData.GetListPoints(stage) + "";
	}
}
