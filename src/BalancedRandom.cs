/*
 * Hands out indexes 0 to max-1 drawn at random from a pool list. Each draw removes the drawn
 * entry, and whenever no copy of that value is left, a full set 0 to max-1 is appended.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalancedRandom {
	
	static bool init;
	static int min;

	static List<int> indexList = new List<int>();

	public BalancedRandom () {
	}
	
	public static void ResetRandomizer() {
		init = true;
	}

	/// <summary>
	/// ResetRandomizer must run before the first call, and max must be at least 1, or indexList is
	/// empty when it is indexed.
	/// </summary>
	public static int Get(int max) {
		if (init) {
			indexList.Clear();
			for (int i=0;i<max;++i) {
				indexList.Add(i);
			}
			init = false;
		}

		int ri = Random.Range(0, indexList.Count);
		int r = indexList[ri];
		indexList.RemoveAt(ri);

		bool needFill = true;
		for (int i=0;i<indexList.Count;++i) {
			if (indexList[i] == r) {
				needFill = false;
				break;
			}
		}		
		if (needFill) {
			for (int i=0;i<max;++i) {
				indexList.Add(i);
			}
		}

		return r;
	}
}
