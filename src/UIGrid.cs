using UnityEngine;
using System.Collections.Generic;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	// Whether the grid will be sorted alphabetically
	public bool _Sorted = false;
	
	// Width of the area covered by a single child, such as a button.
	public float _CellWidth = 200f;

	// Height of the area covered by a single child, such as a button.
	public float _CellHeight = 200f;

	// Maximum children per line. If the value is 2 and you add 3 objects, there will be 2 on the first line, and 1 on the second. If the value is 0, the number of children is unlimited.
	public int _MaxPerLine = 0;

	public Arrangement arrangement= Arrangement.Horizontal; 
	
	/// <summary>
	/// Cell sizes are divided by these, so a 200 cell gives a step of 2 local units.
	/// </summary>
	private float mBaseCellWidth = 100;
	private float mBaseCellHeight = 100;
	/// <summary>
	/// Immediately reposition all children.
	/// </summary>
	[ContextMenu("Execute")]
	public virtual void Reposition ()
	{
		Debug.Log ("Reposition!");
		Transform t = transform;
		int x = 0;
		int y = 0;
		List<Transform> list = new List<Transform>();

		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			list.Add(child);
		}

		if (_Sorted) Sort(list);

		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform child = list[i];
			// Each child keeps its own z.
			float depth = child.localPosition.z;
			
			Vector3 pos = Vector3.zero;
			if (arrangement == Arrangement.Horizontal) {
				// x counts positions along a line and y counts lines going down. With _MaxPerLine
				// 2, the third child lands at (0, -2).
				pos = new Vector3 ((_CellWidth / mBaseCellWidth) * x, -(_CellHeight / mBaseCellHeight) * y, depth);
			} else {
				// Swaps the axes so that lines run as columns.
				pos = new Vector3 ((_CellWidth / mBaseCellWidth) * y, -(_CellHeight / mBaseCellHeight) * x, depth);
			}

			child.localPosition = pos;

			// With _MaxPerLine at 0 or less, x keeps growing and all children stay on one line.
			if (++x >= _MaxPerLine && _MaxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	protected static int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }

	protected virtual void Sort (List<Transform> list)
	{
		list.Sort(SortByName);
	}
}
