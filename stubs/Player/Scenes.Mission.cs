// Stand-in for the legacy Sc04Mission scene (SceneCtrl.actionBtnMenuMission): its controller and the mission menu prefab.
using UnityEngine;

public static partial class Scenes
{
	static partial void Mission()
	{
		Sc04MissionViewCtrl mission = Root("Sc04Mission").AddComponent<Sc04MissionViewCtrl>();
		GameObject menu = PrefabRoot("MissionMenu");
		Fill(menu.AddComponent<MissionMenuCtrl>());
		mission._MissionMenu = Host.Prefab(menu);
		Fill(mission);
	}
}
