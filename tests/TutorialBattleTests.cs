using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial's battles (J39), on the Player's scenes and taps: a fresh player's first battle, its lessons shown as
// bubbles that wait for the finger (a tap on the bubble, or on the button its arrow points at), played as a player
// aims; then, on from there, the name, the map and the second battle.
public class TutorialBattleTests
{
	static TutorialWindowCtrl Bubble() => (TutorialWindowCtrl)UnityEngine.Object.FindObjectOfType(typeof(TutorialWindowCtrl));

	static string Step() => PlayerPrefs.GetString("tutorialStep");

	static string[] Logged(Server server)
	{
		lock (server.Output) return server.Output.Where(l => l.Contains("tutorialId")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();
	}

	// Plays the battle until done: each new bubble read to its end (its tap button) or answered on the button it
	// points at; between bubbles the girls aim and shoot. Returns the lessons in the order shown (their next steps).
	static List<string> Lessons(Func<bool> done)
	{
		var seen = new List<string>();
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done()) {
			Assert.True(clock.Elapsed.TotalSeconds < 60, "timed out in the lesson after " + string.Join(", ", seen));
			TutorialWindowCtrl bubble = Bubble();
			BattleGameManager battle = BattleTests.Battle();
			if (bubble != null) {
				if (seen.LastOrDefault() != bubble.mNextScene) seen.Add(bubble.mNextScene);
				Host.Run(0.5f);	// it takes taps once it has been seen
				Player.Tap(bubble._BtnTap.activeInHierarchy ? "BtnTap" : bubble.targetBtnList[0].name);
				Host.Run(0.3f);
			} else if (battle != null && battle._teamGirlsCtrl.startFlg) {
				BattleTests.Fight(() => Bubble() != null, 0.5f);
			} else {
				Host.Run(0.1f);
			}
		}
		return seen;
	}

	[Fact]
	public void TheTwoTutorialBattlesTeachTheirLessonsAndLogTheirEnds()
	{
		using (var server = new Server()) {
			OthersTests.NewPlayerAtHome();
			Flow.Tap("BtnSkip");	// the prologue
			// The first battle (the tutorial's own stage of three waves): rotation, shot, reload, dead line, colours,
			// items, a skill on the wave after, and the fever on the boss wave, through the hero's panel.
			List<string> lessons = Lessons(() => Step() == "firstBattleComplete");
			Assert.Equal(new[] { "battleShot", "battleCongratShot", "battleReload", "battleDeadlineLife", "battleColorMatch",
				"battleCongratsColorMatch", "battleItem", "battleSkill", "battleCongratsSkill", "battleFeverDescription",
				"battleFeverDescriptionGauge", "battleFeverReady", "battleCongratsFever", "firstBattleDone" },
				lessons.Where(l => l != "battleColorMatchDescription"));	// a bubble skipped when no kill follows it in 3 s
			Flow.Until(() => Logged(server).Contains("firstBattleComplete"), "the first battle's tutorial-log");

			// On: the prologue's second part, the name, the map's mission and stage, a helper, the team's start.
			Flow.Tap("ResetTouchView");
			Flow.Tap("BtnSkip");
			OthersTests.Bubble("userNameConfirm");
			Flow.Tap("BtnTap");
			Flow.Type("ミライ");
			Flow.Tap("YesButton");
			OthersTests.Bubble("missionFlowStart");
			Flow.Tap("BtnTap");
			OthersTests.Bubble("areaSelection");
			Flow.Tap("BtnMenuMission");
			OthersTests.Bubble("helperSelection");
			Flow.Tap("BtnTap");
			Host.Run(0.5f);
			Flow.Tap("BtnTap");
			Host.Run(1);	// each list slides in before it takes taps
			Flow.Tap("BtnMap");
			Host.Run(1);
			Flow.Tap("BtnMissions");
			Host.Run(1.5f);
			Flow.Tap("BtnStages");
			lessons = Lessons(() => Step() == "secondBattleComplete");
			Assert.Equal(new[] { "helperSelectionSet", "teamSelection", "battleDoYourself", "secondBattleDone" }, lessons);
			Assert.Equal("Sc05Battle", Application.loadedLevelName);
			Flow.Until(() => Logged(server).Contains("secondBattleComplete"), "the second battle's tutorial-log");
		}
	}
}
