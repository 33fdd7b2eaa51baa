using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes as Unity would load them from scene files, in their plainest form: named blank
/// sprites and sounds, fields set as an inspector would set them, buttons wired as a scene would.
/// </summary>
public static class Scenes
{
    public const int CharacterLayer = 8;
    public const int BotLayer = 9;
    public const int CarLayer = 10;
    public const int CarAiLayer = 11;

    //MAIN MENU-----------------------
    public static void MainMenu()
    {
        Camera(0f, 0f);

        var menuObject = Obj("MainMenu");
        var menu = menuObject.AddComponent<MainMenu>();
        menu.mainPanel = Obj("MainPanel", menuObject);
        Btn("PlayButton", menu.mainPanel, menu.PlayButton);
        Btn("LevelsButton", menu.mainPanel, menu.LevelsButton);
        Btn("SettingsButton", menu.mainPanel, menu.SettingsButton);
        Btn("ShopButton", menu.mainPanel, menu.ShopButton);
        Btn("AchievementsButton", menu.mainPanel, menu.AchievementsButton);
        Btn("ExitButton", menu.mainPanel, menu.ExitButton);

        menu.levelsPanel = Panel("LevelsPanel", menuObject, menu.BackButton);
        var grid = Obj("Grid", menu.levelsPanel);
        menu.settingsPanel = Panel("SettingsPanel", menuObject, menu.BackButton);
        menu.shopPanel = Panel("ShopPanel", menuObject, menu.BackButton);
        menu.exitPanel = Panel("ExitPanel", menuObject, menu.BackButton);
        Btn("QuitButton", menu.exitPanel, menu.ExitButton);
        menu.loadingPanel = Obj("LoadingPanel", menuObject, false);
        Label("LoadingLabel", menu.loadingPanel, "Loading...");
        menu.tutorialPanel = Obj("TutorialPanel", menuObject, false);
        Btn("PlayButton", menu.tutorialPanel, menu.PlayButton);

        var levels = Obj("LevelsInfo").AddComponent<LevelsInfo>();
        levels.hasLevels = true;
        levels.levelsCount = 3;
        levels.useStars = true;
        levels.container = grid;
        levels.buttonPrefab = LevelPrefab();

        AchievementsRoot();

        Obj("AdsManager").AddComponent<AdsManager>().AppKey = "example-app-key";

        var sounds = Obj("SoundManager").AddComponent<SoundManager>();
        Host.Set(sounds, "_sounds", new[]
        {
            new AudioClip("shot"), new AudioClip("explosion"), new AudioClip("car door"), new AudioClip("hurt"),
            new AudioClip("police")
        });
    }

    private static Level LevelPrefab()
    {
        var root = Host.MakePrefab(Obj("Level"));
        var level = root.AddComponent<Level>();
        level.LevelButton = Obj("LevelButton", root);
        level.LevelButton.AddComponent<Image>();
        level.LevelButton.AddComponent<Button>();
        Label("Number", level.LevelButton, "");
        level.unlockImage = new Sprite("level-open");
        level.lockImage = new Sprite("level-locked");
        level.stars = Stars(root);
        level.empty = new Sprite("star-empty");
        level.fill = new Sprite("star-full");
        return level;
    }

