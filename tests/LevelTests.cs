/*
 * Plays level 1 from the start through Play commands (axes, presses, holds, clicks and waits) and
 * checks walking, aiming, weapons, damage, driving and the bots' reactions by positions, layers,
 * components, UI values and printed lines. Host.Screen shows each animator's parameters as
 * Animator.Describe writes them: a true bool by its name, an int as name=value and a trigger as
 * name!, so Run, TakeDamage! and Die! are such parameters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the player does in a level, each played in level 1 from the start.
/// </summary>
public class LevelTests
{
    private static GameObject Player { get { return Play.Find("Player"); } }

    [Fact]
    public void WalkingMovesAndTurnsThePlayerAndTheCameraFollowsInsideTheGround()
    {
        Play.ToLevel1();
        Play.Do("axis Horizontal 1", "wait 1");

        // At 5 units per second one second of Horizontal 1 brings the player to x = 5, turned to
        // 270 degrees so its up points right, with the camera following.
        Assert.Equal(5f, Player.transform.position.x, 1);
        Assert.Equal(270f, Player.transform.eulerAngles.z, 1);
        Assert.Contains("anim[Run", Host.Screen());
        Assert.Equal(5f, Camera.main.transform.position.x, 1);

        Play.Do("wait 4", "axis Horizontal 0", "wait 0.1");
        // Five seconds in all bring the player to x = 25, while the camera stops at 30 - 10.3 =
        // 19.7.
        Assert.Equal(25f, Player.transform.position.x, 1);
        Assert.Equal(30f - 10.3f, Camera.main.transform.position.x, 1);
        Assert.Contains("Player (25.00, 0.00) sprite=player anim[Idle]", Host.Screen());
    }

    [Fact]
    public void AutoAimPutsTheCrosshairOnTheNearestTargetInFrontOrAheadAndFiringTurnsThePlayer()
    {
        Play.ToLevel1();
        var cop = Play.Find("Cop");
        // At the start the crosshair already sits on the cop, and firing turns the player's up
        // toward it.
        Assert.Equal((Vector2)cop.transform.position, (Vector2)Play.Find("Crosshair").transform.position);

        Play.Do("press Fire", "wait 0.02");
        var toCop = cop.transform.position - Player.transform.position;
        Assert.True(Vector2.Distance(((Vector2)toCop).normalized, Player.transform.up) < 0.01f);

        Play.Do("axis Vertical -1", "wait 0.2", "axis Vertical 0", "wait 0.1");
        Assert.True(Vector2.Distance(new Vector2(0f, -8f), Play.Find("Crosshair").transform.position) < 0.01f);
    }

    [Fact]
    public void WeaponsUnlockOnPickupAndFireTheirShots()
    {
        Play.ToLevel1();
        Play.Do("click Gun");
        // Clicking Gun before walking half a second up (2.5 units) to the pickup gives no gun.
        Assert.Null(Player.GetComponentInChildren<GunBaseScript>());

        Play.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.1", "click Gun", "wait 0.02");
        Assert.Contains("ad shown: video", Play.Printed());
        Assert.Null(Play.Find("GunPickup"));
        Assert.NotNull(Player.GetComponentInChildren<GunBaseScript>());

        Play.Do("press Fire", "wait 0.02");
        Assert.Single(Play.All("Bullet"));
        Assert.Single(Play.All("MuzzleFlash"));
        Assert.Contains("sound: shot", Play.Printed());
        Play.Do("wait 0.2");
        // The muzzle flash is gone within 0.2 s; later pickups give three bullets per shotgun shot
        // and one flame per flamethrower shot.
        Assert.Empty(Play.All("MuzzleFlash"));

        Play.Do("axis Vertical 1", "wait 0.6", "axis Vertical 0", "click Shotgun", "wait 1", "press Fire", "wait 0.02");
        Assert.Equal(3, Play.All("Bullet").Length);

        Play.Do("axis Vertical 1", "wait 1.2", "axis Vertical 0", "click Flamethrower", "wait 0.1", "press Fire", "wait 0.02");
        Assert.Single(Play.All("Flame"));
    }

    [Fact]
    public void DamageLowersTheHpBarWithHurtAndDeathComesOnceWithGrowingBlood()
    {
        Play.ToLevel1();
        var bullet = LinkerScript.Instance.PolicemanBulletPrefab;
        Play.Spawn(bullet, 0f, 0f);
        Play.Do("wait 0.02");

        // One bullet at the origin, where the player starts, lowers the HpBar to 0.9; ten more
        // kill the player.
        Assert.Equal(0.9f, Play.Get<Slider>("HpBar").value, 3);
        Assert.Contains("TakeDamage!", Host.Screen());
        Assert.Contains("sound: hurt", Play.Printed());

        for (var i = 0; i < 10; i++) Play.Spawn(bullet, 0f, 0f);
        Play.Do("wait 0.02");
        Assert.Contains("Die!", Host.Screen());
        var blood = Play.Find("Blood").transform;
        // The blood starts at scale 0.01 and has grown past 0.8 after 3.2 s.
        Assert.Equal(0.01f, blood.localScale.x, 2);
        Play.Do("wait 3.2");
        Assert.True(blood.localScale.x > 0.8f);
        Assert.Single(Play.All("FirstPanel"));
    }

    [Fact]
    public void CarIsEnteredDrivenAndLeftForGood()
    {
        Play.ToLevel1();
        var car = Play.Find("ParkedCar");
        Play.Do("press Car", "wait 0.02");

        // Entering removes the Player object, widens the view from 60 to 80 degrees and makes the
        // car the camera's target.
        Assert.Null(Play.Find("Player"));
        Assert.Equal(80f, Camera.main.fieldOfView);
        Assert.Equal(car.transform, Camera.main.GetComponent<CameraManagerScript>().TargetTransform);
        Assert.Equal("car-exit", Play.Get<Image>("CarButton").sprite.name);
        Assert.Contains("sound: car door", Play.Printed());

        Play.Do("axis HorizontalM 1", "wait 0.2");
        // Steering while standing leaves the car unturned; after a second forward it turns, and a
        // short reverse leaves it moving backward at 3 along its up.
        Assert.Equal(0f, car.transform.eulerAngles.z);
        Play.Do("axis HorizontalM 0", "axis VerticalM 1", "wait 1", "axis VerticalM 0", "axis HorizontalM 1", "wait 0.5");
        Assert.True(car.transform.position.y > 3f);
        Assert.NotEqual(0f, car.transform.eulerAngles.z);

        Play.Do("axis HorizontalM 0", "axis VerticalM -1", "wait 0.1", "axis VerticalM 0", "wait 0.1");
        Assert.Equal(-3f, Vector2.Dot(car.GetComponent<Rigidbody2D>().velocity, car.transform.up), 3);
        Play.Do("press Car", "wait 0.02");
        var exit = car.transform.position - car.transform.right * 1.3f;
        // Leaving puts the player 1.3 to the car's left and leaves the car without a PolyNavAgent,
        // on CarAiLayer.
        Assert.True(Vector2.Distance(exit, Player.transform.position) < 0.1f);
        Assert.Equal(60f, Camera.main.fieldOfView);
        Assert.Null(car.GetComponent<PolyNavAgent>());
        Assert.Equal(Scenes.CarAiLayer, car.layer);
    }

    [Fact]
    public void ShootingAPedestrianInViewMakesTheOthersRunAndKillsHimForGood()
    {
        Play.ToLevel1();
        var walkers = Play.All("Pedestrian");
        var victim = walkers[0];
        Play.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "click Gun", "wait 0.02");
        walkers[1].transform.position = new Vector3(-3f, 0f, 0f);
        victim.transform.position = new Vector3(0f, 6f, 0f);
        // The second walker is placed in view and the victim at (0, 6), ahead of the player
        // standing about 2.5 up; a second of held fire kills the victim and sends the other
        // running at 3.
        Play.Do("hold Fire", "wait 1", "release Fire", "wait 0.02");

        Assert.Equal(3f, walkers[1].GetComponent<PolyNavAgent>().maxSpeed);
        // A dead body drops to layer 0, turns kinematic, loses its collider and stays where it
        // fell.
        Assert.Equal(0, victim.layer);
        Assert.True(victim.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(victim.GetComponent<Collider2D>().enabled);
        var place = victim.transform.position;
        Play.Do("wait 1");
        Assert.Equal(place, victim.transform.position);
    }

    [Fact]
    public void CopChasesAnAttackerAndShootsFromWithinShootDistance()
    {
        Play.ToLevel1();
        Play.Do("press Fire", "wait 0.02");
        Assert.Contains("sound: police", Play.Printed());

        Play.Do("wait 3");
        var cop = Play.Find("Cop");
        // Firing with no gun still brings the police sound; within 3 s the cop is within 5 units
        // and has shot.
        Assert.True(Vector2.Distance(cop.transform.position, Player.transform.position) <= 5f);
        Assert.NotEmpty(Play.All("CopBullet"));
        Assert.Contains("sound: shot", Play.Printed());
    }

    [Fact]
    public void TrafficDrivesTheCarRouteForward()
    {
        Play.ToLevel1();
        var car = Play.Find("Car");
        Play.Do("wait 5");
        Assert.Equal(-15f, car.transform.position.y);
        Assert.True(car.transform.position.x > -6f);

        Play.Do("wait 9");
        Assert.Equal(20f, car.transform.position.x);
        Assert.True(car.transform.position.y > -14f);
    }

    [Fact]
    public void OneControlLayoutShowsJoystickOnFootAndCarControlsInACar()
    {
        Play.ToLevel1();
        var layouts = Play.Find("Controls").transform;
        // Of the first five children of Controls, exactly one is active: Joystick on foot,
        // CarControls in a car.
        Assert.Equal(new[] { "Joystick" }, Enumerable.Range(0, 5).Select(layouts.GetChild)
            .Where(t => t.gameObject.activeSelf).Select(t => t.name));

        Play.Do("press Car", "wait 0.02");
        Assert.Equal(new[] { "CarControls" }, Enumerable.Range(0, 5).Select(layouts.GetChild)
            .Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void FlamesTurnAndGoAtTheirClipsEndOrOutOfViewAndBulletsGoOnAHitOrOutOfView()
    {
        Play.ToLevel1();
        var flame = ((GameObject)LinkerScript.Instance.GunPrefabs[3]).GetComponent<GunBaseScript>().BulletPrefab;
        var lasting = Play.Spawn(flame, 2f, 2f);
        var leaving = Play.Spawn(flame, 9f, 0f);
        leaving.GetComponent<Rigidbody2D>().velocity = new Vector2(20f, 0f);
        var bullet = Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, 9f, -2f);
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(20f, 0f);
        var hit = Play.Spawn(LinkerScript.Instance.PolicemanBulletPrefab, -3f, 0f);
        Play.Do("wait 0.2");

        // The flame at (2, 2) has turned and still exists after 0.2 s but is gone by 0.7 s;
        // Assert.True on an Object uses Unity's bool conversion, false once it is destroyed.
        Assert.NotEqual(0f, lasting.transform.eulerAngles.z);
        Assert.True(lasting);
        Assert.False(leaving);
        // The flame and the bullet sent right at 20 from x = 9 leave the view and are gone within
        // 0.2 s, and the bullet at (-3, 0) goes on its hit.
        Assert.False(bullet);
        Assert.False(hit);
        Play.Do("wait 0.5");
        Assert.False(lasting);
    }
}
