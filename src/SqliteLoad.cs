/*
 * On start, opens unitytest.db and selects every column of table test. It logs the row count, then
 * each row's column:value pairs, reading cells by name in the order of the result's column list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SqliteLoad : MonoBehaviour {


	public TextMesh _LogoText ;

	private bool flg = false ;

	private string connectionString = "URI=file:unitytest.db";

	void Start () {

		//データベース作成
		SqliteDatabase sqlDB = new SqliteDatabase("unitytest.db", false);
		//クエリ文生成
		string query = "select *from test ";
		//SQL実行
		DataTable result = sqlDB.ExecuteQuery(query);

		List<string> colomnNames = result.Columns;
		List<DataRow> rowName = result.Rows;
		Debug.Log (rowName.Count.ToString ());

		foreach(DataRow row in rowName){
			foreach(string colomn in colomnNames ){
				Debug.Log(colomn +":"+ row[colomn].ToString()) ;
			}
		}
		
	}
	

	void Update () {
	
	}
}
