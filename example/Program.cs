using UnityEngine;

// The start: the host loads the first scene and runs frames
public static class Program
{
	public static void Main()
	{
		Host.Reset();
		Levels.Register();
		Host.Load(System.Environment.GetEnvironmentVariable("LVL") == null ? 0 : 2);
		Host.Run(600);
		Debug.Log("Level " + Application.loadedLevelName);
	}
}
