using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial's last part (J39): her gun and costume changed, then the team edited, to the tutorial's end, on the
// Player's scenes and taps against the stand-in server.
public class TutorialTeamTests
{
	// The bubble before the step next (OthersTests.Bubble), once its targets stand in front of its cover; its pages
	// read with taps on it (a bubble without a target closes with its last page).
	static void Read(string next)
	{
		OthersTests.Bubble(next);
		TutorialWindowCtrl w = UnityEngine.Object.FindObjectsOfType(typeof(TutorialWindowCtrl)).Cast<TutorialWindowCtrl>().First(b => b.mNextScene == next);
		Flow.Until(() => w == null || w.targetBtnList.All(t => t == null || t.transform.position.z < w._Block.transform.position.z), "the targets before " + next);
		while (w != null && w._BtnTap.activeInHierarchy) Flow.Tap("BtnTap");
	}

	[Fact]
	public void TheLastPartChangesHerGunAndCostumeEditsTheTeamAndCompletesTheTutorial()
	{
		using (var server = new Server()) {
			// What the earlier steps gave: girl 1 with her teams (OldPhone), the second battle's girl 2, the gun and
			// costume gachas' picks; this phone takes the player over and resumes her tutorial after the gachas.
			string[] code = Flow.OldPhone(server);
			object[] who = { "id", Flow.User, "uuid", Flow.ServerScalar(server, "SELECT uuid FROM t_users WHERE id = ?", Flow.User) };
			Flow.Post(server, "battle/new-character", who.Concat(new object[] { "characterId", 2 }).ToArray());
			Flow.Post(server, "character/gun-add", who.Concat(new object[] { "gunParam", "[{\"m_guns_id\":7,\"level\":1,\"level_max\":30}]" }).ToArray());
			Flow.Post(server, "character/costume-add", who.Concat(new object[] { "costumeParam", "[{\"m_costumes_id\":10,\"level\":1}]" }).ToArray());
			string dir = Flow.Migrate(server, code);
			PlayerPrefs.SetInt("MobileChangeFlg", 0);
			PlayerPrefs.SetInt(TutorialManager.TUTORIAL_COMPLETE_FLG, 0);
			PlayerPrefs.SetString("tutorialStep", "gachaComplete");
			OthersTests.Restart(dir);
			Flow.Tap("BtnMoveHome");

			Read("teamDescription");
			Flow.Tap("BtnMenuTeam");
			Read("teamGunChangeInfo");
			Read("teamGunChangeButton");
			Flow.Tap("info");	// girl 1's detail
			Read("teamGunChangeSelect");
			Flow.Tap("BtnGun");
			Read("teamGunChangeOkBack");
			TeamTests.Tap("GunIcon(Clone)#2");	// gun 7, the one she is not holding
			Read("teamGunComplete");
			Flow.Tap("Header/BackBtn");
			Read("teamCostumeChangeButton");
			Read("teamCostumeChangeFlick");
			Flow.Tap("BtnCos");
			Read("teamCostumeChangeOkBack");
			Assert.True(Player.Flick("Rotate", "left"));	// costume 10 to the front
			Read("teamCostumeComplete");
			Flow.Tap("Header/BackBtn");
			Read("teamCostumeBackToTop");
			Read("teamCompleteAlert");
			Flow.Tap("Header/BackBtn");
			Read("teamCompleteGetMenu");
			Assert.Equal("teamGunCostumeChangeComplete", PlayerPrefs.GetString("tutorialStep"));
			Read("teamCompleteMoveHomeConfirm");
			Flow.Tap("Header/BackBtn");
			Read("teamEditFlowStart");
			Flow.Tap("YesButton");	// the team saved, home again
			Read("teamAddFlowStart");
			Flow.Tap("BtnMenuTeam");
			Read("teamAddMemberTry");
			Read("teamAddMemberComplete");
			TeamTests.Drag("CharacterFrame#2", "CharaFrame(Clone)#3");	// girl 2 onto slot 2
			Read("teamChangePositionDescriptionSlot");
			Read("teamChangePositionTry");
			Read("teamChangePositionComplete");
			TeamTests.Drag("CharaFrame(Clone)#3", "CharaFrame(Clone)#5");	// and on to slot 4
			Read("teamLeaderSelectGirl");
			Read("teamLeaderIcon");
			TeamTests.Tap("CharaFrame(Clone)#5");
			Read("teamLeaderComplete");
			Flow.Tap("LeaderBtn");
			Read("teamRemoveMemberSelectGirl");
			Read("teamRemoveMemberIcon");
			TeamTests.Tap("CharaFrame(Clone)#1");	// girl 1, no longer the leader
			Read("teamRemoveMemberIconConfirm");
			Flow.Tap("RemoveBtn");
			Read("teamRemoveMemberComplete");
			Flow.Tap("YesButton");
			Read("teamEditCompleteMoveHome");
			Read("teamEditCompleteMoveHomeCancel");
			Flow.Tap("Header/BackBtn");
			Read("tutorialComplete");
			Flow.Tap("NoButton");	// home unsaved, as the bubble points
			Read("");
			Flow.Until(() => OthersTests.Popup().Contains("チュートリアルクリア"), "the reward notice");

			Assert.Equal("allComplete", PlayerPrefs.GetString("tutorialStep"));
			Assert.Equal(1, PlayerPrefs.GetInt(TutorialManager.TUTORIAL_COMPLETE_FLG));
			Assert.False(GameCtrl.GetInstance()._IsTutorial);
			string[] logs;
			lock (server.Output) logs = server.Output.Where(l => l.Contains("tutorialId")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();
			Assert.Equal(new[] { "teamGunCostumeChangeComplete", "allComplete", "allComplete" }, logs);
			Assert.Equal(1L, Flow.ServerScalar(server, "SELECT COUNT(*) FROM t_present_box_items WHERE user_id = ? AND present_message = 'チュートリアル報酬'", Flow.User));
			Assert.Equal(Flow.ServerScalar(server, "SELECT id FROM t_guns WHERE user_id = ? AND m_guns_id = 7", Flow.User),
				Flow.ServerScalar(server, "SELECT t_guns_id FROM t_characters WHERE user_id = ? AND m_chara_id = 1", Flow.User));
		}
	}
}
