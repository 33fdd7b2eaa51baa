/*
 * Plays level 1 through Play and checks the game's rules by what they leave behind: the values
 * DamageDetection's Damage and Death events carry, the HpBar slider, sprite names, agent speeds
 * and printed lines. Rates records each Damage value in order, so it must be attached before the
 * hit it is meant to catch. The tests rely on Play.Printed returning only what was printed since
 * its previous call, which is why a count can drop back to zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the level's jobs rest on, played in level 1.
/// </summary>
public class LevelRuleTests
{
    private static List<float> Rates(GameObject target)
    {
        var rates = new List<float>();
        target.GetComponent<DamageDetection>().Damage += rates.Add;
        return rates;
    }

    /// <summary>
    /// The bullet prefab of the gun at index 3 of GunPrefabs, which these tests spawn as a flame.
    /// </summary>
    public static Object Flame
    {
        get { return ((GameObject)LinkerScript.Instance.GunPrefabs[3]).GetComponent<GunBaseScript>().BulletPrefab; }
    }

    [Fact]
    public void BulletsFistAndFlamesHurtByTheirPowerAndBurningStopsAfterItsTime()
    {
        Play.ToLevel1();
        var walkers = Play.All("Pedestrian");
        var shot = Rates(walkers[0]);
        Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, walkers[0].transform.position.x, walkers[0].transform.position.y);
        var punched = Rates(walkers[1]);
        // Moved beside the player's start, the second walker records one value of 0.98 with no
        // shot spawned.
        walkers[1].transform.position = new Vector3(0f, 0.9f, 0f);
        Play.Do("wait 0.02");
        Assert.Equal(new[] { 0.8f }, shot);
        Assert.Equal(new[] { 0.98f }, punched);

        var burning = Rates(walkers[0]);
        Play.Spawn(Flame, walkers[0].transform.position.x, walkers[0].transform.position.y);
        Play.Do("wait 0.02");
        // The flame's first value is 0.74, and it hangs a FireEffect on the walker that is gone
        // after 2.1 s.
        Assert.Equal(0.74f, burning[0], 3);
        Assert.Equal(walkers[0].transform, Play.Find("FireEffect").transform.parent);
        Play.Do("wait 2.1");
        Assert.Null(Play.Find("FireEffect"));
        var afterFire = burning.Last();
        // Over the burn the last value falls by 20 / 50 = 0.4, from 0.74 to about 0.34 at one
        // decimal; a further second adds nothing, so burning has stopped.
        Assert.Equal(0.74f - 20f / 50f, afterFire, 1);
        Play.Do("wait 1");
        Assert.Equal(afterFire, burning.Last());
    }

    [Fact]
    public void ExplosionFallsOffWithDistance()
    {
        Play.ToLevel1();
        var carRates = Rates(Play.Find("ParkedCar"));
        Play.Spawn(LinkerScript.Instance.BoomPrefab, -1f, 0f);
        Play.Do("wait 0.02");

        // A boom at x = -1 leaves the HpBar at 0.25 and the car with one value of 0.5; the second
        // boom at x = -4.2 leaves the bar unchanged, so it is out of the player's reach.
        Assert.Equal(0.25f, Play.Get<Slider>("HpBar").value, 3);
        Assert.Equal(new[] { 0.5f }, carRates);

        Play.Spawn(LinkerScript.Instance.BoomPrefab, -4.2f, 0f);
        Play.Do("wait 0.02");
        Assert.Equal(0.25f, Play.Get<Slider>("HpBar").value, 3);
    }

    [Fact]
    public void CarHitHurtsOnlyAboveTheBorderAndTheCarByItsOwn()
    {
        Play.ToLevel1();
        var car = Play.Find("ParkedCar");
        var walkers = Play.All("Pedestrian");
        var carRates = Rates(car);
        var slowRates = Rates(walkers[0]);
        walkers[0].transform.position = new Vector3(-3f, 1.25f, 0f);
        car.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 4f);
        Play.Do("wait 0.02");
        // At upward speed 4 the walker at (-3, 1.25) records nothing and only the car records
        // 0.88; at speed 8 a walker 1.3 above the car records the same 0.88.
        Assert.Empty(slowRates);
        Assert.Equal(new[] { 0.88f }, carRates);

        var fastRates = Rates(walkers[1]);
        walkers[1].transform.position = car.transform.position + new Vector3(0f, 1.3f, 0f);
        car.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 8f);
        Play.Do("wait 0.02");
        Assert.Equal(new[] { 0.88f }, fastRates);
    }

    [Fact]
    public void DeathIsRaisedOnce()
    {
        Play.ToLevel1();
        var walker = Play.All("Pedestrian")[0];
        var deaths = 0;
        walker.GetComponent<DamageDetection>().Death += () => deaths++;
        // Bullets and a flame keep hitting after the walker should be dead, yet the handler must
        // have run once.
        for (var i = 0; i < 8; i++) Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, walker.transform.position.x, walker.transform.position.y);
        Play.Do("wait 0.02");
        Play.Spawn(Flame, walker.transform.position.x, walker.transform.position.y);
        Play.Do("wait 0.5");

        Assert.Equal(1, deaths);
    }

    [Fact]
    public void SpawnerStopsAtItsLimitAndResumesOnADeath()
    {
        Play.ToLevel1();
        Play.Do("wait 40");
        var alive = Play.All("Pedestrian").Concat(Play.All("Cop")).Where(b => b.layer == Scenes.BotLayer).ToList();
        // After 40 s five bots stand on BotLayer, and 20 s more add none.
        Assert.Equal(5, alive.Count);
        Play.Do("wait 20");
        Assert.Equal(5, Play.All("Pedestrian").Length + Play.All("Cop").Length);

        var victim = alive.Last();
        for (var i = 0; i < 6; i++) Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, victim.transform.position.x, victim.transform.position.y);
        Play.Do("wait 10");
        // Six bullets kill the last bot: the body stays, so six are counted, but five on BotLayer
        // means the spawner replaced it.
        Assert.Equal(6, Play.All("Pedestrian").Length + Play.All("Cop").Length);
        Assert.Equal(5, Play.All("Pedestrian").Concat(Play.All("Cop")).Count(b => b.layer == Scenes.BotLayer));
    }

    [Fact]
    public void CopShootingAlertsOthersAndGivesUpBeyondChaseDistanceOrAtThePlayersDeath()
    {
        Play.ToLevel1();
        var cop = Play.Find("Cop");
        Play.Do("press Fire", "wait 0.02");
        var other = Play.Spawn(LinkerScript.Instance.BotSpawner.ItemPrefabs[1], -6f, -6f);
        Assert.Equal(1, Play.Count(Play.Printed(), "sound: police"));

        Play.Do("wait 3");
        var printed = Play.Printed();
        Assert.Contains("sound: shot", printed);
        Assert.Equal(1, Play.Count(printed, "sound: police"));
        Assert.NotEqual(1.5f, other.GetComponent<PolyNavAgent>().maxSpeed);

        // Four seconds walking down at 5 units per second take the player about 20 units away, and
        // the cop drops back to 1.5.
        Play.Do("axis Vertical -1", "wait 4", "axis Vertical 0", "wait 0.5");
        Assert.Equal(1.5f, cop.GetComponent<PolyNavAgent>().maxSpeed);

        cop.transform.position = Player().transform.position + new Vector3(8f, 0f, 0f);
        Play.Do("press Fire", "wait 0.02");
        // Placed 8 units off, the cop chases at 3 after a new shot; the player's death brings it
        // back to 1.5.
        Assert.Equal(3f, cop.GetComponent<PolyNavAgent>().maxSpeed);
        Player().GetComponent<CharacterManagerScript>().OnCharDeath();
        Play.Do("wait 0.02");
        Assert.Equal(1.5f, cop.GetComponent<PolyNavAgent>().maxSpeed);
    }

    private static GameObject Player()
    {
        return Play.Find("Player");
    }

    [Fact]
    public void CarSpriteFollowsHealthAndItsDeathWithTheDriverInsideEndsTheLevel()
    {
        Play.ToLevel1();
        var car = Play.Find("ParkedCar");
        var sprites = new List<string>();
        Play.Do("press Car", "wait 0.02");
        for (var i = 0; i < 4; i++)
        {
            Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, -3f, 0f);
            Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, -3f, 0f);
            Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, -3f, 0f);
            Play.Do("wait 0.02");
            sprites.Add(car.GetComponent<SpriteRenderer>().sprite.name);
        }

        // Each step fires three bullets at the car with the player inside and reads its sprite,
        // from car-0 to car-3, until it explodes and ends the level.
        Assert.Equal(new[] { "car-0", "car-1", "car-2", "car-3" }, sprites);
        Assert.NotNull(Play.Find("Boom"));
        Assert.Contains("sound: explosion", Play.Printed());
        Assert.True(GameMenu.IsEnd);
        Play.Do("wait 3.1");
        Assert.NotNull(Play.Find("ContinuePanel"));
    }

    [Fact]
    public void EveryFifthCarEntryShowsAVideo()
    {
        Play.ToLevel1();
        // Each Car press enters or leaves, so nine presses make five entries and one video; the
        // tenth press leaves and shows none.
        for (var i = 0; i < 9; i++) Play.Do("press Car", "wait 0.04");

        Assert.Equal(1, Play.Count(Play.Printed(), "ad shown: video"));
        Play.Do("press Car", "wait 0.04");
        Assert.Equal(0, Play.Count(Play.Printed(), "ad shown: video"));
    }

    [Fact]
    public void GunFiresNoFasterThanItsDelay()
    {
        Play.ToLevel1();
        Play.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "click Gun", "wait 0.02");
        Play.Printed();
        Play.Do("hold Fire", "wait 1");

        // Holding Fire for one second with the picked-up gun prints four shots.
        Assert.Equal(4, Play.Count(Play.Printed(), "sound: shot"));
    }
}
