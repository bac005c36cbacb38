// Stand-in for Unity's Resources: assets are JSON files under Application.dataPath + "/Resources/".
// A view (prefab) becomes a GameObject hierarchy kept out of the scene (Instantiate puts a copy
// in); an asset with a "type" becomes that object with its fields set. Missing art is a blank
// placeholder named after the path; anything else missing is null. LoadAsset and FromJson are the
// loader the LuaFramework ResourceManager stand-in uses too.
//   view:  {"name":"X","active":true,"components":[{"type":"UnityEngine.UI.Text","fields":{"text":"1"}}],"children":[...]}
//   asset: {"type":"AssetBundleManager","fields":{...}}
// A field of a GameObject or Component type takes a path inside the view ("" is the root), else
// a Resources path; other fields take JSON for their type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return LoadAsset(path, typeof(T)) as T; }

        // The asset at a path relative to the Resources folder, without extension; loaded once.
        public static Object LoadAsset(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object o;
            if (cache.TryGetValue(key, out o) && o) return o;
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (File.Exists(file)) o = FromJson(File.ReadAllText(file), type, Path.GetFileName(path));
            else if (type == typeof(Sprite)) o = new Sprite { name = path };
            else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D { name = path };
            else return null;
            return o == null ? null : cache[key] = o;
        }

        // A view or an asset from its JSON text, or null when it is not of the type asked for.
        public static Object FromJson(string json, Type type, string name = null)
        {
            List<Action> links = new List<Action>();
            Object o;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement e = doc.RootElement, v;
                if (e.TryGetProperty("type", out v))
                {
                    o = (Object)Activator.CreateInstance(FindType(v.GetString()), true);
                    o.name = e.TryGetProperty("name", out v) ? v.GetString() : name ?? "";
                    if (e.TryGetProperty("fields", out v)) SetFields(o, v, null, links);
                }
                else
                    o = View(e, null, null, name, links);
                foreach (Action link in links) link();
            }
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) o = go.GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }

        static GameObject View(JsonElement e, Transform parent, GameObject root, string name, List<Action> links)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : name ?? "New Game Object");
            Engine.objects.Remove(go);
            go.prefab = true;
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("active", out v) && !v.GetBoolean()) go.SetActive(false);
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type t = FindType(c.GetProperty("type").GetString());
                    Component comp = t == typeof(Transform) ? go.transform : go.AddComponent(t);
                    JsonElement f;
                    if (c.TryGetProperty("fields", out f)) SetFields(comp, f, root ?? go, links);
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) View(c, go.transform, root ?? go, null, links);
            return go;
        }

        static void SetFields(object target, JsonElement fields, GameObject root, List<Action> links)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                MemberInfo m = Member(target.GetType(), p.Name);
                if (m == null) throw new MissingMemberException(target.GetType().FullName, p.Name);
                FieldInfo f = m as FieldInfo;
                Type type = f != null ? f.FieldType : ((PropertyInfo)m).PropertyType;
                Action<object> set = x => { if (f != null) f.SetValue(target, x); else ((PropertyInfo)m).SetValue(target, x); };
                if (typeof(Object).IsAssignableFrom(type) && p.Value.ValueKind == JsonValueKind.String)
                {
                    string path = p.Value.GetString();
                    links.Add(() => set(Link(root, path, type)));
                }
                else
                    set(p.Value.Deserialize(type, options));
            }
        }

        static MemberInfo Member(Type type, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, all) ?? t.GetProperty(name, all);
                if (m != null) return m;
            }
            return null;
        }

        static Object Link(GameObject root, string path, Type type)
        {
            Transform t = root == null ? null : path == "" ? root.transform : root.transform.Find(path);
            if (t != null && type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            if (t != null && typeof(Component).IsAssignableFrom(type)) return t.gameObject.GetComponent(type);
            return LoadAsset(path, type);
        }

        // A type by its full name in any loaded assembly; the game's types are in assembly Game.
        static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? Type.GetType(name + ", Game") ?? throw new TypeLoadException(name);
        }
    }
}