    private static void AchievementsRoot()
    {
        var root = Obj("Achievements");
        var manager = root.AddComponent<AchievementsManager>();

        var panelObject = Obj("AchievePanel", root, false);
        var panel = panelObject.AddComponent<AchievePanel>();
        Host.Set(panel, "_backButton", Btn("AchieveBack", panelObject, null));
        Host.Set(panel, "_basePanel", Obj("List", panelObject).transform);

        var bannerObject = Obj("AchieveBanner", root, false);
        var banner = bannerObject.AddComponent<AchieveBanner>();
        Host.SetClip(bannerObject.AddComponent<Animator>(), 2f, "OnAnimEnd");
        Host.Set(banner, "_achievementImage", Obj("BannerImage", bannerObject).AddComponent<Image>());
        Host.Set(banner, "_achievementText", Label("BannerTitle", bannerObject, ""));

        var item = Host.MakePrefab(Obj("AchieveItem")).AddComponent<AchieveItem>();
        Host.Set(item, "_image", Obj("Icon", item.gameObject).AddComponent<Image>());
        Host.Set(item, "_text", Label("Title", item.gameObject, ""));

        Host.Set(manager, "_achievePrefab", item.gameObject);
        Host.Set(manager, "_banner", banner);
        Host.Set(manager, "_achieveImages", new[] { new Sprite("first-blood"), new Sprite("driver"), new Sprite("arsonist") });
        Host.Set(manager, "_achieveTexts", new[] { "First blood", "Driver", "Arsonist" });
        Host.Set(manager, "_achievePanel", panel);
    }

    //LEVEL---------------------------
    public static void Level()
    {
        var ground = Obj("Ground");
        ground.AddComponent<SpriteRenderer>().sprite = new Sprite("ground");
        ground.transform.localScale = new Vector3(60f, 60f, 1f);

        var crosshair = Sprite("Crosshair", null, "crosshair", 0f, 0f);
        var camera = Camera(0f, 0f).AddComponent<CameraManagerScript>();
        camera.GroundPlane = ground;
        Host.Set(camera, "_offsetX", 10.3f);
        Host.Set(camera, "_offsetY", 5.8f);

        var gameManager = Obj("GameManager").AddComponent<GameManagerScript>();
        var linker = Obj("Linker").AddComponent<LinkerScript>();
        var menu = GameMenu();

        var guns = Obj("Guns", menu.gamePanel);
        foreach (var weapon in new[] { "Fist", "Gun", "Shotgun", "Riffle", "Flamethrower" })
        {
            var gunButton = Btn(weapon, guns, null);
            gunButton.gameObject.AddComponent<Image>().sprite = new Sprite(weapon.ToLower() + "-button");
            Host.Set(gunButton.gameObject.AddComponent<GunButtonScript>(), "_weaponType",
                System.Enum.Parse(typeof(GunButtonScript.Weapon), weapon));
        }
        var hpBar = Obj("HpBar", menu.gamePanel).AddComponent<Slider>();
        linker.CarButton = Obj("CarButton", menu.gamePanel, false);
        linker.CarButtonStates = new[] { new Sprite("car-enter"), new Sprite("car-exit") };
        linker.CarButton.AddComponent<Image>().sprite = linker.CarButtonStates[0];

        var controls = Obj("Controls", menu.userPanel);
        foreach (var layout in System.Enum.GetNames(typeof(ControlsManager.ControlType))) Obj(layout, controls);
        var controlsManager = Obj("ControlsManager").AddComponent<ControlsManager>();
        Host.Set(controlsManager, "_rootPanel", controls);
        Host.Set(controlsManager, "_controlType", ControlsManager.ControlType.Joystick);

        var player = Player(crosshair, hpBar);
        camera.TargetTransform = player.transform;

        var bullet = Bullet("Bullet", 25f);
        var flash = Host.MakePrefab(Sprite("MuzzleFlash", null, "muzzle-flash", 0f, 0f));
        Host.SetClip(flash.AddComponent<Animator>(), 0.1f, null, new ShotAnimationBehaviour());
        linker.GunPrefabs = new Object[]
        {
            Gun("Gun", typeof(BulletsThrowGunScript), bullet, flash, 20f, 0.3f, CharAnimManager.GunType.SmallGun),
            Gun("Shotgun", typeof(ShotgunScript), bullet, flash, 20f, 0.8f, CharAnimManager.GunType.BigGun),
            Gun("Riffle", typeof(BulletsThrowGunScript), bullet, flash, 25f, 0.1f, CharAnimManager.GunType.BigGun),
            Gun("Flamethrower", typeof(BulletsThrowGunScript), Flame(), null, 8f, 0.05f, CharAnimManager.GunType.BigGun)
        };
        linker.PolicemanBulletPrefab = Bullet("CopBullet", 10f);
        linker.FireDamagePrefab = Host.MakePrefab(Sprite("FireEffect", null, "fire", 0f, 0f));
        linker.BloodPrefab = Host.MakePrefab(Sprite("Blood", null, "blood", 0f, 0f));
        linker.BloodPrefab.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        var boom = Host.MakePrefab(Sprite("Boom", null, "boom", 0f, 0f));
        boom.tag = "Boom";
        Circle(boom, 4f, true);
        linker.BoomPrefab = boom;

        var pedestrian = Bot("Pedestrian", false);
        var cop = Bot("Cop", true);
        var car = Car();

        linker.BotSpawner = Spawner("BotSpawner", new GameObject[] { pedestrian, cop }, 4, 6f,
            new[] { new Vector2(-10f, -10f), new Vector2(10f, -10f), new Vector2(10f, 10f), new Vector2(-10f, 10f) });
        Obj("BotSpawnPoint", null, true, -8f, 6f).AddComponent<BotSpawnPoint>();
        Obj("BotSpawnPoint", null, true, 8f, -6f).AddComponent<BotSpawnPoint>();
        linker.CarSpawner = Spawner("CarSpawner", new GameObject[] { car }, 3, 10f,
            new[] { new Vector2(-20f, -15f), new Vector2(20f, -15f), new Vector2(20f, 15f), new Vector2(-20f, 15f) });
        Obj("CarSpawnPoint", null, true, -20f, -15f).AddComponent<CarSpawnPoint>();

        var parked = (GameObject)Object.Instantiate(car, new Vector3(-3f, 0f, 0f), Quaternion.identity);
        parked.name = "ParkedCar";
        parked.GetComponent<PolyNavAgent>().maxSpeed = 0f;
        Object.Instantiate(cop, new Vector3(5f, 5f, 0f), Quaternion.identity);

        var y = 3f;
        foreach (GunButtonScript.Weapon weapon in new[] { 1, 2, 3, 4 })
        {
            var pickup = Sprite(weapon + "Pickup", null, weapon.ToString().ToLower(), 0f, y);
            Circle(pickup, 0.5f, true);
            pickup.AddComponent<PickableWeapon>().WeaponType = weapon;
            y += 3f;
        }
    }

