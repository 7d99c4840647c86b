// The start: plays the engine's part. It starts the scene "gameload", then turns each line read from
// standard input into what Unity would deliver (a click, key press, contact, control change or an
// inspector read) and runs a frame after it; "quit" or the end of input quits the app.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Type[] types = typeof(PlayerData).Assembly.GetTypes();

    public static void Main()
    {
        Start();
        Play(Console.In);
        Engine.Quit();
    }

    public static void Start()
    {
        Engine.sceneBuilder = Scenes.Build;
        Engine.assetMaker = Scenes.Asset;
        Engine.Start("gameload");
        Frames(1);
    }

    /// <summary>Carries out the player's lines until "quit", the end of input or the app quitting.</summary>
    public static void Play(TextReader input)
    {
        string line;
        while (!Engine.quitRequested && (line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            try { Frames(Do(line.Trim())); }
            catch (Exception e) { Console.Error.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>Runs n frames, and one more after each that loaded a scene, so the new scene has started.</summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) while (Engine.Frame()) { }
    }

    /// <summary>Carries out one line; gives the number of frames to run after it.</summary>
    static int Do(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 3);
        string arg = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "": return 1;
            case "wait": return (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
            case "key": Engine.PressKey(words[1]); return 1;
            case "set": Set(Named(words[1]), arg ?? ""); return 1;
        }
        Type type = types.FirstOrDefault(t => t.Name == words[0]) ?? throw new Exception("no class " + words[0]);
        Component target = Engine.FindComponent(type) ?? throw new Exception("no " + words[0] + " in the scene");
        MethodInfo method = type.GetMethods(members).FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null)
        {
            Console.WriteLine(line + " = " + Show(words[1].Split('.').Aggregate((object)target, Read)));
            return 1;
        }
        method.Invoke(target, method.GetParameters().Select(p => Arg(p.ParameterType, arg)).ToArray());
        return 1;
    }

    static GameObject Named(string name) { return GameObject.Find(name) ?? throw new Exception("no object " + name); }

    static void Set(GameObject control, string value)
    {
        if (control.GetComponent<Slider>()) control.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (control.GetComponent<Toggle>()) control.GetComponent<Toggle>().isOn = bool.Parse(value);
        else control.GetComponent<InputField>().text = value;
    }

    static object Arg(Type type, string arg)
    {
        if (type == typeof(Collision)) return new Collision { transform = Named(arg).transform };
        if (typeof(Component).IsAssignableFrom(type)) return Named(arg).GetComponent(type);
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static object Read(object from, string member)
    {
        FieldInfo field = from.GetType().GetField(member, members);
        PropertyInfo property = from.GetType().GetProperty(member, members);
        if (field == null && property == null) throw new Exception("no " + member);
        return field != null ? field.GetValue(from) : property.GetValue(from);
    }

    static string Show(object value)
    {
        if (value is IEnumerable && !(value is string)) return string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show));
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
