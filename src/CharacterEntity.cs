/*
 * Combines one team member's character, gun and costume into a single object, with six parallel
 * static tables of fixed per-character display text. getLeaderSkillName reads the skill name from
 * the costume's master record. UpdateGunData and UpdateCosData refresh the held gun and costume by
 * id from the lists returned by GameCtrl.GetInstance(). Clone copies a whole entity, including
 * team placement. CloneParam copies only the character's stats and gun.
 */
using System;

public class CharacterEntity : EntityBase {
    public int tTeamMembersId;
    public int tCharactersId;
    public int mCharactersId;
    public string mCharactersName;
    public int tCharactersLevel;
    public int tCharactersExp;
    public int mCharacterLevelsMaxExp;
    public int tCharactersAttack;
    public int tCharactersLoveLevel;
    public int tCharactersLoveExp;
    public int mLoveLevelsMaxExp;
    public int mCharactersMGunTypesId;
    /// <summary>
    /// Both Clone and CloneParam assign this reference directly, so the source and the copy share
    /// one GunEntity object, and a change made through either shows in both.
    /// </summary>
    public GunEntity gunEntity;
    /// <summary>
    /// Unlike the gun, Clone copies into this entity's own CostumeEntity instance, creating one
    /// when the field is null.
    /// </summary>
    public CostumeEntity costumeEntity;
    public int tTeamMembersTTeamId;
    public int tTeamMembersPosition;
    public int tTeamMembersIsLeader;
    public int tTeamMembersIsHelper;
    public int tCharactersUnlocked;
    /// <summary>
    /// Neither Clone nor CloneParam touches isLevelUp, isLoveLevelUp, the two before-level fields
    /// or tCharactersSkillGauge, so a copied entity keeps its own values for these.
    /// </summary>
    public bool isLevelUp;
    public bool isLoveLevelUp;
    public int beforeLevelUpLevel;
    public int beforeLoveLevelUpLevel;
    public int tCharactersSkillGauge;

    /// <summary>
    /// The static tables here each hold six entries and line up by position, so the same index
    /// picks one character's entry in every table.
    /// </summary>
    public static string[] skillName = {
        "ダブル",
        "キュア\t",
        "ブラックホール",
        "ワールド",
        "チェンジ",
        "バーストブレイク",
    };
    public static string[] skillDescription = {
        "銃弾数が二倍に増える",
        "聖なる光により体力を回復",
        "ブラックホールを出現させ、敵を消滅",
        "時間を止めて相手の動きを封じる",
        "チームを切り替える",
        "敵全体を後方までのけぞらせる",
    };
    public static string[] charaNameYomi = {
        "にしのえみか",
        "たちばなせりな",
        "あやせゆり",
        "かんざきさくら",
        "しいなみずき",
        "はせがわれん",
    };
    public static string[] height = {
        "160cm",
        "157cm",
        "170cm",
        "155cm",
        "145cm",
        "165cm"
    };
    public static string[] dislike = {
        "そんなのないよ！",
        "おばけ",
        "弓道以外のスポーツ",
        "電車",
        "気持ち悪いもの",
        "カエル"
    };
    public static string[] like = {
        "クレープ",
        "オムライス",
        "魚介類",
        "和菓子",
        "お菓子",
        "なんでも！"
    };

    /// <summary>
    /// Each entry begins with a folder number equal to its index plus one; for example, index 2
    /// holds the entry under folder 3.
    /// </summary>
    public static string[] characterResorce = {
        "1/00_emika",
        "2/00_serina",
        "3/00_yuri",
        "4/00_sakura",
        "5/00_mizuki",
        "6/00_ren"
    };

    /// <summary>
    /// Some entries contain a \r\n pair, which breaks the text onto a second line when shown.
    /// </summary>
    public static string[] profileText = {
        "アハッ★今日もばっちり決まってる！",
        "今日は占い１位だったから\r\n大丈夫・・・多分",
        "足手まといと判断したら\r\n置いていくからな！",
        "静かにしてくださる？\r\nお茶が不味くなってしまいますわ",
        "お菓子くれないなら\r\nちょこたんのエサにしてやるの〜",
        "よし!次の必殺技の名前は\r\n野菜シリーズでいこう!"
    };

