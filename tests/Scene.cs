using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene of the example's, cleared PlayerPrefs and an unpaid store,
/// and plays it through the example's commands; logs holds what the game logged.
/// </summary>
public abstract class Scene : IDisposable
{
	protected readonly List<string> logs = new List<string>();

	protected Scene()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		CodelessIAPStoreListener.Instance.GetProduct("no_ads").hasReceipt = false;
		Application.logMessageReceived += Log;
		Program.Load();
	}

	public void Dispose() => Application.logMessageReceived -= Log;

	void Log(string message, string stackTrace) => logs.Add(message);

	protected static GameController Game => GameObject.Find("GameController").GetComponent<GameController>();
	protected static PlayerController Player => Game._PC;
	protected static void Frames(int count) => Program.Run("frames " + count);
	protected static void Click(string target, string method) => Program.Run("click " + target + " " + method);
	protected static void Tap() => Click("GameController", "hideTutorPanel");

	/// <summary>Taps, then plays until the player drops out of view.</summary>
	protected static void FallOut()
	{
		Tap();
		for (int i = 0; i < 2000 && !Game.PanelRestart.activeSelf; i++) Frames(1);
		Assert.True(Game.PanelRestart.activeSelf);
	}
}
