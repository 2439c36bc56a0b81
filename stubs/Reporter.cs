// Stands in for Reporter, the on-screen log viewer: it keeps the game's log messages, and each draw writes
// those not drawn yet to the console, the stand-in's screen.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	List<string> logs = new List<string>();
	int drawn;

	void Awake()
	{
		Application.logMessageReceived += (message, stackTrace) => logs.Add(message);
	}

	public void OnGUIDraw()
	{
		for (; drawn < logs.Count; drawn++) System.Console.WriteLine("log: " + logs[drawn]);
	}
}
