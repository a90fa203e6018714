/*
 * Lays out this object's children on a grid, filling _MaxPerLine cells along the chosen direction
 * before starting the next line, optionally sorted by name and optionally centred on the parent.
 * Spacing in local units is the cell size divided by a base of 100, so the default 200 gives 2
 * units.
 */
using UnityEngine;
using System.Collections.Generic;

public class BRGrid : MonoBehaviour {

	public bool _Sorted;
	public bool _PivotCenter;
	public int _MaxPerLine;
	public Arrangement _Arrangement;
	public float _CellWidth = 200f;
	public float _CellHeight = 200f;
	float mBaseCellWidth = 100f;
	float mBaseCellHeight = 100f;
	public enum Arrangement {
		Horizontal,
		Vertical,
	}

	[ContextMenu("Execute")]	
	public virtual void Reposition ()
	{
		Debug.Log("Reposition!");
		Transform myTrans = transform;
		int x = 0;
		int col = 0;
		List<Transform> ChildList = new List<Transform>();
		for (int i=0;i<myTrans.childCount;i++){
			Transform item = myTrans.GetChild(i);
			ChildList.Add(item);
		}

		if (_Sorted) Sort(ChildList);
		Vector3 squareCenter = Vector3.zero;
		if (_PivotCenter){
			float squareWidth = 0;
			float squareHeight = 0;
			// When _MaxPerLine is 0 this division yields infinity, but only the branch for
			// _MaxPerLine greater than 1 reads the result.
			float hegitobildItemRow = (float)ChildList.Count / (float)_MaxPerLine;
			if (_MaxPerLine>1){
				if (_Arrangement == Arrangement.Horizontal){
					squareWidth = _MaxPerLine;
					squareHeight = Mathf.Ceil(hegitobildItemRow);	
				}else 	{
					squareWidth = Mathf.Ceil(hegitobildItemRow);
					squareHeight = _MaxPerLine;
				}
			}else{
				// With _MaxPerLine 1, a horizontal grid is one column and a vertical grid is one
				// row. With 0 or less, lines never wrap, so a horizontal grid becomes one row and
				// a vertical grid one column.
				if ((_Arrangement == Arrangement.Horizontal) == (_MaxPerLine == 1)){
					squareWidth = 1;
					squareHeight = ChildList.Count;	
				}else 	{
					squareWidth = ChildList.Count;
					squareHeight = 1;
				}
			}
			// Example: 5 children, 3 per line, horizontal, 2-unit cells give a 3 by 2 box and a
			// centre offset of (-2, 1), so the children land at x -2, 0, 2 on y 1 and at x -2, 0
			// on y -1.
			squareCenter = new Vector3( -(_CellWidth/mBaseCellWidth)*(squareWidth/2f) + (_CellWidth/mBaseCellWidth)/2f,
			                             (_CellHeight/mBaseCellHeight)*(squareHeight/2f) - (_CellHeight/mBaseCellHeight)/2f ,0);
		}
		for (int i=0,imax = ChildList.Count; i < imax; ++i)
		{
			Transform t = ChildList[i];
			// Each child keeps its own z.
			float z = t.localPosition.z;
			Vector3 pos= Vector3.zero;
			if (_Arrangement == Arrangement.Horizontal)
			{
				pos = new Vector3(_CellWidth/mBaseCellWidth * x + squareCenter.x, -(_CellHeight/mBaseCellHeight) * col + squareCenter.y, z);
			}
			else
			{
				pos = new Vector3(_CellWidth/mBaseCellWidth * col + squareCenter.x, -(_CellHeight/mBaseCellHeight) * x + squareCenter.y, z);
			}
			t.localPosition = pos;
			// x is the slot within the current line and col is the line number; both feed the
			// position computed above.
			if (++x >= _MaxPerLine && _MaxPerLine > 0)
			{
				x = 0;
				++col;
			}
		}
	}
	
	/// <summary>
	/// Sort sort using by Name.
	/// </summary>
	protected static int SortByName(Transform a, Transform b) {return string.Compare(a.name, b.name);}
	
	/// <summary>
	/// Default implementation of the sort function.
	/// </summary>
	
	protected virtual void Sort (List<Transform> list)
	{
		// string.Compare uses culture-sensitive text order, so "Item10" sorts before "Item2".
		list.Sort(SortByName);
	}
}
