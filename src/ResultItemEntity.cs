/// <summary>
/// One result item: id and name as strings, plus a count.
/// </summary>
public class ResultItemEntity {

	public string itemId;
	public string itemNmae;
	public int num;

}
