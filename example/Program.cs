// The host: what Unity's player does here. Loads the start layout Resources/scene/<name>.prefab (its top objects
// the scene's roots), then runs
// frames and passes the input as the commands on standard input say, one a line:
//   wait S        frames of 1/30 s for S seconds, a GUI pass each frame
//   tap PATH      the object at PATH: a UI object through NGUI, else a touch at its screen position
//   touch X Y S [B]  hold mouse button B (0 left, the default; 1 right) at screen X,Y for S seconds
//   menu PATH NAME  run the [ContextMenu("NAME")] method of the object at PATH, as the editor's context menu
//   click X Y     a GUI click at X,Y (origin top left);  type TEXT  TEXT and Enter into the focused text field
//   show PATH     the tree under PATH: active state, label texts, sprite names (no PATH: the last GUI pass)
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

class Program
{
    const float FRAME = 1f / 30;

    static void Main(string[] args)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "SKY.sln")))
            dir = Path.GetDirectoryName(dir);
        Host.resourcesPath = Path.Combine(dir, "SKY", "Resources");
        // the game's scripts, where the layouts' components are
        System.Reflection.Assembly.Load("SKY");
        Host.LoadScene(args.Length > 0 ? args[0] : "game");
        Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', 2);
            string rest = w.Length > 1 ? w[1] : "";
            string[] n = rest.Split(' ');
            switch (w[0])
            {
            case "wait":
                for (float t = 0; t < Number(n[0]) - 0.001f; t += FRAME)
                    Frame();
                break;
            case "tap":
                if (Find(rest)) Tap(Find(rest));
                break;
            case "touch":
                int button = n.Length > 3 ? int.Parse(n[3]) : 0;
                Host.mousePosition = new Vector3(Number(n[0]), Number(n[1]), 0);
                Host.mouseButtons[button] = true;
                for (float t = 0; t < Number(n[2]) - 0.001f; t += FRAME)
                    Frame();
                Host.mouseButtons[button] = false;
                Frame();
                break;
            case "menu":
                if (Find(n[0])) Menu(Find(n[0]), rest.Substring(n[0].Length + 1));
                Frame();
                break;
            case "click":
                Host.Click(new Vector2(Number(n[0]), Number(n[1])));
                Frame();
                break;
            case "type":
                Host.Type(rest);
                Frame();
                break;
            case "show":
                if (rest.Length == 0)
                    Host.drawn.ForEach(Console.WriteLine);
                else if (Find(rest))
                    Show(Find(rest).transform, "");
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
            }
        }
    }

    // the object at PATH; a path that names none is said, and the command skipped
    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Console.WriteLine("not found: " + path);
        return go;
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Frame()
    {
        Host.Step(FRAME);
        Host.GUIPass();
    }

    static void Tap(GameObject go)
    {
        if (go.GetComponent<UIWidget>() || go.GetComponent<UIEventListener>() || go.GetComponent<UIButton>())
        {
            // NGUI sends the click from UICamera's Update: what the handler throws is logged and the run goes on
            try
            {
                UICamera.Click(go);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            Frame();
            return;
        }
        Host.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        Host.mouseButtons[0] = true;
        Frame();
        Host.mouseButtons[0] = false;
        Frame();
    }

    // the editor runs a context menu item between frames; what it throws is logged
    static void Menu(GameObject go, string name)
    {
        foreach (MonoBehaviour m in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (m.gameObject != go)
                continue;
            foreach (MethodInfo mi in m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ContextMenu item = mi.GetCustomAttribute<ContextMenu>();
                if (item == null || item.menuItem != name)
                    continue;
                try
                {
                    mi.Invoke(m, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
        Console.WriteLine("no menu " + name + " on " + go.name);
    }

    static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        string s = indent + go.name + (go.activeSelf ? "" : " (inactive)");
        UILabel label = go.GetComponent<UILabel>();
        if (label)
            s += " label=\"" + label.text + "\"";
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite)
            s += " sprite=" + sprite.spriteName;
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; ++i)
            Show(t.GetChild(i), indent + "  ");
    }
}
