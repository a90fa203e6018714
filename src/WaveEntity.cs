/// <summary>
/// Wave entity.
/// ウェーブのEntity
/// </summary>
public class WaveEntity : EntityBase {
	public int waveId;
	public int monsterId;
	public int positionX;
	public int positionY;
	public int hp;
	public int level;
	public int type;
	public int speed;
	public int color;
	/// <summary>
	/// isBoss and the has flags below are ints, not bools, so callers compare them as numbers.
	/// </summary>
	public int isBoss;
	public int hasSkill;
	public int hasFever;
	public int hasCoin;
	public int mTreasureBoxesId;
	
}