    private static GameMenu GameMenu()
    {
        var root = Obj("GameMenu");
        var menu = root.AddComponent<GameMenu>();
        menu.debug = true;
        menu.CanContinue = true;
        menu.winMessage = "Level complete";
        menu.lostMessage = "Level failed";

        menu.gamePanel = Obj("GamePanel", root);
        Btn("Pause", menu.gamePanel, menu.OnPause);
        menu.userPanel = Obj("UserPanel", root);

        menu.pausePanel = Obj("PausePanel", root, false);
        Btn("Resume", menu.pausePanel, menu.OnBack);
        Btn("Restart", menu.pausePanel, menu.OnRestart);
        Btn("Menu", menu.pausePanel, menu.OnMenu);

        menu.endPanel = Obj("EndPanel", root, false);
        menu.finalLabel = Label("FinalLabel", menu.endPanel, "");
        menu.starsContainer = Obj("Stars", menu.endPanel);
        menu.stars = Stars(menu.starsContainer);
        menu.empty = new Sprite("star-empty");
        menu.fill = new Sprite("star-full");
        menu.scoresLabel = Label("ScoreLabel", Obj("Score", menu.endPanel), "");
        menu.nextLevelButton = Btn("NextLevel", menu.endPanel, menu.OnNextLevel).gameObject;
        Btn("Restart", menu.endPanel, menu.OnRestart);
        Btn("Menu", menu.endPanel, menu.OnMenu);

        menu.loadingPanel = Obj("LoadingPanel", root, false);
        Label("LoadingLabel", menu.loadingPanel, "Loading...");

        menu.continuePanel = Obj("ContinuePanel", root, false);
        var offer = menu.continuePanel.AddComponent<ContinueMenu>();
        offer.FirstPanel = Obj("FirstPanel", menu.continuePanel);
        offer.VideoAdButton = Btn("VideoAd", offer.FirstPanel, null);
        offer.CancelButton = Btn("Cancel", offer.FirstPanel, null);
        offer.SecondPanel = Obj("SecondPanel", menu.continuePanel, false);
        offer.ContinueButton = Btn("Continue", offer.SecondPanel, null);
        return menu;
    }

