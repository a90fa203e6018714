// Stand-in for the Sc03Demo scene (GameCtrl._isDemo): the demo controller in story mode, playing story 1 in a loop.
using UnityEngine;

public static partial class Scenes
{
	static partial void Demo()
	{
		Sc03DemoViewCtrl demo = Root("Sc03Demo").AddComponent<Sc03DemoViewCtrl>();
		demo.storyId = 1;
		demo._Story = StoryPrefab();
		Fill(demo);
	}
}
