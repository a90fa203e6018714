using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootSceneMovesOnToTheSplash()
	{
		Game.Start();
		Game.Until(() => Application.loadedLevelName == "Sc01Splash", 2, "Sc01Splash");
	}
}