    private static GameObject Player(GameObject crosshair, Slider hpBar)
    {
        var player = Sprite("Player", null, "player", 0f, 0f);
        player.tag = "Character";
        player.layer = CharacterLayer;
        player.AddComponent<Rigidbody2D>();
        Circle(player, 0.4f, false);
        player.AddComponent<Animator>();
        var character = player.AddComponent<CharacterManagerScript>();
        Health(player.GetComponent<DamageDetection>(), 100f);
        player.AddComponent<BloodSplasher>();
        player.AddComponent<CharAnimManager>();
        var aim = player.AddComponent<AutoAimScript>();
        aim.AimUi = crosshair;
        Host.Set(aim, "_targetLayer", (LayerMask)(1 << BotLayer));
        Host.Set(aim, "_maxAimDistance", 10f);

        character.MoveSpeed = 5f;
        character.HpBar = hpBar;
        character.GunPosition = Obj("GunPosition", player, true, 0f, 0.5f).transform;
        var area = Obj("AreaDetector", player);
        Circle(area, 3f, true);
        character.AreaDetector = area.AddComponent<AreaDetectorScript>();
        var fist = Obj("Fist", player, true, 0f, 0.6f);
        fist.tag = "Fist";
        Circle(fist, 0.3f, true);
        return player;
    }

    private static GameObject Gun(string name, System.Type type, GameObject bullet, GameObject flash, float force, float delay,
        CharAnimManager.GunType gunType)
    {
        var root = Host.MakePrefab(Sprite(name, null, name.ToLower(), 0f, 0f));
        var gun = (GunBaseScript)root.AddComponent(type);
        gun.BulletPrefab = bullet;
        gun.BulletForce = force;
        gun.ShotObject = flash;
        gun.ShotDelay = delay;
        gun.FirePosition = Obj("FirePosition", root, true, 0f, 0.4f).transform;
        Host.Set(gun, "Type", gunType);
        Host.Set(gun, "_shotSound", SoundManager.SoundName.Shot);
        return root;
    }

    private static GameObject Bullet(string name, float power)
    {
        var bullet = Host.MakePrefab(Sprite(name, null, "bullet", 0f, 0f));
        bullet.tag = "Bullet";
        bullet.AddComponent<Rigidbody2D>();
        Circle(bullet, 0.1f, true);
        Host.Set(bullet.AddComponent<BulletScript>(), "_showPower", power);
        return bullet;
    }

    private static GameObject Flame()
    {
        var flame = Host.MakePrefab(Sprite("Flame", null, "flame", 0f, 0f));
        flame.tag = "Flame";
        flame.AddComponent<Rigidbody2D>();
        Circle(flame, 0.3f, true);
        Host.SetClip(flame.AddComponent<Animator>(), 0.6f, "OnAnimEnd");
        Host.Set(flame.AddComponent<FlamePartScript>(), "_showPower", 3f);
        return flame;
    }

