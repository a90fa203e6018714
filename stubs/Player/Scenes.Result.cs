// Stand-in for the legacy Sc06Result scene (no code loads it): its controller and the result panel with its OK button.
using UnityEngine;

public static partial class Scenes
{
	static partial void Result()
	{
		Sc06ResultViewCtrl result = Root("Sc06Result").AddComponent<Sc06ResultViewCtrl>();
		result._Result = Child("Result", result.transform);
		ResultMenuCtrl menu = result._Result.AddComponent<ResultMenuCtrl>();
		menu._BtnOk = Button(Child("BtnOk", result._Result.transform), null);
		Fill(menu);
	}
}
