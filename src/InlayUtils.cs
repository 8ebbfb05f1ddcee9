/*
 * Selection-sorts the two parallel arrays in place by ascending points, moving each id with its
 * points, and returns the same ids array.
 */
using UnityEngine;

public class InlayUtils {

	// absolute primitive ordering
	public static int[] sortListByPoints(int[] ids, int[] points)
	{
		int minVal = 0;
		int minPos = 0;

		for (int j = 0; j < ids.Length - 1; j++)
		{
			for (int i = j; i< ids.Length; i++)
			{
				// Each pass starts the minimum at position j, then scans the rest.
				if (i == j)
				{
					minVal = points[i];
					minPos = i;
				}
				else
				{
					if (points[i] < minVal) {
						minVal = points[i];
						minPos = i;
					}
				}
			}

			int bufId = ids[j];
			int bufPoint = points[j];

			ids[j] = ids[minPos];
			points[j] = points[minPos];

			ids[minPos] = bufId;
			points[minPos] = bufPoint;
		}


		return ids;
	}
	

}
