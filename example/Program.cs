// The host's part, as the Unity player would do it: builds a scene, runs frames at a fixed step and
// reads lines from standard input. No game logic here.
//   Name args...        an in-game console command
//   :frames N           runs N frames          :key KEY N      holds a key for N frames
//   :mouse X Y          moves the mouse        :press / :release  the left mouse button
//   :click LABEL        presses an OnGUI button
//   :drag NAME X Y      drags the named UI element to the screen point (X, Y) and lets go
//   :scene NAME         loads a scene          :call Type.Method args...  a call as the Lua UI makes it
//                       (a JSON object argument is written without spaces)
//   :pause / :resume / :focus / :blur          the application callbacks
//   :quit               sends OnApplicationQuit and ends
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.Launch);
        Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try
            {
                if (!Run(line)) break;
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        Engine.ApplicationQuit();
        return 0;
    }

    static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case ":frames": Frames(int.Parse(words[1])); break;
            case ":key":
                KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                Input.SetKey(key, true);
                Frames(words.Length > 2 ? int.Parse(words[2]) : 1);
                Input.SetKey(key, false);
                Frames(1);
                break;
            case ":mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); Frames(1); break;
            case ":press": Input.SetMouseButton(0, true); Frames(1); break;
            case ":release": Input.SetMouseButton(0, false); Frames(1); break;
            case ":click": GUILayout.Press(line.Substring(7)); Frames(1); break;
            case ":drag": Drag(GameObject.Find(words[1]), float.Parse(words[2]), float.Parse(words[3])); break;
            case ":scene": SceneManager.LoadScene(words[1]); Frames(1); break;
            case ":pause": Engine.ApplicationPause(true); break;
            case ":resume": Engine.ApplicationPause(false); break;
            case ":focus": Engine.ApplicationFocus(true); break;
            case ":blur": Engine.ApplicationFocus(false); break;
            case ":call": Console.WriteLine("= " + Call(words[1], words.Skip(2).ToArray())); Frames(1); break;
            case ":quit": return false;
            default:
                Console.WriteLine("= " + ConsoleCommandsRepository.Instance.ExecuteCommand(line));
                Frames(1);
                break;
        }
        return true;
    }

    // Frames run in real time at the frame rate the game asks for (60 when it asks for none).
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Engine.Frame(dt);
            System.Threading.Thread.Sleep((int)(dt * 1000));
        }
    }

    // As the event system does: pointer down on the element, the pointer moved to (x, y) with a drag
    // event, then pointer up unless the element is gone; tells whether it is still there.
    static void Drag(GameObject go, float x, float y)
    {
        PointerEventData data = new PointerEventData();
        go.GetComponent<IPointerDownHandler>().OnPointerDown(data);
        Input.mousePosition = new Vector3(x, y, 0);
        go.GetComponent<IDragHandler>().OnDrag(data);
        Frames(2);
        if (go) go.GetComponent<IPointerUpHandler>().OnPointerUp(data);
        Frames(1);
        Console.WriteLine("= " + (go ? "released" : "taken"));
    }

    // Type.Method args: static, else on the scene's instance, GetInstance() or Instance.
    static object Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(target.Substring(0, dot)))
            .FirstOrDefault(t => t != null) ?? throw new Exception("no type " + target.Substring(0, dot));
        MethodInfo m = type.GetMethods().FirstOrDefault(x => x.Name == target.Substring(dot + 1)
            && args.Length <= x.GetParameters().Length && args.Length >= x.GetParameters().Count(p => !p.IsOptional))
            ?? throw new Exception("no method " + target);
        object self = null;
        if (!m.IsStatic)
        {
            const BindingFlags StaticPublic = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            self = typeof(UnityEngine.Object).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectOfType(type) : null;
            if (self == null) self = type.GetMethod("GetInstance", StaticPublic, Type.EmptyTypes)?.Invoke(null, null);
            if (self == null) self = type.GetProperty("Instance", StaticPublic)?.GetValue(null);
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] values = ps.Select((p, i) => i >= args.Length ? p.DefaultValue
            : p.ParameterType == typeof(LuaInterface.LuaFunction) ? new LuaInterface.LuaFunction()
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
            : p.ParameterType == typeof(SimpleJson.JsonObject) ? SimpleJson.SimpleJson.DeserializeObject(args[i])
            : Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        return m.Invoke(self, values);
    }
}
