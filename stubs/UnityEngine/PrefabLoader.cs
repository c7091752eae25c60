// Stands in for the engine's prefab assets and Instantiate: a prefab is a JSON file turned into a template GameObject tree.
//
// Format: {"name":"Root","active":true,"components":[{"type":"UILabel","fields":{"text":"hi","width":100}}],"children":[ ...same shape... ]}
// - "type": a component class by short or full name, from any loaded assembly ("Transform" sets the object's own transform).
// - "fields": public or [SerializeField] fields and settable properties, by name. Numbers, strings, bools and enums by name
//   convert to the member's type; Vector2/3/4 as [x,y(,z,w)], Color as [r,g,b,a]. "@a/b" is the object at that path below
//   the prefab's root ("@" alone is the root), or its component of the member's type; "prefab:some/path" is the prefab
//   Resources.Load gives for that path; an array fills a List<T> or T[].
// - Every other null serialized field of a GameObject, Transform or component type gets a new child named after the field
//   (with a component of that type), filled the same way down to three levels; serialized arrays and lists left null become empty.
// A loaded prefab is a template: out of the scene, never woken. Instantiate makes the live copy and runs Awake/OnEnable then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        // Fields a prefab sets to null stay null: only fields it leaves out get a new child.
        static readonly HashSet<KeyValuePair<Component, string>> givenNull = new HashSet<KeyValuePair<Component, string>>();

        internal static void ClearCache() { cache.Clear(); }

        /// <summary>The template for a prefab file, loaded once; null when the file is missing.</summary>
        internal static GameObject Load(string file)
        {
            GameObject go;
            if (cache.TryGetValue(file, out go)) return go;
            if (!File.Exists(file)) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(file)))
                return Build(doc.RootElement, file);
        }

        /// <summary>A template from prefab bytes, or null when they are not a prefab.</summary>
        internal static GameObject FromJson(byte[] data)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(data))
                {
                    JsonElement r = doc.RootElement;
                    if (r.ValueKind != JsonValueKind.Object || !(r.TryGetProperty("components", out _) || r.TryGetProperty("children", out _))) return null;
                    return Build(r, null);
                }
            }
            catch (JsonException) { return null; }
        }

        static GameObject Build(JsonElement rootJson, string cacheKey)
        {
            List<KeyValuePair<Component, JsonElement>> given = new List<KeyValuePair<Component, JsonElement>>();
            GameObject root = BuildObject(rootJson, null, given);
            if (cacheKey != null) cache[cacheKey] = root;
            List<KeyValuePair<Component, string>> nulls = new List<KeyValuePair<Component, string>>();
            foreach (KeyValuePair<Component, JsonElement> p in given)
                foreach (JsonProperty f in p.Value.EnumerateObject())
                {
                    SetMember(p.Key, f.Name, f.Value, root);
                    if (f.Value.ValueKind == JsonValueKind.Null) nulls.Add(new KeyValuePair<Component, string>(p.Key, f.Name));
                }
            givenNull.UnionWith(nulls);
            FillTree(root);
            givenNull.ExceptWith(nulls);
            return root;
        }

        static GameObject BuildObject(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> given)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
            if (e.TryGetProperty("active", out v)) go.SetActive(v.GetBoolean());
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type t = FindType(c.GetProperty("type").GetString());
                    if (t == null) { Debug.LogError("Prefab: unknown component type " + c.GetProperty("type").GetString()); continue; }
                    Component comp = t == typeof(Transform) ? go.transform : go.AddComponent(t);
                    JsonElement fields;
                    if (c.TryGetProperty("fields", out fields)) given.Add(new KeyValuePair<Component, JsonElement>(comp, fields));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) BuildObject(c, go.transform, given);
            return go;
        }

        static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1)   // load the assemblies the loaded ones refer to, so an unused plug-in is found too
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        foreach (AssemblyName r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch (Exception) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types; }
                    foreach (Type t in all)
                        if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                    if (found != null) break;
                }
            }
            types[name] = found;
            return found;
        }

        static void SetMember(Component c, string name, JsonElement value, GameObject root)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, root)); return; }
            }
            Debug.LogError("Prefab: " + c.GetType().Name + " has no member " + name);
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
            {
                string s = v.GetString();
                if (s.StartsWith("prefab:")) return Resources.Load(s.Substring(7), t);
                if (!s.StartsWith("@")) return null;
                GameObject go = root;
                foreach (string part in s.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    Transform child = go == null ? null : go.transform.FindChild(part);
                    go = child == null ? null : child.gameObject;
                }
                if (go == null) { Debug.LogError("Prefab: no object at " + s); return null; }
                if (t == typeof(GameObject) || t == typeof(Object)) return go;
                return go.components.Find(x => t.IsInstanceOfType(x));
            }
            Type et = ElementType(t);
            if (et != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, et, root));
                if (!t.IsArray) return list;
                Array arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Vector4) || t == typeof(Color))
            {
                float[] n = new float[] { 0, 0, 0, t == typeof(Color) ? 1 : 0 };
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) n[i++] = x.GetSingle();
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
                return new Color(n[0], n[1], n[2], n[3]);
            }
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t);
            if (v.ValueKind == JsonValueKind.Object && !t.IsValueType)
            {
                // A plain serializable class: field by field, so its object references resolve in the prefab.
                object o = Activator.CreateInstance(t, true);
                foreach (JsonProperty m in v.EnumerateObject())
                {
                    FieldInfo f = t.GetField(m.Name, All);
                    if (f != null) f.SetValue(o, Convert(m.Value, f.FieldType, root));
                }
                return o;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), t, new JsonSerializerOptions { IncludeFields = true });
        }

        /// <summary>The element type of an array or List&lt;T&gt;; null for any other type.</summary>
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static void FillTree(GameObject go)
        {
            Transform[] children = go.transform.children.ToArray();
            foreach (Component c in go.components.ToArray()) FillNulls(c, 0);
            foreach (Transform child in children) FillTree(child.gameObject);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
            if (f.IsPublic) return true;
            foreach (object a in f.GetCustomAttributes(false))
                if (a.GetType().Name == "SerializeField") return true;
            return false;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>Gives each null serialized object field of c a new child named after the field.</summary>
        static void FillNulls(Component c, int depth)
        {
            if (depth >= 3) return;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (f.GetValue(c) != null || givenNull.Contains(new KeyValuePair<Component, string>(c, f.Name))) continue;
                if (ElementType(ft) != null)
                {
                    f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    continue;
                }
                bool isGo = ft == typeof(GameObject);
                if (!isGo && !(typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != c.GetType())) continue;
                GameObject child = new GameObject(f.Name, true);
                child.transform.SetParent(c.transform, false);
                if (isGo) f.SetValue(c, child);
                else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
                else
                {
                    Component added = child.AddComponent(ft);
                    f.SetValue(c, added);
                    FillNulls(added, depth + 1);
                }
            }
        }

        /// <summary>
        /// Copies a GameObject tree (or a component's, returning the copy of that component) to the root of the scene,
        /// with its components and their serialized values; references inside the tree point at the copies.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject;
            if (ReferenceEquals(src, null)) src = ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CloneObject(src, null, map, sources);
            copy.name = src.name + "(Clone)";
            foreach (Component s in sources) CopyFields(s, (Component)map[s], map);
            if (copy.activeInHierarchy) copy.PropagateActive(true);
            return map[original];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name);
            go.SetActive(src.activeSelf);
            if (parent != null) go.transform.SetParent(parent, false);
            Transform st = src.transform, dt = go.transform;
            dt.lp = st.lp; dt.ls = st.ls; dt.le = st.le;
            map[src] = go;
            map[st] = dt;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.Attach(go);
                go.components.Add(d);
                map[c] = d;
                sources.Add(c);
            }
            foreach (Transform child in st.children) CloneObject(child.gameObject, dt, map, sources);
            return go;
        }

        /// <summary>The game's own classes copy their serialized fields; engine and plug-in stand-ins copy all their state but delegates.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == "Game";
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !Copyable(f.FieldType, game) || (game && !IsSerialized(f))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static bool Copyable(Type t, bool game)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type et = ElementType(t);
            if (et != null) return Copyable(et, game);
            // Other collections (a Dictionary) are not serialized: the copy keeps the one its constructor made.
            if (typeof(IEnumerable).IsAssignableFrom(t)) return false;
            return !game || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Array a)
            {
                Array r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(r.GetValue(i), map), i);
                return r;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) r.Add(CopyValue(x, map));
                return r;
            }
            if (v != null && !(v is string) && !(v is IEnumerable) && !v.GetType().IsValueType && v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                // A plain serializable class gets its own copy, its object references pointing into the clone.
                object r = Activator.CreateInstance(v.GetType(), true);
                foreach (FieldInfo f in v.GetType().GetFields(All))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(r, CopyValue(f.GetValue(v), map));
                return r;
            }
            return v;
        }
    }
}
