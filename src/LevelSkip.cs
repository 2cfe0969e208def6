/*
 * On start it stops screen sleep, sets quality, plays the intro movie full screen, flags the intro
 * as played and loads scene 1.
 */
using UnityEngine;

using Drakkar;

public class LevelSkip : MonoBehaviour
{
	string expPath;

	string logtxt;
	bool downloadStarted;

	void Start ()
	{
		Screen.sleepTimeout = -1;
		ChooseQuality();

		DDebug.Log("Play Movie");
		Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

		MainMenu_SC.PlayedIntro = true;
		
		Application.LoadLevel(1);
	}
	
	public void ChooseQuality()
	{
		// More than two processor cores allow shader LOD 100, otherwise 90.
		Shader.globalMaximumLOD=SystemInfo.processorCount>2?100:90;
		Application.targetFrameRate=60;
	}
}