    private static GameObject Bot(string name, bool isCop)
    {
        var bot = Host.MakePrefab(Sprite(name, null, name.ToLower(), 0f, 0f));
        bot.layer = BotLayer;
        bot.AddComponent<Rigidbody2D>();
        Circle(bot, 0.4f, false);
        if (isCop)
        {
            bot.AddComponent<CopAnimation>();
        }
        else
        {
            bot.AddComponent<AnimationManagerBase>();
        }
        Health(bot.AddComponent<DamageDetection>(), isCop ? 60f : 50f);
        var behaviour = (BotBehaviour)bot.AddComponent(isCop ? typeof(CopBehaviour) : typeof(BotBehaviour));
        Host.Set(behaviour, "MoveSpeed", 1.5f);
        Host.Set(behaviour, "_dmgSound", SoundManager.SoundName.CharDamage);
        bot.AddComponent<BotMoving>();
        bot.AddComponent<BloodSplasher>();
        if (isCop)
        {
            Host.Set(behaviour, "_shootDistance", 5f);
            Host.Set(behaviour, "_chaseDistance", 12f);
            Host.Set(behaviour, "_shotDelay", 1f);
            Host.Set(behaviour, "_bulletForce", 15f);
            Host.Set(behaviour, "_firePosition", Obj("FirePosition", bot, true, 0f, 0.6f).transform);
        }
        return bot;
    }

    private static GameObject Car()
    {
        var car = Host.MakePrefab(Sprite("Car", null, "car-0", 0f, 0f));
        car.tag = "Car";
        car.layer = CarAiLayer;
        car.AddComponent<Rigidbody2D>();
        Circle(car, 0.8f, false);
        var script = car.AddComponent<CarScript>();
        Host.Set(script, "_acceleration", 6f);
        Host.Set(script, "_braking", 3f);
        Host.Set(script, "_steering", 90f);
        Host.Set(script, "_carStates", Enumerable.Range(0, 4).Select(i => new Sprite("car-" + i)).ToArray());
        var damage = car.GetComponent<CarDamageDetection>();
        Health(damage, 100f);
        Host.Set(damage, "_minDamagePerHit", 10f);
        Host.Set(damage, "CollisionDamageBorder", 3f);
        car.AddComponent<CarBotMoving>();
        car.GetComponent<PolyNavAgent>().maxSpeed = 3f;
        return car;
    }

    private static SpawnManager Spawner(string name, GameObject[] prefabs, int limit, float spawnTime, Vector2[] route)
    {
        var spawner = Obj(name).AddComponent<SpawnManager>();
        spawner.ItemPrefabs = prefabs;
        spawner.BaseSpawnTime = spawnTime;
        spawner.MaxSpawnTimeDeviation = 2f;
        Host.Set(spawner, "_maxItemsCount", limit);
        spawner.Waypoints = route.Select((p, i) => Obj("Waypoint" + (i + 1), spawner.gameObject, true, p.x, p.y).transform).ToList();
        return spawner;
    }

    /// <summary>
    /// Health and the damage rules an inspector would give.
    /// </summary>
    private static void Health(DamageDetection damage, float maxHealth)
    {
        Host.Set(damage, "MaxHealth", maxHealth);
        Host.Set(damage, "_fireTime", 2f);
        Host.Set(damage, "_fireDps", 10f);
        Host.Set(damage, "CollisionDamageBorder", 5f);
        Host.Set(damage, "CollisionDamageSense", 2f);
        Host.Set(damage, "_boomBaseDamage", 100f);
    }

    //PARTS---------------------------
    private static GameObject Camera(float x, float y)
    {
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(x, y, -10f);
        camera.AddComponent<Camera>();
        return camera;
    }

    private static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    private static GameObject Sprite(string name, GameObject parent, string sprite, float x, float y)
    {
        var go = Obj(name, parent, true, x, y);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
        return go;
    }

    private static void Circle(GameObject go, float radius, bool trigger)
    {
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
    }

    private static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static GameObject Panel(string name, GameObject parent, UnityAction onBack)
    {
        var panel = Obj(name, parent, false);
        Btn("BackButton", panel, onBack);
        return panel;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image[] Stars(GameObject parent)
    {
        return Enumerable.Range(1, 3).Select(i => Obj("Star" + i, parent).AddComponent<Image>()).ToArray();
    }
}
