/*
 * Holds query results as an in-memory table: DataTable keeps an ordered column list plus rows, and
 * each DataRow is a dictionary keyed by column name.
 */
using System;
using System.Collections.Generic;
using System.Linq;



public class DataRow : Dictionary<string, object> {
	/// <summary>
	/// Reading a missing column returns null instead of throwing, and writing either replaces or
	/// adds the entry.
	/// </summary>
	public object this[string column]
	{
		get { return (ContainsKey(column)) ? base[column] : null; }
		set 
		{ 
			if (ContainsKey(column))
				base[column] = value;
			else
				Add(column, value);
		}
	}
}

public class DataTable {

	public DataTable() {
		Columns = new List<string>();
		Rows = new List<DataRow>();
	}
	
	// We still want strong access by columns and rows without names
	public List<string> Columns { get; set; }
	public List<DataRow> Rows { get; set; }

	public DataRow this[int row] { get { return Rows[row]; } }
	
	public void AddRow(object[] values)
	{
		// Values pair with Columns by index, so Columns must be filled before rows are added; two
		// columns with three values throw.
		if (values.Length != Columns.Count)
			throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
		
		DataRow row = new DataRow();
		
		for (int i = 0; i < values.Length; i++)
			row[Columns[i]] = values[i];
		
		Rows.Add(row);
	}
}