    // スキル名取得
    public string getLeaderSkillName() {
        string strName = string.Empty;

        // Looks up the master costume by the held costume's mCostumesId, so costumeEntity must be
        // set before the call or it throws; the result is that record's mSkillEffectsName with
        // surrounding whitespace trimmed.
        DataCtrl dc = new DataCtrl();
        CostumeEntity mCosEntity = dc.getMasterCostumes(costumeEntity.mCostumesId);

        //name
        strName = mCosEntity.mSkillEffectsName.Trim();

        return strName;
    }

    // 銃データの更新
    public void UpdateGunData()
    {
        // With no gun held there is no id to match, so the entity is left as it is.
        if (gunEntity == null) {
            return;
        }
        // A null list also ends the method early, and the held gun keeps its previous values.
        GunEntity[] gunData = GameCtrl.GetInstance().getTGun();
        if (gunData == null) {
            return;
        }

        // Takes the first entry whose tGunsId matches and copies it into the existing gunEntity
        // through its Clone method instead of reassigning the field; with no match nothing
        // changes.
        for (int i = 0; i < gunData.Length; i++) {
            if (gunEntity.tGunsId == gunData[i].tGunsId) {
                gunEntity.Clone(gunData[i]);
                break;
            }
        }
    }

    // 衣装データの更新
    public void UpdateCosData()
    {
        // Mirrors UpdateGunData: it returns early on a missing costume or a null list, and
        // otherwise clones the first entry of GameCtrl's costume list whose tCostumesId matches.
        if (costumeEntity == null) {
            return;
        }
        CostumeEntity[] costumeData = GameCtrl.GetInstance().getTCos();
        if (costumeData == null) {
            return;
        }

        for (int i = 0; i < costumeData.Length; i++) {
            if (costumeEntity.tCostumesId == costumeData[i].tCostumesId) {
                costumeEntity.Clone(costumeData[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Copies team placement and character data from data; a null argument leaves this entity
    /// unchanged.
    /// </summary>
    public void Clone(CharacterEntity data)
    {
        if (data == null) {
            return;
        }

        tTeamMembersId = data.tTeamMembersId;
        tCharactersId = data.tCharactersId;
        mCharactersId = data.mCharactersId;
        mCharactersName = data.mCharactersName;
        tCharactersLevel = data.tCharactersLevel;
        tCharactersExp = data.tCharactersExp;
        mCharacterLevelsMaxExp = data.mCharacterLevelsMaxExp;
        tCharactersAttack = data.tCharactersAttack;
        tCharactersLoveLevel = data.tCharactersLoveLevel;
        tCharactersLoveExp = data.tCharactersLoveExp;
        mLoveLevelsMaxExp = data.mLoveLevelsMaxExp;
        mCharactersMGunTypesId = data.mCharactersMGunTypesId;
        gunEntity = data.gunEntity;
        // A costume object is created first so that the copy below has a target; if data has no
        // costume, this entity's costume, new or existing, keeps its own values and is not
        // cleared.
        if (costumeEntity == null)
        {
            costumeEntity = new CostumeEntity();
        }
        if (data.costumeEntity != null) {
            costumeEntity.Clone(data.costumeEntity);
        }
        tTeamMembersTTeamId = data.tTeamMembersTTeamId;
        tTeamMembersPosition = data.tTeamMembersPosition;
        tTeamMembersIsLeader = data.tTeamMembersIsLeader;
        tTeamMembersIsHelper = data.tTeamMembersIsHelper;
        tCharactersUnlocked = data.tCharactersUnlocked;
    }

    /// <summary>
    /// Copies only stats, gun and unlock state, leaving tTeamMembersId, tCharactersId, the team id,
    /// position, leader and helper flags and the costume as they were; there is no null check, so a
    /// null data throws.
    /// </summary>
    public void CloneParam(CharacterEntity data)
    {
        mCharactersId = data.mCharactersId;
        mCharactersName = data.mCharactersName;
        tCharactersLevel = data.tCharactersLevel;
        tCharactersExp = data.tCharactersExp;
        mCharacterLevelsMaxExp = data.mCharacterLevelsMaxExp;
        tCharactersAttack = data.tCharactersAttack;
        tCharactersLoveLevel = data.tCharactersLoveLevel;
        tCharactersLoveExp = data.tCharactersLoveExp;
        mLoveLevelsMaxExp = data.mLoveLevelsMaxExp;
        mCharactersMGunTypesId = data.mCharactersMGunTypesId;
        gunEntity = data.gunEntity;
        tCharactersUnlocked = data.tCharactersUnlocked;
    }
}
