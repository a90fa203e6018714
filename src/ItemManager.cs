/*
 * Spawns item drops where a monster died: type 1 every time, plus type 0 and type 2 each by a
 * percentage roll. Each drop is an instance of the item prefab, whose first child's Item is set up
 * and which is placed under itemParent. Base percentages come from settings on normal or zero
 * level; other levels use lower values.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
	float BASE_PERCENTAGE_COIN = 50;
	float BASE_PERCENTAGE_PIECE = 50;
	float BASE_PERCENTAGE_DIAMOND = 30;

	public BattleGameManager _battleGameManager;
	public GameObject itemObj;
	public GameObject itemParent;

	float countToSkill = 4;

	Vector3 deadMonsterPosition;

	float numOfCharacters;
	float numOfMonsters;

	void Start()
	{

	}

	void settingPercentages()
	{
		ParamSettingCtrl animationSpeedCtrl = GetComponent<ParamSettingManager>()._paramSettingCtrl;

		// Level 0 or NORMAL takes all three rates from ParamSettingCtrl. Other levels set type 0
		// to 10 and type 2 to 0, and leave the coin rate unchanged.
		if ((int)_battleGameManager.level == 0 || _battleGameManager.level == BattleGameManager.GAME_LEVEL.NORMAL)
		{
			BASE_PERCENTAGE_COIN = animationSpeedCtrl.PERCENT_COIN;
			BASE_PERCENTAGE_PIECE = animationSpeedCtrl.PERCENT_PIECE;
			BASE_PERCENTAGE_DIAMOND = animationSpeedCtrl.PERCENT_DIAMOND;
		}
		else
		{
			BASE_PERCENTAGE_PIECE = 10;
			BASE_PERCENTAGE_DIAMOND = 0;
		}
	}

	public void itemProduceCheck(GameObject pObj)
	{
	}

	public void createItems(float pBonusPercentage, Vector3 pDeadMonsterPosition)
	{
		instantiateItems(1, pDeadMonsterPosition);
		
		// The bonus adds to each base rate, so base 50 + bonus 10 rolls against 60.
		if (randomMethod(BASE_PERCENTAGE_PIECE +  pBonusPercentage))
		{
			instantiateItems(0, pDeadMonsterPosition);
		}

		if (randomMethod(BASE_PERCENTAGE_DIAMOND + pBonusPercentage))
		{
            instantiateItems(2,  pDeadMonsterPosition);
		}
	}

	bool randomMethod(float pPercentage)
	{
		// Integer bounds pick the int overload, which returns 0 to 99. The roll passes when it is
		// at or below the percentage, so 50 passes 51 of 100 values, and any value of 99 or more
		// always passes.
		float number = UnityEngine.Random.Range(0, 100);
		if (number <= pPercentage)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void instantiateItems( int pItemType,Vector3 pDeadMonsterPosition)
	{
		// Integer bounds give a starting speed factor of 2, 3 or 4.
		float value = UnityEngine.Random.Range(2, 5);

		GameObject itemInstance = (GameObject)Instantiate(itemObj, pDeadMonsterPosition, itemObj.transform.rotation);

		itemInstance.transform.GetChild(0).gameObject.GetComponent<Item>().initValue(pItemType, value);
		itemInstance.transform.parent = itemParent.transform;
	}
	
	public void instantiateTreasureBoxes(MTreasureBoxes pMTreasureBox, Vector3 pDeadMonsterPosition)
	{
		float value = UnityEngine.Random.Range(2, 5);
		
		GameObject itemInstance = (GameObject)Instantiate(itemObj, pDeadMonsterPosition, itemObj.transform.rotation);
		
		// Type 3 marks the drop as a treasure box and passes its box data.
		itemInstance.transform.GetChild(0).gameObject.GetComponent<Item>().initValue(3, value, pMTreasureBox);
		itemInstance.transform.parent = itemParent.transform;
	}

	public void setNumOfCharacters(int pNumber)
	{
		numOfCharacters = (float)pNumber;
	}
	
	public void setNumOfMonsters(int pNumber)
	{
		numOfMonsters = (float)pNumber;
	}
	
	public float getPercentageOfSkillItem()
	{
		float percentage = numOfCharacters * countToSkill / numOfMonsters;

		percentage = 0.8f;
		return percentage;
	}
	public float getPercentageOfFeverItem()
	{
		float percentage = countToSkill / numOfMonsters;

		percentage = 0.5f;
		return percentage;
	}
}
