/*
 * Two comparers for ordering Unit_Info. UnitCompareGrade sorts _viewIndex from high to low,
 * UnitCompareIndex sorts it from low to high, and both break ties by ascending _index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;

public class UnitCompareGrade : IComparer<Unit_Info>{
	public int Compare(Unit_Info a, Unit_Info b)
	{
		// The reversed sign gives descending order: a _viewIndex of 3 against 5 returns 1, so 5
		// sorts first.
		if(a._viewIndex < b._viewIndex)
		{
			return 1;
		}
		else if(a._viewIndex > b._viewIndex)
		{
			return -1;
		}
		else
		{
			if(a._viewIndex == b._viewIndex)
			{
				if(a._index > b._index)
				{
					return 1;
				}
				else if(a._index < b._index)
				{
					return -1;
				}
			}
		}
		return 0;
	}         
}
public class UnitCompareIndex : IComparer<Unit_Info>{
	public int Compare(Unit_Info a, Unit_Info b)
	{
		if(a._viewIndex > b._viewIndex)
		{
			return 1;
		}
		else if(a._viewIndex < b._viewIndex)
		{
			return -1;
		}
		else
		{
			if(a._viewIndex == b._viewIndex)
			{
				if(a._index > b._index)
				{
					return 1;
				}
				else if(a._index < b._index)
				{
					return -1;
				}
			}
		}
		return 0;
	}         
}
