// The engine's scene files, as code: what each scene holds when it loads, with its inspector fields
// filled, and the assets Resources.Load gives (blank placeholders for the missing art).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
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
            Fill(menu, field => field == "panels" ? 8 : 10, "menuCarObj", "menuCarScr");
            Add<totalCoins>("totalCoins").CoinLabel = Add<Text>("CoinLabel");
            Add<InputField>("inpName");
        }
        else if (scene == "levelload")
        {
            Add<levelload>("levelload");
        }
    }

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
            Array objects = Array.CreateInstance(type, size(field.Name));
            for (int i = 0; i < objects.Length; i++) objects.SetValue(Make(type, field.Name + i), i);
            field.SetValue(owner, objects);
        }
    }

    static UnityEngine.Object Make(Type type, string name)
    {
        if (type == typeof(Material)) return new Material { name = name };
        GameObject made = new GameObject(name);
        if (type == typeof(GameObject))
        {
            made.SetActive(false);
            return made;
        }
        if (type == typeof(Button)) made.AddComponent<Text>();
        return type == typeof(Transform) ? made.transform : made.AddComponent(type);
    }
}
