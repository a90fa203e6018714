/*
 * Posts a raw SQL string and a table name to the free-sql endpoint, then converts the returned
 * rows into entity lists by table name. getSqlData stores the callback in rj and starts send; the
 * completion handler runs synchronously, with no coroutine, transaction or exceptionFlg check, and
 * always ends with CallBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class BGApi_free_sql:BGApi<BGApi_free_sql> {
	
	private const string URL_FREE_SQL = "free-sql/get-data";
	
	protected OnComplete _CallBack;
	
	private static Dictionary<string,int> response;
	
	public void getSqlData(string sql, string tablename,  OnCallBack callBack = null )
	{
		rj = callBack;
		
		WWWForm imgForm = new WWWForm();
		// The sql text is posted unchanged under sqldatas, with tablename alongside.
		imgForm.AddField("sqldatas",sql);
		imgForm.AddField("tablename",tablename);
		StartCoroutine(send(URL_FREE_SQL, imgForm, OnCompleteFreeSql));
	}
	
	public void OnCompleteFreeSql(IList list)
	{
		// Called directly rather than through StartCoroutine, because the Ex method is a plain
		// void method; the name passed is OnCompleteFreeSql.
		OnCompleteFreeSqlEx(list,System.Reflection.MethodBase.GetCurrentMethod().Name);
	}
	public void OnCompleteFreeSqlEx(IList iList,string methodName)
	{
		Debug.Log ("OnCompleteFreeSqlEx");
		for (int ii = 0; ii < iList.Count; ii++) 
		{
			Debug.Log ("count"+ii);
			//IDictionaryだと型の指定ができないので注意
			if (iList[ii] is IDictionary) {
				IDictionary iDict = (IDictionary)iList[ii];
				// This is a direct string cast, so a table value of another type throws here, and
				// a null value matches no case.
				string table = (string)iDict["table"];
				// Matches exact lowercase table names, and any other name is skipped without
				// error. Each case converts the data list with the entity class whose name mirrors
				// the table, for example m_gun_levels to MGunLevels, and the resulting list stays
				// local to that case.
				switch(table)
				{
				case "m_guns":
					List<MGuns> datas = BaseEntity.convertJsonToData <MGuns> ((IList)iDict["data"]);
					Debug.Log ("n_guns");
					break;
				case "m_gun_levels":
					List<MGunLevels> datas1 = BaseEntity.convertJsonToData <MGunLevels> ((IList)iDict["data"]);
					Debug.Log ("m_gun_lebels");
					break;
				case "m_characters":
					List<MCharacters> datasc = BaseEntity.convertJsonToData <MCharacters> ((IList)iDict["data"]);
					break;
				case "m_character_levels":
					List<MCharacterLevels> datasc1 = BaseEntity.convertJsonToData <MCharacterLevels> ((IList)iDict["data"]);
					break;
				case "m_costumes":
					List<MCostumes> datasco = BaseEntity.convertJsonToData <MCostumes> ((IList)iDict["data"]);
					break;
				case "m_costume_levels":
					List<MCostumeLevels> datasco1 = BaseEntity.convertJsonToData <MCostumeLevels> ((IList)iDict["data"]);
					break;
				case "m_love_levels":
					List<MLoveLevels> datallove = BaseEntity.convertJsonToData <MLoveLevels> ((IList)iDict["data"]);
					break;
				case "m_skills":
					List<MSkills> datassk = BaseEntity.convertJsonToData <MSkills> ((IList)iDict["data"]);
					break;
				case "m_skill_effects":
					List<MSkillEffects> datassk1 = BaseEntity.convertJsonToData <MSkillEffects> ((IList)iDict["data"]);
					break;
				case "m_chapter":
					List<MChapter> datascha = BaseEntity.convertJsonToData <MChapter> ((IList)iDict["data"]);
					break;
				case "m_missions":
					List<MMissions> datamis = BaseEntity.convertJsonToData <MMissions> ((IList)iDict["data"]);
					break;
				case "m_stages":
					List<MStages> datasst = BaseEntity.convertJsonToData <MStages> ((IList)iDict["data"]);
					break;
				case "m_stage_background":
					List<MStageBackground> datasst1 = BaseEntity.convertJsonToData <MStageBackground> ((IList)iDict["data"]);
					break;
				case "m_stage_rewards":
					List<MStageRewards> datasst2 = BaseEntity.convertJsonToData <MStageRewards> ((IList)iDict["data"]);
					break;
				case "m_stage_monsters":
					List<MStageMonsters> datasst3 = BaseEntity.convertJsonToData <MStageMonsters> ((IList)iDict["data"]);
					break;
				case "m_monster_levels":
					List<MMonsterLevels> datasmons = BaseEntity.convertJsonToData <MMonsterLevels> ((IList)iDict["data"]);
					break;
				case "m_monsters":
					List<MMonsters> datasmon = BaseEntity.convertJsonToData <MMonsters> ((IList)iDict["data"]);
					break;
				case "m_items":
					List<MItems> datasitem = BaseEntity.convertJsonToData <MItems> ((IList)iDict["data"]);
					break;
				case "m_law_descriptions":
					List<MLawDescriptions> datasitem2 = BaseEntity.convertJsonToData <MLawDescriptions> ((IList)iDict["data"]);
					break;
				case "m_login_bonuse_items":
					List<MLoginBonuseItems> datasitem3 = BaseEntity.convertJsonToData <MLoginBonuseItems> ((IList)iDict["data"]);
					break;
				case "m_total_bonuses":
					List<MTotalBonuses> datasitem4 = BaseEntity.convertJsonToData <MTotalBonuses> ((IList)iDict["data"]);
					break;
				case "m_weekly_bonuses":
					List<MWeeklyBonuses> datasitem5 = BaseEntity.convertJsonToData <MWeeklyBonuses> ((IList)iDict["data"]);
					break;
				case "m_rank_params":
					List<MRankParams> datasitem6 = BaseEntity.convertJsonToData <MRankParams> ((IList)iDict["data"]);
					break;
				case "m_treasure_boxes":
					List<MTreasureBoxes> datasitem7 = BaseEntity.convertJsonToData <MTreasureBoxes> ((IList)iDict["data"]);
					break;
				case "t_news":
					List<TNews> datasnews = BaseEntity.convertJsonToData <TNews> ((IList)iDict["data"]);
					break;
				case "t_stories":
					List<TStories> datasstori = BaseEntity.convertJsonToData <TStories> ((IList)iDict["data"]);
					break;
				case "t_scenario_lists":
					List<TScenarioLists> datasscenario = BaseEntity.convertJsonToData <TScenarioLists> ((IList)iDict["data"]);
					break;
				case "t_event_stage_monsters":
					List<TEventStageMonsters> Eveemon = BaseEntity.convertJsonToData <TEventStageMonsters> ((IList)iDict["data"]);
					break;
				case "t_event_stages":
					List<TEventStages> Eves = BaseEntity.convertJsonToData <TEventStages> ((IList)iDict["data"]);
					break;
				case "t_event_stage_rewards":
					List<TEventStageRewards> Reaw = BaseEntity.convertJsonToData <TEventStageRewards> ((IList)iDict["data"]);
					break;
				}
			}
		}
		// CallBack runs after the loop whatever tables came back, including when none did.
		CallBack();
	}
}
