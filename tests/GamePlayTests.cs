using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GamePlayTests : EngineTest
{
	private readonly ITestOutputHelper output;

	public GamePlayTests(ITestOutputHelper output)
	{
		this.output = output;
	}

	[Fact]
	public void Probe()
	{
		PlayerPrefs.SetInt("LevelToLoad", 3);
		PrefsWriter.SetValueCS("noob at device", false);
		Load("GamePlay");
		output.WriteLine(Run("show"));
		Run("ButtonRestart OnMouseUpAsButton");
		Run("wait 1");
		output.WriteLine("----");
		output.WriteLine(Run("show"));
		output.WriteLine(Run("prefs"));
	}
}
