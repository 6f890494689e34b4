// Unity's player, as far as the game needs it: builds the scenes of Scenes.cs, starts the first one,
// "Splash", plays the splash's animation (its end calls Splashscreen.ChangeScene) and runs the frame
// loop on the main thread. Standard input is read on a background thread; one command a frame is
// executed between frames, so the game runs on while none arrives. At the end of input the game
// runs on until Application.Quit. Commands, one a line:
//   show                        the scene's name, then every active Text, InputField and Toggle
//   tap Script.Method [args…]   calls that public method on the scene's object of that script;
//                               Script#N names its N-th object (from 1, in show's order)
//   type Script.field text…     sets that InputField's text (a Toggle's: true or false); Script#N as in tap
//   key escape                  presses Escape for one frame
//   wait seconds                lets frames run
//   quit                        ends
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float SplashSeconds = 1f;

    static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();

    public static void Main()
    {
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Enqueue(line);
            }
        });
        reader.IsBackground = true;
        reader.Start();

        Scenes.Register();
        EngineLoop.Start("Splash");
        EngineLoop.Run(SplashSeconds);
        if (Application.loadedLevelName == "Splash")
        {
            ((Splashscreen)EngineLoop.FindScript("Splashscreen")).ChangeScene();
        }
        while (EngineLoop.RunFrame())
        {
            if (commands.TryDequeue(out string line) && !Execute(line.Trim()))
            {
                return;
            }
        }
    }

    /// <summary>Runs one command; false for quit.</summary>
    static bool Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            switch (words[0])
            {
                case "show":
                    Show();
                    break;
                case "tap":
                    Tap(words[1], words.Skip(2).ToArray());
                    break;
                case "type":
                    Type(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "key" when words.Length == 2 && words[1] == "escape":
                    EngineLoop.PressKey(KeyCode.Escape);
                    break;
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    return false;
                default:
                    Console.Error.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(line + ": " + (e is TargetInvocationException ? e.InnerException.ToString() : e.Message));
        }
        return true;
    }

    static void Show()
    {
        Console.WriteLine("screen " + Application.loadedLevelName);
        foreach (Component c in EngineLoop.ShownComponents())
        {
            string value = c is Text text ? text.text : c is InputField field ? field.text : ((Toggle)c).isOn.ToString().ToLowerInvariant();
            Console.WriteLine("  " + EngineLoop.PathOf(c.transform) + ": " + value.Replace("\n", "\\n"));
        }
        Console.WriteLine("end of screen");
    }

    /// <summary>The scene's object of the script: "Script", or "Script#N" for the N-th that show lists.</summary>
    static MonoBehaviour Script(string name)
    {
        string[] parts = name.Split('#');
        MonoBehaviour script = EngineLoop.FindScript(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
        if (script == null)
        {
            throw new ArgumentException("no " + name + " in scene " + Application.loadedLevelName);
        }
        return script;
    }

    static void Tap(string target, string[] args)
    {
        string[] names = target.Split('.');
        MonoBehaviour script = Script(names[0]);
        MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new ArgumentException("no public method " + target + " with " + args.Length + " parameters");
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            System.Type type = parameters[i].ParameterType;
            values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
        }
        method.Invoke(script, values);
    }

    static void Type(string target, string text)
    {
        string[] names = target.Split('.');
        MonoBehaviour script = Script(names[0]);
        object field = script.GetType().GetField(names[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
        if (field is Toggle toggle)
        {
            toggle.isOn = bool.Parse(text);
        }
        else
        {
            ((InputField)field).text = text;
        }
    }
}
