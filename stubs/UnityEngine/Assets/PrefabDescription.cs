// Stand-in for Unity's prefab assets (engine feature, not available here): builds an asset GameObject tree from Resources/<path>.prefab.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    // {"name", "active", "layer", "tag", "components": [{"type", "fields": {..}}], "children": [same shape]}.
    // A field value given as such an object (name/components/children) is a child GameObject; "./a/b" names an object
    // of the tree (from its root), any other string in a reference field is a Resources path; null leaves the
    // reference empty, where a reference that is left out gets a new child (see AutoFill).
    internal static class PrefabDescription
    {
        const int MaxAutoDepth = 6;
        const int MaxAutoObjects = 2000;
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Ctx
        {
            public string File;
            public GameObject Root;
            public readonly List<Component> Components = new List<Component>();
            public readonly List<Action> Deferred = new List<Action>();
            public readonly HashSet<(object, string)> LeftEmpty = new HashSet<(object, string)>();
            public int AutoObjects;
        }

        public static GameObject Build(string file, string defaultName)
        {
            var ctx = new Ctx { File = file };
            using var doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var root = BuildObject(doc.RootElement, null, defaultName, ctx);
            foreach (var action in ctx.Deferred) action();
            for (int i = 0; i < ctx.Components.Count; i++) AutoFill(ctx.Components[i], 0, ctx);
            return root;
        }

        static GameObject BuildObject(JsonElement desc, Transform parent, string defaultName, Ctx ctx)
        {
            var go = new GameObject(Str(desc, "name") ?? defaultName);
            go.IsAsset = true;
            if (parent != null) go.transform.SetParent(parent, false);
            if (ctx.Root == null) ctx.Root = go;
            if (desc.TryGetProperty("layer", out var layer) && layer.ValueKind == JsonValueKind.Number) go.layer = layer.GetInt32();
            if (Str(desc, "tag") is string tag) go.tag = tag;

            var filled = new List<(Component, JsonElement)>();
            var added = new HashSet<Component>();
            if (desc.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
            {
                foreach (var entry in comps.EnumerateArray())
                {
                    string typeName = entry.ValueKind == JsonValueKind.String ? entry.GetString() : Str(entry, "type");
                    var type = TypeIndex.Find(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Warn(ctx, "unknown component type '" + typeName + "'");
                        continue;
                    }
                    Component comp;
                    if (typeof(Transform).IsAssignableFrom(type)) comp = go.transform;
                    else
                    {
                        comp = go.GetComponent(type);
                        if (comp == null || comp.GetType() != type || added.Contains(comp)) comp = go.AddComponent(type);
                        added.Add(comp);
                        ctx.Components.Add(comp);
                    }
                    if (entry.ValueKind == JsonValueKind.Object && entry.TryGetProperty("fields", out var fields)) filled.Add((comp, fields));
                }
            }
            if (desc.TryGetProperty("children", out var children) && children.ValueKind == JsonValueKind.Array)
                foreach (var child in children.EnumerateArray()) BuildObject(child, go.transform, "GameObject", ctx);
            foreach (var (comp, fields) in filled) SetMembers(comp, fields, go, ctx);
            if (desc.TryGetProperty("active", out var active) && active.ValueKind == JsonValueKind.False) go.SetActive(false);
            return go;
        }

        static bool IsDescription(JsonElement v) =>
            v.ValueKind == JsonValueKind.Object && (v.TryGetProperty("components", out _) || v.TryGetProperty("children", out _) || v.TryGetProperty("name", out _));

        static void SetMembers(object target, JsonElement fields, GameObject owner, Ctx ctx)
        {
            if (fields.ValueKind != JsonValueKind.Object) return;
            foreach (var prop in fields.EnumerateObject())
            {
                var member = FindMember(target.GetType(), prop.Name);
                if (member == null)
                {
                    Warn(ctx, target.GetType().Name + " has no field or property '" + prop.Name + "'");
                    continue;
                }
                Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                object current = member is FieldInfo cf ? cf.GetValue(target) : ((PropertyInfo)member).CanRead ? ((PropertyInfo)member).GetValue(target) : null;
                Action<object> assign = value =>
                {
                    if (member is FieldInfo fi) fi.SetValue(target, value);
                    else ((PropertyInfo)member).SetValue(target, value);
                };
                try
                {
                    // null: a reference the Inspector leaves empty (not filled with a new child).
                    if (prop.Value.ValueKind == JsonValueKind.Null && IsSceneRef(type) && member is FieldInfo)
                    {
                        ctx.LeftEmpty.Add((target, member.Name));
                        continue;
                    }
                    if (prop.Value.ValueKind == JsonValueKind.String && prop.Value.GetString().StartsWith("./") && IsSceneRef(type))
                    {
                        string path = prop.Value.GetString().Substring(2);
                        ctx.Deferred.Add(() => assign(Select(FindInTree(ctx.Root, path), type)));
                        continue;
                    }
                    assign(Convert(prop.Value, type, current, owner, prop.Name, ctx));
                }
                catch (Exception e)
                {
                    Warn(ctx, "cannot set " + target.GetType().Name + "." + prop.Name + ": " + e.Message);
                }
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            // Matches properties as well as fields, and private fields without SerializeField, and
            // falls back to a case-insensitive name, where Unity's serializer fills only public or
            // SerializeField fields by their exact name.
            for (int pass = 0; pass < 2; pass++)
            {
                var cmp = pass == 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Instance))
                        if (string.Equals(f.Name, name, cmp) && !f.IsInitOnly) return f;
                    foreach (var p in t.GetProperties(Instance))
                        if (string.Equals(p.Name, name, cmp) && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
                }
            }
            return null;
        }

        static bool IsSceneRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(Object);

        static GameObject FindInTree(GameObject root, string path)
        {
            if (path == "" || path == ".") return root;
            var t = root.transform.Find(path);
            return t == null ? null : t.gameObject;
        }

        static object Select(GameObject go, Type type)
        {
            if (go == null) return null;
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(go.transform) ? go.transform : null;
            var comp = go.GetComponent(type);
            // A reference to a component the named object lacks adds that component here, whereas
            // a saved Unity reference points only to a component already on the object.
            if (comp == null && !type.IsAbstract) comp = go.AddComponent(type);
            return comp;
        }

        static object Convert(JsonElement v, Type type, object current, GameObject owner, string name, Ctx ctx)
        {
            // Nullable members are read here, though Unity's serializer does not store Nullable
            // types.
            var under = Nullable.GetUnderlyingType(type);
            if (under != null)
            {
                if (v.ValueKind == JsonValueKind.Null) return null;
                type = under;
            }
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(object)) return Plain(v);
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(char)) return v.GetString()[0];
            if (type.IsPrimitive || type == typeof(decimal))
            {
                string raw = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                if (type == typeof(float) || type == typeof(double))
                    return System.Convert.ChangeType(double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                return System.Convert.ChangeType(decimal.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (IsSceneRef(type) && IsDescription(v))
                    return Select(BuildObject(v, owner.transform, name, ctx), type);
                if (v.ValueKind == JsonValueKind.String)
                {
                    if (!typeof(Transform).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
                    var prefab = Resources.Load(v.GetString(), typeof(GameObject)) as GameObject;
                    return prefab == null ? null : prefab.transform;
                }
                throw new FormatException("expected a description or a Resources path for " + type.Name);
            }
            if (type.IsArray)
            {
                var elem = type.GetElementType();
                var items = Elements(v, elem, owner, name, ctx);
                var array = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                DeferTreeRefs(v, array, elem, ctx);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in Elements(v, type.GetGenericArguments()[0], owner, name, ctx)) list.Add(item);
                DeferTreeRefs(v, list, type.GetGenericArguments()[0], ctx);
                return list;
            }
            // Dictionaries are filled from JSON objects here, though Unity's serializer does not
            // store Dictionary fields.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>) && v.ValueKind == JsonValueKind.Object)
            {
                var args = type.GetGenericArguments();
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (var p in v.EnumerateObject())
                    dict[System.Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture)] = Convert(p.Value, args[1], null, owner, p.Name, ctx);
                return dict;
            }
            if (v.ValueKind == JsonValueKind.Array) return FromArray(v, type);
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("#")) return FromHex(v.GetString(), type);
            if (v.ValueKind == JsonValueKind.Object)
            {
                object target = current ?? (type.GetConstructor(Type.EmptyTypes) != null || type.IsValueType
                    ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
                SetMembers(target, v, owner, ctx);
                return target;
            }
            throw new FormatException("cannot read " + v.ValueKind + " as " + type.Name);
        }

        static List<object> Elements(JsonElement v, Type elem, GameObject owner, string name, Ctx ctx)
        {
            var items = new List<object>();
            if (v.ValueKind != JsonValueKind.Array) throw new FormatException("expected an array");
            int i = 0;
            foreach (var e in v.EnumerateArray())
            {
                items.Add(IsTreeRef(e, elem) ? null : Convert(e, elem, null, owner, name + i, ctx));
                i++;
            }
            return items;
        }

        static bool IsTreeRef(JsonElement e, Type type) => e.ValueKind == JsonValueKind.String && e.GetString().StartsWith("./") && IsSceneRef(type);

        // "./path" elements of a list or array name objects of the tree, filled in once the whole tree is built.
        static void DeferTreeRefs(JsonElement v, IList target, Type elem, Ctx ctx)
        {
            int i = 0;
            foreach (var e in v.EnumerateArray())
            {
                int at = i++;
                if (!IsTreeRef(e, elem)) continue;
                string path = e.GetString().Substring(2);
                ctx.Deferred.Add(() => target[at] = Select(FindInTree(ctx.Root, path), elem));
            }
        }

        // [1,2,3] for Vector3, [r,g,b(,a)] for Color...: a constructor taking that many numbers, else the fields in order.
        static object FromArray(JsonElement v, Type type)
        {
            var nums = new List<double>();
            foreach (var e in v.EnumerateArray()) nums.Add(e.GetDouble());
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length != nums.Count || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive)) continue;
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = System.Convert.ChangeType(nums[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                return ctor.Invoke(args);
            }
            object target = Activator.CreateInstance(type);
            var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            for (int i = 0; i < nums.Count && i < fields.Length; i++)
                fields[i].SetValue(target, System.Convert.ChangeType(nums[i], fields[i].FieldType, CultureInfo.InvariantCulture));
            return target;
        }

        // "#RRGGBB" or "#RRGGBBAA" for Color (0..1 floats) or Color32 (bytes).
        static object FromHex(string hex, Type type)
        {
            hex = hex.Substring(1);
            var bytes = new double[] { 255, 255, 255, 255 };
            for (int i = 0; i < 4 && i * 2 + 2 <= hex.Length; i++) bytes[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length != 4) continue;
                bool asByte = ps[0].ParameterType == typeof(byte);
                var args = new object[4];
                for (int i = 0; i < 4; i++) args[i] = System.Convert.ChangeType(asByte ? bytes[i] : bytes[i] / 255.0, ps[i].ParameterType, CultureInfo.InvariantCulture);
                return ctor.Invoke(args);
            }
            throw new FormatException("no colour constructor on " + type.Name);
        }

        static object Plain(JsonElement v)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String: return v.GetString();
                case JsonValueKind.Number: return v.TryGetInt32(out int i) ? (object)i : v.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return v.GetRawText();
            }
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        // Inspector references the description leaves out: a new child named after the field, carrying its component.
        // Only fields declared by the game's own scripts; null lists, arrays and strings become empty, as Unity's loader does.
        static void AutoFill(object target, int depth, Ctx ctx)
        {
            var owner = (target as Component)?.gameObject;
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(PrefabDescription).Assembly) continue;
                foreach (var f in t.GetFields(Instance))
                {
                    if (!IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(target);
                    // Unity leaves such a reference null on load; here each one gets a new child,
                    // at most six levels deep and two thousand objects per prefab.
                    if (IsSceneRef(ft) && ft != typeof(Object))
                    {
                        if (value is Object o && o != null || ctx.LeftEmpty.Contains((target, f.Name))) continue;
                        if (owner == null || depth >= MaxAutoDepth || ctx.AutoObjects >= MaxAutoObjects) continue;
                        if (ft.IsAssignableFrom(target.GetType()) || ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
                        ctx.AutoObjects++;
                        var child = new GameObject(f.Name);
                        child.IsAsset = true;
                        child.transform.SetParent(owner.transform, false);
                        var made = Select(child, ft);
                        f.SetValue(target, made);
                        if (made is Component c && !(made is Transform)) AutoFill(c, depth + 1, ctx);
                    }
                    else if (value == null && depth < MaxAutoDepth)
                    {
                        if (ft == typeof(string)) f.SetValue(target, string.Empty);
                        else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                        else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsSerializable && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
                        {
                            var inner = Activator.CreateInstance(ft);
                            f.SetValue(target, inner);
                            AutoFill(inner, depth + 1, ctx);
                        }
                    }
                    else if (value != null && ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && !ft.IsArray && !(value is IEnumerable) && depth < MaxAutoDepth)
                        AutoFill(value, depth + 1, ctx);
                }
            }
        }

        static string Str(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        static void Warn(Ctx ctx, string message) => Debug.LogWarning("Prefab " + Path.GetFileName(ctx.File) + ": " + message);
    }

    // Component types by name for prefab descriptions: the game's assembly first, then the stand-ins, then the rest.
    internal static class TypeIndex
    {
        static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();

        public static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (found)
            {
                if (found.TryGetValue(name, out var hit) && hit != null) return hit;
                Type result = null;
                foreach (var asm in Assemblies())
                {
                    result = asm.GetType(name);
                    if (result != null) break;
                    foreach (var t in Types(asm))
                        if (t.Name == name || t.FullName == name || t.FullName?.Replace('+', '.') == name) { result = t; break; }
                    if (result != null) break;
                }
                found[name] = result;
                return result;
            }
        }

        static IEnumerable<Assembly> Assemblies()
        {
            var all = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            Assembly game = all.Find(a => a.GetName().Name == "Game");
            if (game == null)
            {
                try { game = Assembly.Load(new AssemblyName("Game")); } catch (Exception) { }
            }
            if (game != null) yield return game;
            var stubs = typeof(TypeIndex).Assembly;
            yield return stubs;
            foreach (var a in all)
                if (a != game && a != stubs && !a.IsDynamic) yield return a;
        }

        static Type[] Types(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }
    }
}
