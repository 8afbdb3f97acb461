// The start program: plays the engine player's part. It loads the start scene, runs frames and
// takes typed commands (from standard input or a file) as the player's touches and keys.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Filled by the reader thread and drained by Run on the main thread, so it has to be a
    /// concurrent queue.
    /// </summary>
    static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
    /// <summary>
    /// Set by the reader thread once its input has no more lines. It is volatile so the frame loop
    /// sees the change without a lock.
    /// </summary>
    static volatile bool inputEnded;
    /// <summary>
    /// Real time since start. "wait", "hold" and "key" are measured on this clock, not in frames.
    /// </summary>
    static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Invariant culture for this thread and any new ones, so "wait 0.5" parses and positions
        // print with a dot whatever the machine locale.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        string data = Path.Combine(Directory.GetCurrentDirectory(), ".playerdata");
        string script = null;
        bool lua = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // --data and --server consume the next argument, so given last with no value,
                // args[++i] throws. Any other argument is the script file, and the last one wins.
                case "--data": data = args[++i]; break;
                // Set before the scene loads, so code that reads this variable at start sees it.
                case "--server": Environment.SetEnvironmentVariable("GAME_SERVER_URL", args[++i]); break;
                case "--lua": lua = true; break;
                default: script = args[i]; break;
            }
        }

        TextReader input = script == null ? Console.In : new StreamReader(script);
        // ReadLine can block on standard input, so it runs off the main thread while frames go on.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                commands.Enqueue(line);
            }
            // Set only after the last line is queued. Run stops once this is set and the queue is
            // empty.
            inputEnded = true;
        });
        // A background thread does not keep the process alive, so a read still blocked after
        // "quit" does not hold up exit.
        reader.IsBackground = true;
        reader.Start();

        EngineDriver.DataPath = FindDataPath();
        EngineDriver.PersistentDataPath = Path.GetFullPath(data);
        EngineDriver.LoadScene("Start");
        if (lua)
        {
            new GameObject("LuaMain").AddComponent<LuaMainEntry>();
        }
        Run();
        Console.Out.Flush();
        return 0;
    }

    /// <summary>
    /// The folder holding Resources/: the current folder or one above it, else one above the program.
    /// </summary>
    static string FindDataPath()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            // Walks up to the file system root. The current folder and its parents are tried
            // before the program's folder.
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Resources", "Scenes", "Start.view")))
                {
                    return dir.FullName;
                }
            }
        }
        throw new DirectoryNotFoundException("Resources/Scenes/Start.view not found");
    }

    /// <summary>
    /// Frames run all the time; a command runs between two frames, and "wait" and "hold" keep the
    /// next command back while the frames go on.
    /// </summary>
    static void Run()
    {
        double busyUntil = 0;
        KeyCode? released = null;
        // Each turn runs one frame and then at most one command, so two commands never share a
        // frame.
        while (!EngineDriver.QuitRequested)
        {
            EngineDriver.RunFor(1 / 60f);
            // A pressed key is released on the first frame after its time is up. The continue
            // gives the release a frame of its own, before any next command.
            if (released != null && clock.Elapsed.TotalSeconds >= busyUntil)
            {
                EngineDriver.SetKey(released.Value, false);
                released = null;
                continue;
            }
            if (clock.Elapsed.TotalSeconds < busyUntil)
            {
                continue;
            }
            string line;
            if (!commands.TryDequeue(out line))
            {
                // The reader may still be adding lines, so the loop stops only when it has
                // finished and nothing is left.
                if (inputEnded && commands.IsEmpty)
                {
                    break;
                }
                continue;
            }
            line = line.Trim();
            // Blank lines and lines starting with # are skipped and not echoed.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // The verb is the text up to the first space. The rest is the remainder, trimmed, and
            // may be empty.
            string verb = line.Split(' ')[0];
            string rest = line.Substring(verb.Length).Trim();
            try
            {
                switch (verb)
                {
                    case "click": Click(rest); break;
                    case "type": Type(rest); break;
                    case "submit": Find(rest).GetComponent<UIInput>().Submit(); break;
                    case "key":
                        EngineDriver.SetKey(ParseKey(rest), true);
                        released = ParseKey(rest);
                        // A key stays down for at least 1/60 s of real time before release.
                        busyUntil = clock.Elapsed.TotalSeconds + 1 / 60f;
                        break;
                    case "hold":
                        // "hold KEY SECONDS". For example, "hold Space 0.5" keeps Space down for
                        // half a second of real time.
                        string[] parts = rest.Split(' ');
                        EngineDriver.SetKey(ParseKey(parts[0]), true);
                        released = ParseKey(parts[0]);
                        busyUntil = clock.Elapsed.TotalSeconds + float.Parse(parts[1]);
                        break;
                    // Holds back the next command for this many seconds while frames keep running.
                    case "wait": busyUntil = clock.Elapsed.TotalSeconds + float.Parse(rest); break;
                    case "show": Show(true); break;
                    case "scene": Show(false); break;
                    // Returns at once without a further frame. Main still flushes the output.
                    case "quit": return;
                    default: Console.WriteLine("unknown command: " + verb); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }
    }

    static KeyCode ParseKey(string name)
    {
        // Key names match case-insensitively. Enum.Parse also accepts a number string.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static void Click(string path)
    {
        GameObject go = Find(path);
        Collider collider = go.GetComponent<Collider>();
        // Only an object with an enabled collider takes a touch here. Others are reported rather
        // than pressed.
        if (collider == null || !collider.enabled)
        {
            Console.WriteLine("not clickable: " + path);
            return;
        }
        // Press, release, then click, in the order of a real tap.
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
    }

    static void Type(string rest)
    {
        int space = rest.IndexOf(' ');
        string path = space < 0 ? rest : rest.Substring(0, space);
        // With no text after the path, the value becomes empty.
        string text = space < 0 ? "" : rest.Substring(space + 1);
        GameObject go = Find(path);
        // A progress bar takes the text as a number. Anything else needs a UIInput, or the command
        // fails and Run reports it.
        UIProgressBar slider = go.GetComponent<UIProgressBar>();
        if (slider != null)
        {
            slider.value = float.Parse(text);
            return;
        }
        go.GetComponent<UIInput>().value = text;
    }

    /// <summary>
    /// The first active UI object whose path ends with PATH; "(Clone)" in names is ignored.
    /// </summary>
    static GameObject Find(string path)
    {
        // Leading and trailing slashes are dropped, so "/Panel/Button" matches like
        // "Panel/Button".
        path = path.Trim('/');
        foreach (KeyValuePair<string, GameObject> one in Walk(true))
        {
            // Matches whole trailing names: "Panel/Button" finds "UIRoot/Panel/Button" but not
            // "UIRoot/MyPanel/Button". Among duplicates, the first in depth-first order wins.
            if (one.Key == path || one.Key.EndsWith("/" + path))
            {
                return one.Value;
            }
        }
        throw new ArgumentException("no active UI object " + path);
    }

    /// <summary>
    /// Active objects, depth first, with their paths: under a UIRoot (ui) or the others (world).
    /// </summary>
    static IEnumerable<KeyValuePair<string, GameObject>> Walk(bool ui)
    {
        List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject root in EngineDriver.RootObjects())
        {
            Walk(root.transform, "", ui, false, list);
        }
        return list;
    }

    static void Walk(Transform t, string parentPath, bool ui, bool underRoot, List<KeyValuePair<string, GameObject>> list)
    {
        // An inactive object hides its whole subtree, even children that are active themselves.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        // The "(Clone)" suffix is dropped so scripts can name instantiated objects by their
        // template's name.
        string path = parentPath + t.gameObject.name.Replace("(Clone)", "");
        // Once under a UIRoot, every descendant counts as UI.
        underRoot = underRoot || t.GetComponent<UIRoot>() != null;
        if (underRoot == ui)
        {
            list.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), path + "/", ui, underRoot, list);
        }
    }

    static void Show(bool ui)
    {
        foreach (KeyValuePair<string, GameObject> one in Walk(ui))
        {
            GameObject go = one.Value;
            StringBuilder sb = new StringBuilder(one.Key);
            if (!ui)
            {
                Vector3 p = go.transform.position;
                // World objects also show their position, with at most two decimals.
                sb.AppendFormat(" ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                sb.Append(" label=\"" + label.text + "\"");
            }
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
            {
                sb.Append(" sprite=" + sprite.spriteName);
            }
            UIInput inputBox = go.GetComponent<UIInput>();
            if (inputBox != null)
            {
                sb.Append(" input=\"" + inputBox.value + "\"");
            }
            UIProgressBar slider = go.GetComponent<UIProgressBar>();
            if (slider != null)
            {
                sb.AppendFormat(" value={0:0.##}", slider.value);
            }
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null)
            {
                sb.Append(toggle.value ? " [on]" : " [off]");
            }
            Console.WriteLine(sb.ToString());
        }
    }
}
