// The engine's scene files, as code: what each scene holds when it loads, with its inspector fields
// filled, and the assets Resources.Load gives (blank placeholders for the missing art).
using System;
using System.Collections.Generic;
using System.Reflection;
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code when Engine loads it (Build) and makes what Resources.Load
/// returns (Asset); Program hands both to Engine before the first load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Engine calls this while it is building, so every Awake waits until the whole scene exists
    /// and nothing printed here reaches the console; a name matched by no branch builds an empty
    /// scene.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "gameload")
        {
            Add<PlayerData>("PlayerData");
            Add<myAds>("myAds");
            Add<gameload>("gameload");
        }
        else if (scene == "mainMenu")
        {
            mainMenu menu = Add<mainMenu>("mainMenu");
            menu.gameObject.AddComponent<AudioSource>();
            menu.dataScr = Add<gameData>("gameData");
            // Every "panels" array gets 8 new objects and any other array 10; menuCarObj and
            // menuCarScr are passed as runtimeFields, so Fill leaves them as they are.
            Fill(menu, field => field == "panels" ? 8 : 10, "menuCarObj", "menuCarScr");
            // totalCoins goes through no Fill call, so its label is wired by hand.
            Add<totalCoins>("totalCoins").CoinLabel = Add<Text>("CoinLabel");
            Add<InputField>("inpName");
        }
        else if (scene == "levelload")
        {
            Add<levelload>("levelload");
        }
        else if (scene.StartsWith("test"))
        {
            // Every name starting with "test" builds the same track; which cars it holds comes
            // from PlayerData.persistentData.
            Track();
        }
    }

    /// <summary>A track (test1..test5): the race's managers, camera, a wall and the cars in grid order.</summary>
    static void Track()
    {
        gameControl control = Add<gameControl>("gameControl");
        control.diff = 1f;
        control.diffN = 10;
        control.qTimes = new[] { 11f };
        // Every array on gameControl gets 10 objects; playerPos is left for the scene's own code.
        Fill(control, field => 10, "playerPos");
        // Fill creates plain GameObjects hidden, so txtRank, if Fill made it, has to be shown
        // here.
        control.txtRank.SetActive(true);
        Add<RaceManager>("RaceManager");
        Add<RankManager>("RankManager");
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camFollow follow = camera.AddComponent<camFollow>();
        camera.AddComponent<FPSDisplay>();
        camera.AddComponent<screenshot>();
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        wall.AddComponent<Collider>();

        PlayerData data = PlayerData.persistentData;
        // A single race uses its own grid, a league race the league's; the grid order sets the
        // starting slots below.
        List<careerTeam> grid = data.IsSingleRace ? data.srGrid : data.league.grid;
        for (int i = 0; i < grid.Count; i++)
        {
            GameObject car = new GameObject(grid[i].isAI ? grid[i].aiDriver : data.playerName);
            // Two columns 4 apart, rows 6 back: i = 0 → (0, 0, 0), i = 1 → (4, 0, -6), i = 2 → (0,
            // 0, -12), so every car but the first starts behind the z = 0 line.
            car.transform.position = new Vector3(i % 2 * 4f, 0f, -6f * i);
            Rigidbody body = car.AddComponent<Rigidbody>();
            VehicleController vehicle = car.AddComponent<VehicleController>();
            car.AddComponent<VehicleDamage>();
            Statistics stats = car.AddComponent<Statistics>();
            if (grid[i].isAI)
            {
                car.tag = "Opponent";
                OpponentControl ai = car.AddComponent<OpponentControl>();
                opponentManager manager = car.AddComponent<opponentManager>();
                manager.stats = stats;
                manager.OC = ai;
                manager.vc = vehicle;
                manager.lod = new[] { new GameObject(car.name + " lod0"), new GameObject(car.name + " lod1") };
                // Only lod0 starts shown.
                manager.lod[1].SetActive(false);
                // AI cars get none of the player-only parts below.
                continue;
            }
            car.tag = "Player";
            car.AddComponent<PlayerControl>();
            car.AddComponent<playerManager>();
            car.AddComponent<Odometer>();
            // The camera follows the last non-AI car in the grid.
            follow.target = follow.camPos1 = car.transform;
            dust dust = Add<dust>("dust");
            dust.gameObject.AddComponent<ParticleSystemRenderer>();
            dust.DustParticles = dust.gameObject.AddComponent<ParticleSystem>();
            // The dust and wallForce objects get the player car's own Rigidbody.
            dust.DustBody = body;
            Add<wallForce>("wallForce").rb = body;
        }
    }

    /// <summary>
    /// Resources.loading is true during this call, so the GameObject made here stays out of the
    /// scene; a Sprite is a bare named object.
    /// </summary>
    public static UnityEngine.Object Asset(string path, Type type)
    {
        if (type == typeof(Sprite)) return new Sprite { name = path };
        GameObject asset = new GameObject(path);
        if (path.StartsWith("MenuCars/")) asset.AddComponent<menuCar>();
        return asset;
    }

    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    /// <summary>
    /// Fills each empty inspector field that holds scene objects with new objects named after the field;
    /// an array gets size(field) of them, numbered from 0. Plain GameObjects start hidden.
    /// </summary>
    static void Fill(Component owner, Func<string, int> size, params string[] runtimeFields)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || field.GetValue(owner) != null || Array.IndexOf(runtimeFields, field.Name) >= 0) continue;
            if (!field.FieldType.IsArray)
            {
                field.SetValue(owner, Make(type, field.Name));
                continue;
            }
            // An array field named "panels" with size 8 holds panels0 to panels7.
            Array objects = Array.CreateInstance(type, size(field.Name));
            for (int i = 0; i < objects.Length; i++) objects.SetValue(Make(type, field.Name + i), i);
            field.SetValue(owner, objects);
        }
    }

    static UnityEngine.Object Make(Type type, string name)
    {
        // Materials are plain objects with no GameObject.
        if (type == typeof(Material)) return new Material { name = name };
        GameObject made = new GameObject(name);
        if (type == typeof(GameObject))
        {
            made.SetActive(false);
            return made;
        }
        // A Button also gets a Text on the same object, where GetComponentInChildren finds it.
        if (type == typeof(Button)) made.AddComponent<Text>();
        // For Transform, the new object's own transform is returned rather than a second one
        // added.
        return type == typeof(Transform) ? made.transform : made.AddComponent(type);
    }
}
