// The host's part of a Unity player: registers the scenes, sets the player's data folder, loads
// the first scene, then runs the commands read from standard input, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BlackjackGame");
        Host.Identifier = PlayerPrefKeys.game_bundle_identifier;
        Host.LoadFirstScene(args.Length > 0 ? args[0] : "Splash");

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Commands.Run(line);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.Error.WriteLine("Bad command: " + line);
            }
        }

        // Closing the app sends it to the background first.
        Host.Pause(true);
        Host.Quit();
    }
}

/// <summary>
/// The example's commands: tap, pointer, wait, pause, resume and show.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        switch (words[0])
        {
            case "tap":
                Tap(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "pointer":
                Host.Pointer(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "pause":
                Host.Pause(true);
                break;
            case "resume":
                Host.Pause(false);
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.Error.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// What a button, toggle, event trigger or animation event does: calls the public method on
    /// the active component of that type, or, for a method with no parameter given an argument, on
    /// that type's component of the object so named.
    /// </summary>
    public static void Tap(string target, string arg)
    {
        string[] parts = target.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]);
        Component component = type == null ? null : (Component)UnityEngine.Object.FindObjectOfType(type);
        MethodInfo method = Method(type, parts[parts.Length - 1], arg == null ? 0 : 1);
        if (method == null && arg != null && (method = Method(type, parts[parts.Length - 1], 0)) != null)
        {
            component = (Component)Argument(arg, type);
            arg = null;
        }
        if (component == null || method == null)
        {
            Console.Error.WriteLine("Nothing to tap: " + target);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = parameters.Select(p => arg == null ? Type.Missing : Argument(arg, p.ParameterType)).ToArray();
        try
        {
            method.Invoke(component, args);
        }
        catch (TargetInvocationException e)
        {
            UnityEngine.Debug.LogException(e.InnerException);
        }
    }

    static MethodInfo Method(Type type, string name, int count)
    {
        return type?.GetMethods().FirstOrDefault(m => m.Name == name
            && m.GetParameters().Count(p => !p.IsOptional) <= count && count <= m.GetParameters().Length);
    }

    static object Argument(string arg, Type type)
    {
        if (type == typeof(string))
            return arg;
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        GameObject named = UnityEngine.Object.FindObjectsOfType<Transform>(true)
            .OrderBy(t => !t.gameObject.activeInHierarchy).FirstOrDefault(t => t.name == arg)?.gameObject;
        if (named == null || type == typeof(GameObject))
            return named;
        return type == typeof(Transform) ? named.transform : named.GetComponent(type);
    }

    /// <summary>
    /// The screen: the scene's name, then each active text that shows something, with its path.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>(false).Where(t => t.text.Length > 0))
            screen.Append(Path(text.transform) + ": " + text.text.Replace("\n", " ") + "\n");
        return screen.ToString();
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
