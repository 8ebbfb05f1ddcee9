/*
 * Draws random values from a pool that InitDice fills, removing each drawn value. InitDice must
 * run before any roll, since GetRollByIdx reads the base set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JustDice<T>
{
	private T[] diceBaseSet;
	private List<T> resultList = new List<T>();

	public JustDice()
	{
	}
	
	public void InitDice(T[] diceBaseSet)
	{
		this.diceBaseSet = diceBaseSet;
	
		resultList.Clear();
		resultList.AddRange (this.diceBaseSet);
	}
	
	public T GetIdxValue(int idx)
	{
		return resultList[idx];
	}
	
	public int GetRandomIdx()
	{
		return UnityEngine.Random.Range(0, resultList.Count);
	}
	
	public T GetNextRoll()
	{
		int index = this.GetRandomIdx();		  
	  	return GetRollByIdx (index);
	}
	
	public T GetRollByIdx(int idx)
	{
		T resltVal = resultList [idx];
		resultList.RemoveAt (idx);
		
		// The pool refills as soon as any base value has no copy left. With base {A,B,C}, drawing
		// B leaves {A,C}, so the pool becomes {A,C,A,B,C}.
		for(int i = 0; i < diceBaseSet.Length; i++)
		{
			bool exists = false;
			
			// see if it's already in temporal list
			foreach(var t in resultList)
			{
				if(t.Equals(diceBaseSet[i]))
				{
					exists = true;
					break;
				}
			}
			
			if(exists == false)
			{
				// best time to reset numbers list
				resultList.AddRange (diceBaseSet);
				break;
			}
			
		}
		
		return resltVal;
	}
	
}
