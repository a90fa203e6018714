/*
 * Holds session-wide game state in public fields on one object that survives scene loads, covering
 * roster data, the selected team and helper, the current mission or stage, the player, news and
 * banners, login rewards, and a shared error flag. Awake keeps the first instance as the static
 * singleton and removes the component from any later duplicate. GetInstance returns null until the
 * first Awake has run.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour {
    public string _DisplayTitle = string.Empty;
    public string _Version;

    public bool _InitData = false;

    public TeamList _TeamList;
    public TeamList[] _Teams;
    public CharacterEntity[] mCharacter;
    public CharacterEntity[] tCharacterAll;
    public CharacterEntity[] tCharacter;
    public CostumeEntity[] tCostume;

    public CostumeEntity[] masterCostumeList;

    public GunEntity[] masterGunList;
    public GunEntity[] tGun;

    public int _SelectTeamNo;

    public FriendEntity _Helper;
    public CharacterEntity _HelperCharacterEntity;
    public bool _IsHelperFriend = false;



    public MissionEntity _Mission;
	public MStages _Stage;
	public TEventStages _EventStage;
	public bool _isEventStage = false;
    public PlayerEntity _Player;
    public BattleGameManager.GAME_LEVEL _GameLevel;

    public System.Collections.Generic.List<TNews> _NewsList;
    public Sprite[] _BannerImage;
    public bool _isNewsChecked = false;
    public LogInBonusEntity _LoginBonusEntity;
    public bool _HasLoginBonus = false;
    public bool _HasFriendPointGot = false;
    public int _FriendPointGot;
    
    public bool _isCommonErrorCallBack = false;
    
    public TutorialManager _TutorialManager;

    private static GameMgr instance;
    
    void Awake()
    {
        if (instance == null)
        { 
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy(this) removes only this component, so a duplicate's GameObject stays in the
            // scene.
            Destroy(this);
            
        }
    }

    public static GameMgr GetInstance()
    {
        return instance;
    }

}
