using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game, run as the host runs it.</summary>
public class JobTests : Play
{
	[Fact]
	public void StartGoesFromIntroThroughTheSplashToTheMainMenu()
	{
		Wait(4);
		Assert.Equal("_Splash", Application.loadedLevelName);
		Assert.InRange(Get<UnityEngine.UI.Image>("ProgressBarFill").fillAmount, 0.3f, 0.7f);
		Wait(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		PlayerPrefs.Save();
		Start();
		Wait(3);
		Assert.Equal(2, PlayerPrefs.GetInt("appStartedNumber"));
	}

	[Fact]
	public void WavesRunToTheLevelWonAndTheNextLevelIsSaved()
	{
		Level(1, 5);
		WinWithBombs();
		Assert.Equal(3, EnemyManager.Instance.currentWave);
		Assert.Contains("levelCompleted", sounds);
		Start();
		Assert.Equal("0", GlobalVariables.levels[5]);
		Assert.Equal("-1", GlobalVariables.levels[6]);
	}
}
