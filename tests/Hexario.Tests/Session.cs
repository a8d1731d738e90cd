/*
 * Lets tests restart the game inside one process, send it text commands and capture what it
 * answers and prints. Start clears objects and static state by reflection, then starts the game
 * with a new temporary data folder unless one is passed, so a test can reuse a folder across
 * starts. Printed sends both console streams to one writer and restores them even when a command
 * throws. Tests run one at a time because they share the console and statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
    const BindingFlags Hidden = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "hexario-tests", Guid.NewGuid().ToString("N"));
    }

    // A new start in the same process: what a new process would not remember is forgotten first.
    public static string Start(string data = null, int seed = 1)
    {
        // Without a folder, each start gets a unique directory under the temp path.
        data = data ?? NewData();
        UnityEngine.Object.DestroyAll();
        ForgetStatics();
        Game.Start(data, seed);
        return data;
    }

    public static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Commands.Run));
    }

    // What the commands answer plus what the game and its stand-ins print meanwhile.
    public static string Printed(Action action, params string[] commands)
    {
        var (stdout, stderr) = (Console.Out, Console.Error);
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try
        {
            action?.Invoke();
            // A command string may hold several lines; each line runs as its own command.
            var answers = Run(commands.SelectMany(c => c.Split('\n')).ToArray());
            // Printed text comes first, then the command answers.
            return printed + answers;
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
    }

    public static string Printed(params string[] commands)
    {
        return Printed(null, commands);
    }

    public static int Count(string text, string part)
    {
        // Counts non-overlapping occurrences: "abab" split by "ab" gives three pieces, so 2.
        return text.Split(part).Length - 1;
    }

    static void ForgetStatics()
    {
        // Static, settable delegate fields in the game's assembly, skipping open generic types and
        // type names containing '<'.
        foreach (var field in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.FullName.Contains('<'))
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
            .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsLiteral))
        {
            var invoke = field.FieldType.GetMethod("Invoke");
            // Fields whose delegate returns a value are left unchanged.
            if (invoke.ReturnType != typeof(void)) continue;
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            // A do-nothing delegate with matching parameters stops handlers from an earlier start
            // from firing.
            field.SetValue(null, Expression.Lambda(field.FieldType, Expression.Empty(), parameters).Compile());
        }
        // The mission set array keeps its sets across starts, so each set and mission loses its
        // user model and handlers.
        foreach (var set in (MissionSet[])typeof(MissionFactory).GetField("missionSetArray", Hidden).GetValue(null))
        {
            typeof(MissionSet).GetField("_userModel", Hidden).SetValue(set, null);
            set.onMissionComplete = delegate { };
            set.onComplete = delegate { };
            foreach (var mission in set.missions)
            {
                typeof(Mission).GetField("_userModel", Hidden).SetValue(mission, null);
                mission.onComplete = delegate { };
            }
        }
        typeof(MissionFactory).GetField("_missionSet", Hidden).SetValue(null, null);
        typeof(MissionFactory).GetField("_missionSetData", Hidden).SetValue(null, null);
        typeof(PaperPlaneTools.Alert).GetProperty("Current").SetValue(null, null);
    }
}
