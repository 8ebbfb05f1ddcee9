using UnityEngine;
using System.Collections.Generic;

public class InlayLongRun : MonoBehaviour
{



	public string scenarioName = "none";

	/// <summary>
	/// Figures are kept from sliding past this x position.
	/// </summary>
	public Transform leftAnchoir;
	public Transform rightAnchoir;
	public bool longRunMode = false;



	private InlayGamePanel inlayGamePanel;

	public List<ShapeFigure> figuresList = new List<ShapeFigure>();

	// whe can start a new shape
	private bool nextPossible = false;
	private float startTime = 0f;

	void Start()
	{
		inlayGamePanel = GetComponent<InlayGamePanel>();
	}



	/// <summary>
	/// Destroys every figure in the run and restarts the 20 second timer.
	/// </summary>
	public void ResetRun()
	{
		while (figuresList.Count > 0)
		{
			ShapeFigure visFigure = figuresList[0];

			if (visFigure != null)
			{
				// Destroy only takes effect at the end of the frame, so the figure is hidden right
				// away.
				visFigure.gameObject.SetActive(false);
				Destroy(visFigure.gameObject);
			}

			figuresList.RemoveAt(0);
		}

		startTime = Time.time;
		nextPossible = false;
	}



	// Update is called once per frame
	void Update()
	{
		// Figures slide left at half the easy block speed. Each one is pushed back so it never
		// crosses the left anchor or the figure before it.
		if (longRunMode == true)
		{
			// keept track
			ShapeFigure prevShapeFigure = null;

			// calculate if we need to reset start time
			if (Time.time - startTime > 20.0f)
			{
				nextPossible = true;
				startTime = Time.time;
			}

			if (nextPossible == true || figuresList.Count == 0)
			{
				nextPossible = false;
			}

			for (int i = 0; i < figuresList.Count; i++)
			{
				// don't move figures that are completed
				if (figuresList[i].HasBorder() == true && figuresList[i].IsShapeFilled() == false)
				{
					// calculate moving speed here
	
					figuresList[i].transform.Translate(-0.5f * BlocksPanel.BLOCK_SPEED_EASY * Time.deltaTime, 0, 0);

					// control it not to overlap

					// use available space
					if (prevShapeFigure == null)
					{
						// first figure moves only if no space on the left border
						float spaceOnFigure = figuresList[i].GetLeftBorder() - leftAnchoir.position.x;

						if (spaceOnFigure < 0)
						{
							// A negative gap is undone by moving right by exactly the overlap,
							// leaving the figure touching the anchor.
							figuresList[i].transform.Translate(-spaceOnFigure, 0f, 0f);
						}
					}
					else
					{
						// second figure moves only if no space between it and a figure before
						float spaceOnFigure = figuresList[i].GetLeftBorder() - prevShapeFigure.GetRightBorder();

						if (spaceOnFigure < 0)
						{
							// The figure is pushed right so its left border meets the previous
							// figure's right border.
							figuresList[i].transform.Translate(-spaceOnFigure, 0f, 0f);
						}

					}

					prevShapeFigure = figuresList[i];


				}
			}

			// update blocks
			inlayGamePanel.blockPanel.UpdateBlockGeneration();
		}
	}



}
