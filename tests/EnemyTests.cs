/*
 * Checks each enemy type's rules through the Play helpers. Each test opens a level with waves
 * turned off so that only the enemies it spawns at field coordinates are present. It then taps,
 * slides or waits in game seconds, and checks public Enemy fields, animator state names and the
 * recorded sounds.
 */
using UnityEngine;
using Xunit;

/// <summary>Each enemy type's tap and slide rules, shields, levitation and speed changes.</summary>
public class EnemyTests : Play
{
	[Fact]
	public void ATapKillsARegularAndASlideKillsEveryOneItCrosses()
	{
		Level(1, 5, waves: false);
		Enemy tapped = Spawn(Enemy.Type.Regular, 0, 3);
		Tap(tapped);
		Assert.True(tapped.enemyDestroyed);
		Assert.Equal("Destroy", State("Regular(Clone)/ObjectToDisable/AnimationHolder"));
		// Both enemies sit on y 0, at x -1 and x 1, so the slide from (-2, 0) to (2, 0) crosses
		// both of them.
		Enemy left = Spawn(Enemy.Type.Regular, -1, 0), right = Spawn(Enemy.Type.Regular, 1, 0);
		Slide(-2, 0, 2, 0);
		Assert.True(left.enemyDestroyed && right.enemyDestroyed);
		Wait(1);
		Assert.False(tapped.gameObject.activeSelf);
	}

	[Fact]
	public void ArmourGoesWithATapNotASlideAndASecondTapKills()
	{
		Level(2, 20, waves: false);
		Enemy armor = Spawn(Enemy.Type.Armor, 0, 1);
		Tap(armor);
		Assert.Equal(1, armor.health);
		Assert.True(armor.stopMoving);
		// The first tap sets stopMoving, and it is cleared again within 0.6 seconds.
		Wait(0.6f);
		Assert.False(armor.stopMoving);
		// The slide runs level through the armoured enemy's current y, so it does cross it; it
		// must still leave the enemy alive.
		Slide(-1.5f, armor.transform.position.y, 1.5f, armor.transform.position.y);
		Assert.False(armor.enemyDestroyed);
		Tap(armor);
		Assert.True(armor.enemyDestroyed);
	}

	[Fact]
	public void AnUpwardSlideStripsTheTrashCanAndASidewaysOneTheSkate()
	{
		Level(2, 20, waves: false);
		Enemy driver = Spawn(Enemy.Type.Driver, -1, 1), liquid = Spawn(Enemy.Type.Liquid, 1, 1);
		// A sideways slide across the driver at x -1 leaves its health at 2. Only the upward slide
		// that follows takes it down to 1.
		Slide(-2, 0.8f, 0, 0.8f);
		Assert.Equal(2, driver.health);
		Slide(-1, -1, -1, 2);
		Assert.Equal(1, driver.health);
		Assert.Equal("EnemyTrashRemove", State("Driver(Clone)/ObjectToDisable/AnimationHolder"));
		// The liquid enemy reverses the driver's rule: an upward slide leaves its health at 2, and
		// a sideways slide takes it to 1 and sets its speed to 0.75.
		Slide(1, -1, 1, 2);
		Assert.Equal(2, liquid.health);
		Slide(0, liquid.transform.position.y, 2, liquid.transform.position.y);
		Assert.Equal(1, liquid.health);
		Assert.Equal(0.75f, liquid.speed);
		Tap(driver);
		Assert.True(driver.enemyDestroyed);
	}

	[Fact]
	public void AProtectorShieldsTheOthersUntilItIsStripped()
	{
		Level(3, 20, waves: false);
		Enemy protector = Spawn(Enemy.Type.Protector, 1, 4), regular = Spawn(Enemy.Type.Regular, -1, 4);
		// One stripped before it casts leaves the count as it was.
		Enemy early = Spawn(Enemy.Type.Protector, 0, 5);
		Tap(early);
		Tap(early);
		// After 3.3 seconds the protector spawned first has cast its shield. The stripped one does
		// not add to the count, so numberOfProtectorsInGame stays 1.
		Wait(3.3f);
		Assert.Equal(1, EnemyManager.numberOfProtectorsInGame);
		Assert.True(regular.shieldOn && regular.shield.gameObject.activeSelf);
		Assert.False(protector.shieldOn);
		Tap(regular);
		Assert.False(regular.enemyDestroyed);
		// One tap leaves the shield up. The second tap strips the protector and drops the count to
		// 0, which takes the shield off the others.
		Tap(protector);
		Assert.True(regular.shieldOn);
		Tap(protector);
		Assert.Equal(0, EnemyManager.numberOfProtectorsInGame);
		Assert.False(regular.shieldOn);
		Tap(regular);
		Assert.True(regular.enemyDestroyed);
	}

	[Fact]
	public void ALevitatingZombieCanBeKilledOnlyOnTheGround()
	{
		Level(2, 20, waves: false);
		Enemy levitate = Spawn(Enemy.Type.Levitate, 0, 4);
		// At 4.1 seconds the zombie is in the air and indestructible. It is tappable again once 4
		// more seconds have passed.
		Wait(4.1f);
		Assert.True(levitate.indestructible);
		Assert.Contains("Levitate(Clone)", sounds);
		Tap(levitate);
		Assert.False(levitate.enemyDestroyed);
		Wait(4);
		Tap(levitate);
		Assert.True(levitate.enemyDestroyed);
	}

	[Fact]
	public void ASpeedBoostFieldSpeedsAnEnemyUpForASecond()
	{
		Level(1, 11, waves: false);
		// The spawn point on level 11 puts the enemy into the speed boost field within 0.9
		// seconds. Its speed is 2.5 there and falls back to 1 by two seconds after the spawn.
		Enemy regular = Spawn(Enemy.Type.Regular, -0.9f, 2.3f);
		Wait(0.9f);
		Assert.Equal(2.5f, regular.speed);
		Assert.Contains("speedBoostActivated", sounds);
		Wait(1.1f);
		Assert.Equal(1f, regular.speed);
	}

	[Fact]
	public void AZigZagZombieTurnsAtTheFieldsSides()
	{
		Level(2, 20, waves: false);
		Enemy zigZag = Spawn(Enemy.Type.ZigZag, 2, 5);
		Wait(2.9f);
		// The third argument is a precision in decimal places, so x must still round to 2.00 at
		// 2.9 seconds.
		Assert.Equal(2, zigZag.transform.position.x, 2);
		Wait(0.8f);
		Assert.Equal(-1, zigZag.zigZagDirection);
		Assert.True(zigZag.transform.position.x < 2.4f);
	}
}
