// The host's commands: what a finger, the back button and the phone would do, and what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>
    /// Invariant culture makes numbers parse with a dot decimal separator whatever the machine's
    /// locale, so "0.5" is always one half.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    // In the background the player loop stands still.
    public static bool paused;

    /// <summary>
    /// Splits the line into at most three words, and the third keeps its inner spaces, so "type X.f
    /// hello world" sets the text "hello world". Returns the text to print (empty when there is
    /// none), or null for quit. A missing word throws and comes back as an error line.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        try
        {
            switch (words[0])
            {
                case "click": return Click(words[1], words.Length > 2 ? words[2] : null);
                case "type": return Type(words[1], words.Length > 2 ? words[2] : string.Empty);
                case "touch":
                    // Coordinates are given in a 1080×1920 frame and scaled to the real screen: on
                    // a 540×960 screen, "touch 540 960" lands at 270, 480.
                    InControl.TouchManager.SetTouch(new Vector2(Float(words[1]) * UnityEngine.Screen.width / 1080f, Float(words[2]) * UnityEngine.Screen.height / 1920f));
                    return Frames(2);
                case "release":
                    InControl.TouchManager.ClearTouch();
                    return Frames(2);
                case "move":
                    InControl.InputManager.ActiveDevice.Direction.Set(Float(words[1]), Float(words[2]));
                    return Frames(2);
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    return Frames(3);
                case "alert":
                    PaperPlaneTools.Alert.Press(words[1]);
                    return Frames(2);
                case "wait":
                    // While paused the player loop is not advanced, so waiting only lets real time
                    // pass.
                    if (paused) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(Float(words[1])));
                    else PlayerLoop.Run(Float(words[1]));
                    return string.Empty;
                case "pause":
                    Application.Pause(true);
                    paused = true;
                    return string.Empty;
                case "resume":
                    paused = false;
                    Application.Pause(false);
                    return Frames(2);
                case "screen": return Screen();
                // Null tells the read loop to stop.
                case "quit": return null;
                default: return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // Reflection wraps exceptions thrown by an invoked method in
            // TargetInvocationException, so the inner message is the one reported.
            return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
        }
    }

    static float Float(string s)
    {
        return float.Parse(s, Invariant);
    }

    /// <summary>
    /// Advances the player loop by count frames and returns empty output, so a command can end with
    /// "return Frames(n)".
    /// </summary>
    static string Frames(int count)
    {
        for (var i = 0; i < count; i++) PlayerLoop.Frame();
        return string.Empty;
    }

    /// <summary>
    /// Accepts "Type" or "Owner/Type"; the full type name is looked up in every loaded assembly and
    /// the first match wins. Without an owner it returns the first component that is active in the
    /// hierarchy and, for behaviours, enabled. With an owner it searches under every root object,
    /// inactive ones too, for a component on an object named owner. With no slash, IndexOf gives -1
    /// and Substring(0) keeps the whole name.
    /// </summary>
    static Component Find(string typeName)
    {
        var slash = typeName.IndexOf('/');
        var owner = slash < 0 ? null : typeName.Substring(0, slash);
        typeName = typeName.Substring(slash + 1);
        var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no type " + typeName);
        var found = owner == null
            ? Object.FindObjectsOfType(type).OfType<Component>().FirstOrDefault(c => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
            : Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
                .SelectMany(t => t.gameObject.GetComponentsInChildren(type, true)).FirstOrDefault(c => c.name == owner);
        return found ?? throw new ArgumentException("no active " + typeName);
    }

    /// <summary>
    /// Splits at the last dot, so "main/Panel.Show" gives "main/Panel" and "Show". Candidates are
    /// public instance methods taking no argument, or one argument when arg is given. Overloads
    /// without a string parameter come first, so with Select(int) and Select(string) the int one is
    /// used.
    /// </summary>
    static string Click(string target, string arg)
    {
        var dot = target.LastIndexOf('.');
        var component = Find(target.Substring(0, dot));
        var name = target.Substring(dot + 1);
        var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1))
            .OrderBy(m => m.GetParameters().Any(p => p.ParameterType == typeof(string)) ? 1 : 0)
            .FirstOrDefault() ?? throw new ArgumentException("no method " + target);
        var args = arg == null ? new object[0] : new[] { Argument(component, method.GetParameters()[0].ParameterType, arg) };
        method.Invoke(component, args);
        return Frames(2);
    }

    /// <summary>
    /// Strings pass as they are and enums parse by name. Unity objects come from a field of that
    /// name on the component (any visibility), or, if there is none or it is null, from the
    /// same-named child's component of that type. Anything else goes through Convert.ChangeType.
    /// </summary>
    static object Argument(Component component, System.Type type, string arg)
    {
        if (type == typeof(string)) return arg;
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (typeof(Object).IsAssignableFrom(type))
            return component.GetType().GetField(arg, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(component)
                ?? component.transform.Find(arg).gameObject.GetComponent(type);
        return Convert.ChangeType(arg, type, Invariant);
    }

    static string Type(string target, string text)
    {
        var dot = target.LastIndexOf('.');
        var component = Find(target.Substring(0, dot));
        // The last segment must name a public field holding an InputField; its text is set
        // directly and one frame runs.
        var field = (InputField)component.GetType().GetField(target.Substring(dot + 1)).GetValue(component);
        field.text = text;
        return Frames(1);
    }

    /// <summary>
    /// Slash-joined object names from the root down, such as "Root/UI/main/Text".
    /// </summary>
    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// Writes "path: text" for enabled Text components, InputFields and TextMeshes on active
    /// objects with non-empty text. It then adds the gacha, any open dialog, the game state and,
    /// while playing, each minimap's player position.
    /// </summary>
    static string Screen()
    {
        var text = new StringBuilder();
        void Shown(Component c, string s)
        {
            if (c.gameObject.activeInHierarchy && !string.IsNullOrEmpty(s)) text.Append(Path(c.transform)).Append(": ").Append(s).Append('\n');
        }
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled)) Shown(t, t.text);
        foreach (var t in Object.FindObjectsOfType<InputField>()) Shown(t, t.text);
        foreach (var t in Object.FindObjectsOfType<TextMesh>()) Shown(t, t.text);
        foreach (var g in Object.FindObjectsOfType<GachaController>())
            text.Append("gacha: ").Append(string.Join(", ", g.ballPool.GetComponentsInChildren<GachaBall>().Select(b => b.type))).Append(g.claimReady ? "; claim ready" : "")
                .Append(string.Concat(g.ballDispenser.GetComponentsInChildren<GachaBall>().Select(b => "; claimed " + b.type + " (" + b.coins + " coins)"))).Append('\n');
        if (PaperPlaneTools.Alert.Current != null)
            text.Append("dialog: ").Append(PaperPlaneTools.Alert.Current).Append('\n');
        text.Append("state: ").Append(State()).Append('\n');
        if (GameManager.Instance.isPlaying)
            foreach (var m in Object.FindObjectsOfType<MinimapController>())
                text.Append("minimap: ").Append(m.player.GetComponent<RectTransform>().anchoredPosition).Append('\n');
        return text.ToString();
    }

    static string State()
    {
        if (!GameManager.Instance.isPlaying) return "not playing";
        // Score, blocks and kills come from the main player; the alive count is taken over
        // allPlayers.
        var pool = Object.FindObjectsOfType<PlayerPoolController>().First();
        var main = pool.mainPlayer;
        var alive = pool.allPlayers.Count(p => p.status == PlayerStatusType.Alive);
        return string.Format(Invariant, "score {0}, blocks {1}, kills {2}, players alive {3}", main.score, main.blocks, main.kills, alive);
    }
}
