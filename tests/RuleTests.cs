// The rules, branches and error paths that the jobs rest on.
using UnityEngine;
using Xunit;

public class RuleTests : Run
{
	[Fact]
	public void Progress_OnlyTheHighestUnlockedLevelUnlocksTheNext()
	{
		PlayerPrefs.SetInt(Constant.level, 3);
		Boot();
		Play(1);
		// With progress at 3, winning level 1 leaves progress at 3.
		WinTwoWaves();
		Assert.True(Shown("LevelComplete"));
		Assert.Equal(3, PlayerPrefs.GetInt(Constant.level));
	}

	[Fact]
	public void ThreeWaveLevels_BringTheThirdWaveBeforeCompleting()
	{
		PlayerPrefs.SetInt(Constant.level, 6);
		Boot();
		Play(6);
		// Level 6 plays at night and has a third wave, which spawns after the second wave instead
		// of the complete dialog.
		Assert.Equal("NightSky", RenderSettings.skybox.name);
		Kill("Enemy1", "Enemy2");
		Do("wait 14.1");
		Assert.False(Shown("Enemy5"));
		Kill("Enemy3", "Enemy4");
		Do("wait 14.1");
		Assert.True(Shown("Enemy5") && Shown("Enemy6") && !Shown("LevelComplete"));
		Kill("Enemy5", "Enemy6");
		Do("wait 3.1");
		Assert.True(Shown("LevelComplete"));
	}

	[Fact]
	public void Unlock_WithTooFewCoinsOpensTheShop_AndOnlyTheNextLockOpensTheDialog()
	{
		// One coin short of the 5000 price.
		PlayerPrefs.SetInt(Constant.PlayerCoins, 4999);
		Do("press Play", "press Episode1", "press Lock3");
		// Lock3 is not the next lock after the highest unlocked level, so it opens no dialog.
		Assert.False(Shown("UnlockDialog"));
		Do("press Lock2", "press Unlock");
		// Without enough coins, Unlock opens the shop and leaves both level and coins unchanged.
		Assert.True(Shown("InAppScreen") && !Shown("UnlockDialog"));
		Assert.Equal((1, 4999), (PlayerPrefs.GetInt(Constant.level), PlayerPrefs.GetInt(Constant.PlayerCoins)));
		Do("press InAppBack");
		Assert.False(Shown("InAppScreen"));
	}

	[Fact]
	public void Kills_CountOnce_AndOnlyBelowZero()
	{
		Play(1);
		Do("send Enemy1 Damage 100");
		// Exactly 100 damage leaves health at 0, which does not count as a kill.
		Assert.Equal(2, Constant.EnemyTaskLevelBase);
		// The 1 takes health below zero and counts once, and the 50 after it does not count again.
		Do("send Enemy1 Damage 1", "send Enemy1 Damage 50");
		Assert.Equal(1, Constant.EnemyTaskLevelBase);
	}

	[Fact]
	public void Smoke_FromHalfHealthForEnemies_And40PercentForThePlayer()
	{
		Play(1);
		var enemy = Get<HealthScript>("Enemy1");
		// Enemy smoke starts at half of 100 health: 49 damage is not enough, while 50 is.
		Do("send Enemy1 Damage 49");
		Assert.False(enemy.SmokeParticle.activeSelf);
		Do("send Enemy1 Damage 1");
		Assert.True(enemy.SmokeParticle.activeSelf);
		// Player smoke starts below 40: 59 damage leaves 41, and 61 leaves 39.
		Do("send Player Damage 59");
		Assert.False(Shown("PlayerSmoke"));
		Do("send Player Damage 2");
		Assert.True(Shown("PlayerSmoke"));
	}

	[Fact]
	public void Drum_HurtsOnlyThePlayer_OncePerTwoSeconds()
	{
		Play(1);
		Do("hit Drum Enemy1 10");
		Assert.False(Shown("Explosion"));
		// Hits at 0, 0 and 1.9 s cost 30 only once. The hit at 2.1 s costs another 30, taking
		// health from 70 to 40.
		Do("hit Drum Player 10", "hit Drum Player 10", "wait 1.9", "hit Drum Player 10");
		Assert.Equal(70, Health("Player"));
		Do("wait 0.2", "hit Drum Player 10");
		Assert.Equal(40, Health("Player"));
	}

	[Fact]
	public void Dents_NeedMinimumForce_AndStopAtMaximumDamage()
	{
		Play(1);
		var body = Get<HealthScript>("Enemy1").NotDestroyedObjects.GetComponent<MeshFilter>().mesh;
		// Force 4 leaves the mesh untouched, while force 100 moves vertex 5 by exactly 0.5, the
		// cap.
		Do("hit Enemy1 Player 4");
		Assert.Equal(new Vector3(0, 0, -1), body.vertices[5]);
		Do("hit Enemy1 Player 100");
		Assert.Equal(0.5f, (body.vertices[5] - new Vector3(0, 0, -1)).magnitude, 3);
	}

	[Fact]
	public void LevelUp_AtTheThreshold_WhichRisesBy150()
	{
		Play(1);
		Constant.PlayerCurrentXP = 40;
		WinTwoWaves();
		// 40 XP against a 100 threshold is saved, and no level up follows.
		Assert.False(Shown("LevelUpDialog"));
		Assert.Equal((40f, 100f), (PlayerPrefs.GetFloat(Constant.XP), PlayerPrefs.GetFloat(Constant.MaxXP)));
		Do("press Restart", "wait 1.5", "press Go");
		Constant.PlayerCurrentXP = 60;
		WinTwoWaves();
		// Reaching the threshold raises the player to level 2, resets XP to 0 and raises the
		// threshold from 100 to 250.
		Assert.True(Shown("LevelUpDialog"));
		Assert.Equal("2", Text("NewPlayerLevel"));
		Assert.Equal((0f, 250f, 2), (PlayerPrefs.GetFloat(Constant.XP), PlayerPrefs.GetFloat(Constant.MaxXP), PlayerPrefs.GetInt(Constant.PlayerLevel)));
		Do("press LevelUpClose");
		Assert.False(Shown("LevelUpDialog"));
	}

	[Fact]
	public void Escape_DoesNothingBeforeTheObjectiveIsClosed()
	{
		// While the objective dialog is open, escape neither pauses nor changes timeScale.
		Do("press Play", "press Episode1", "press Level1", "wait 1.5", "key escape");
		Assert.False(Shown("PauseDialog"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FreeMode_HighScoreRisesOnlyOnceTheRunPassesIt()
	{
		PlayerPrefs.SetInt(Constant.level, 13);
		PlayerPrefs.SetInt(Constant.HighScore, 1);
		Boot();
		Play(13);
		Kill("Enemy1");
		// A saved high score of 1 is matched by the first kill and passed by the second, and the
		// high-score text follows the score.
		Assert.Equal(("1", "1"), (Text("Score"), Text("HighScore")));
		Kill("Enemy2");
		Assert.Equal(("2", "2"), (Text("Score"), Text("HighScore")));
	}
}
