/*
 * The intro scene on 4 cores keeps the screen awake, sets LOD 100 and 60 fps, marks the intro
 * played and loads scene 1; on 2 cores ChooseQuality sets LOD 90.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void IntroSetsUpThePhoneAndLoadsTheMenu()
	{
		Fresh.World();
		MainMenu_SC.PlayedIntro = false;
		Host.ProcessorCount = 4;
		Host.Load(0);
		Host.Run(2);
		Assert.Equal(-1, Screen.sleepTimeout);
		Assert.Equal(100, Shader.globalMaximumLOD);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(MainMenu_SC.PlayedIntro);
		Assert.Equal(1, Application.loadedLevel);
		
		Host.ProcessorCount = 2;
		new GameObject("Intro").AddComponent<LevelSkip>().ChooseQuality();
		Assert.Equal(90, Shader.globalMaximumLOD);
	}
}
