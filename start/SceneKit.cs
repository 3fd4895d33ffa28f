// The start's part of the engine's scene loading: objects made with their fields set as a scene file would set them (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one scene (or one prefab) the way the engine loads it: every object is made asleep under
/// inactive roots, its fields are given what the scene file would hold, then the roots wake in order.
/// A field still empty when the roots wake gets what an assigned inspector slot holds: a new child
/// with the engine component of the field's type, the object of a game type above it or the one such
/// object of the scene, the one data asset of a data type, or a plain art object.
/// </summary>
public sealed class SceneKit
{
    static readonly Assembly GameAssembly = typeof(Main).Assembly;
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // Data assets (ScriptableObjects read from 003_WELRITRA/Data), found by type for data fields.
    public static readonly List<ScriptableObject> assets = new List<ScriptableObject>();

    readonly List<Component> made = new List<Component>();
    readonly List<GameObject> roots = new List<GameObject>();
    readonly bool isPrefab;

    public SceneKit(bool isPrefab = false)
    {
        this.isPrefab = isPrefab;
    }

    /// <summary>A root object of the scene (asleep until Wake), or the prefab itself.</summary>
    public GameObject Root(string name)
    {
        GameObject go = isPrefab ? GameObject.CreatePrefab(name) : new GameObject(name);
        if (!isPrefab) go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public GameObject Go(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>A UI object: a child with a RectTransform.</summary>
    public GameObject Ui(string name, GameObject parent, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));

    public Component Add(GameObject go, Type type)
    {
        if (type.IsSubclassOf(typeof(UnityEngine.UI.Graphic)) || type.IsSubclassOf(typeof(UnityEngine.UI.Selectable))) go.AddComponent<RectTransform>();
        // A control made in the editor comes with its image as the target graphic.
        if (typeof(Selectable).IsAssignableFrom(type) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
        Component c = go.GetComponent(type) ?? go.AddComponent(type);
        if (c is Selectable s && s.targetGraphic == null) s.targetGraphic = go.GetComponent<Image>();
        if (c.GetType().Assembly == GameAssembly)
        {
            Defaults(c, 0);
            made.Add(c);
        }
        return c;
    }

    /// <summary>A new child with one component.</summary>
    public T New<T>(string name, GameObject parent, bool active = true) where T : Component => Add<T>(Go(name, parent, active));

    /// <summary>
    /// Gives the named slots of a script their own new child object with the slot's component
    /// ("!name" makes the child inactive, as a closed panel is in the scene file); a list slot
    /// gets one such element. Returns the last slot's object.
    /// </summary>
    public GameObject Slots(Component owner, params string[] names)
    {
        GameObject go = null;
        foreach (string n in names)
        {
            bool active = n[0] != '!';
            string field = n.TrimStart('!');
            FieldInfo f = owner.GetType().GetField(field, Fields) ?? throw new MissingFieldException(owner.GetType().Name, field);
            go = Go(field, owner.gameObject, active);
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            object v = t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)Add(go, Concrete.TryGetValue(t, out Type k) ? k : t);
            if (f.FieldType.IsArray)
            {
                Array one = Array.CreateInstance(t, 1);
                one.SetValue(v, 0);
                v = one;
            }
            f.SetValue(owner, v);
        }
        return go;
    }

    /// <summary>Gives the named slots of a script a new component on the script's own object.</summary>
    public void Own(Component owner, params string[] names)
    {
        foreach (string n in names)
        {
            FieldInfo f = owner.GetType().GetField(n, Fields);
            f.SetValue(owner, Add(owner.gameObject, f.FieldType));
        }
    }

    /// <summary>A button with its label child.</summary>
    public Button Button(string name, GameObject parent)
    {
        Button b = New<Button>(name, parent);
        New<TMPro.TextMeshProUGUI>("Text", b.gameObject);
        return b;
    }

    /// <summary>Fills the empty slots, then wakes the roots in the order they were made.</summary>
    public void Wake()
    {
        for (int i = 0; i < made.Count; i++) Fill(made[i]);
        if (isPrefab) return;
        foreach (GameObject root in roots) root.SetActive(true);
    }

    // ---- what the scene file holds ----

    static bool IsSerialized(FieldInfo f) =>
        !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
        && !typeof(Delegate).IsAssignableFrom(f.FieldType);

    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                if (IsSerialized(f)) yield return f;
    }

    static bool IsPlainSerializable(Type t) =>
        t.IsClass && !t.IsAbstract && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(string)
        && !t.IsArray && !t.IsGenericType && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null;

    /// <summary>
    /// What the engine's deserialization gives fields the file leaves empty: "" for strings, empty
    /// arrays and lists, and a new object for a serializable class.
    /// </summary>
    public static void Defaults(object obj, int depth)
    {
        foreach (FieldInfo f in SerializedFields(obj.GetType()))
        {
            Type t = f.FieldType;
            object v = f.GetValue(obj);
            if (v == null)
            {
                if (t == typeof(string)) v = "";
                else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (depth < 7 && IsPlainSerializable(t)) v = Activator.CreateInstance(t);
                else continue;
                f.SetValue(obj, v);
            }
            if (depth < 7 && IsPlainSerializable(t)) Defaults(v, depth + 1);
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (depth < 7 && e != null && IsPlainSerializable(e))
            {
                var items = (IList)v;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] == null) items[i] = Activator.CreateInstance(e);
                    Defaults(items[i], depth + 1);
                }
            }
        }
    }

    static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
    {
        [typeof(TMPro.TMP_Text)] = typeof(TMPro.TextMeshProUGUI),
        [typeof(UnityEngine.UI.Graphic)] = typeof(UnityEngine.UI.Image),
        [typeof(UnityEngine.UI.MaskableGraphic)] = typeof(UnityEngine.UI.Image),
        [typeof(UnityEngine.UI.Selectable)] = typeof(UnityEngine.UI.Button),
        [typeof(Collider)] = typeof(BoxCollider),
        [typeof(Renderer)] = typeof(MeshRenderer),
    };

    /// <summary>
    /// Gives each empty reference slot of a game script the object an assigned slot holds. The new
    /// objects sit under a "[slots]" child of the script's root, so that they join no list of children.
    /// </summary>
    void Fill(Component c)
    {
        Transform root = c.transform.root;
        Transform holder = root.Find("[slots]") ?? Go("[slots]", root.gameObject).transform;
        foreach (FieldInfo f in SerializedFields(c.GetType()))
        {
            Type t = f.FieldType;
            object cur = f.GetValue(c);
            if (!(cur is null) && !(cur is UnityEngine.Object o && o == null)) continue;
            object v = null;
            if (t == typeof(GameObject)) v = Go(f.Name, holder.gameObject);
            else if (t == typeof(Transform)) v = Go(f.Name, holder.gameObject).transform;
            else if (t == typeof(RectTransform)) v = Go(f.Name, holder.gameObject).AddComponent<RectTransform>();
            else if (typeof(ScriptableObject).IsAssignableFrom(t)) v = Only(assets, t);
            else if (Array.IndexOf(ArtTypes, t) >= 0) v = NewArt(t, c.name + "." + f.Name);
            else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == GameAssembly)
                v = (object)InParent(c.transform, t) ?? Only(made, t);
            else if (typeof(Component).IsAssignableFrom(t) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
            {
                Type ct = Concrete.TryGetValue(t, out Type k) ? k : t;
                if (!ct.IsAbstract) v = Add(Go(f.Name, holder.gameObject), ct);
                // A collider made for a slot stands at the root, not where the prefab would put it: rays pass it.
                if (v is Collider made) made.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            }
            if (v != null) f.SetValue(c, v);
        }
    }

    /// <summary>The one object of this type in the list (none when there are several).</summary>
    static T Only<T>(List<T> list, Type t) where T : UnityEngine.Object
    {
        List<T> all = list.FindAll(x => t.IsInstanceOfType(x));
        return all.Count == 1 ? all[0] : null;
    }

    static Component InParent(Transform tr, Type t)
    {
        for (; tr != null; tr = tr.parent)
            if (tr.GetComponent(t) is Component found) return found;
        return null;
    }

    // ---- data assets ----

    public static string DataFolder => Path.Combine(AppContext.BaseDirectory, "Data");

    /// <summary>
    /// A data asset read from Data/&lt;path&gt;.json into the game's own class. A reference to
    /// another asset is written as that asset's name; LinkAll resolves it once all are read.
    /// </summary>
    public static T Load<T>(string path) where T : ScriptableObject
    {
        T so = ScriptableObject.CreateInstance<T>();
        Defaults(so, 0);
        string json = File.ReadAllText(Path.Combine(DataFolder, path + ".json"));
        JsonUtility.FromJsonOverwrite(json, so);
        so.name = Path.GetFileName(path);
        assets.Add(so);
        jsons[so] = json;
        return so;
    }

    static readonly Type[] ArtTypes = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(Material), typeof(Mesh), typeof(AudioClip) };

    /// <summary>
    /// The art a data asset points at (sprites, textures, materials, meshes, sounds), which no JSON
    /// holds: each empty art slot gets a plain object, each empty list of art count of them.
    /// </summary>
    public static T Art<T>(T asset, int count = 0) where T : ScriptableObject
    {
        foreach (FieldInfo f in SerializedFields(asset.GetType()))
        {
            Type e = f.FieldType.GetElementType();
            if (Array.IndexOf(ArtTypes, f.FieldType) >= 0 && f.GetValue(asset) as UnityEngine.Object == null)
                f.SetValue(asset, NewArt(f.FieldType, asset.name + "." + f.Name));
            if (e == null || Array.IndexOf(ArtTypes, e) < 0 || ((Array)f.GetValue(asset)).Length > 0) continue;
            Array art = Array.CreateInstance(e, count);
            for (int i = 0; i < count; i++) art.SetValue(NewArt(e, f.Name + i), i);
            f.SetValue(asset, art);
        }
        return asset;
    }

    public static UnityEngine.Object NewArt(Type type, string name)
    {
        UnityEngine.Object o = type == typeof(Material) ? new Material((Shader)null)
            : type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(1, 1)
            : type == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)
            : type == typeof(Mesh) ? new Mesh()
            : (UnityEngine.Object)Activator.CreateInstance(type);
        o.name = name;
        return o;
    }

    static readonly Dictionary<ScriptableObject, string> jsons = new Dictionary<ScriptableObject, string>();

    /// <summary>Every data asset of a folder of Data/, in file name order.</summary>
    public static List<T> LoadAll<T>(string folder) where T : ScriptableObject
    {
        var list = new List<T>();
        string[] files = Directory.GetFiles(Path.Combine(DataFolder, folder), "*.json");
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files) list.Add(Load<T>(Path.Combine(folder, Path.GetFileNameWithoutExtension(file))));
        return list;
    }

    /// <summary>Resolves the references between the assets read so far (written as asset names).</summary>
    public static void LinkAll()
    {
        foreach (var pair in jsons)
            using (var doc = System.Text.Json.JsonDocument.Parse(pair.Value))
                Link(pair.Key, doc.RootElement);
        jsons.Clear();
    }

    static void Link(object target, System.Text.Json.JsonElement e)
    {
        foreach (FieldInfo f in SerializedFields(target.GetType()))
        {
            if (!e.TryGetProperty(f.Name, out System.Text.Json.JsonElement v)) continue;
            Type t = f.FieldType;
            Type el = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (typeof(UnityEngine.Object).IsAssignableFrom(t) && v.ValueKind == System.Text.Json.JsonValueKind.String)
                f.SetValue(target, Named(t, v.GetString()));
            else if (el != null && v.ValueKind == System.Text.Json.JsonValueKind.Array && f.GetValue(target) is IList list)
            {
                int i = 0;
                foreach (System.Text.Json.JsonElement item in v.EnumerateArray())
                {
                    if (typeof(UnityEngine.Object).IsAssignableFrom(el) && item.ValueKind == System.Text.Json.JsonValueKind.String) list[i] = Named(el, item.GetString());
                    else if (item.ValueKind == System.Text.Json.JsonValueKind.Object && list[i] != null) Link(list[i], item);
                    i++;
                }
            }
            else if (v.ValueKind == System.Text.Json.JsonValueKind.Object && f.GetValue(target) is object inner && t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t))
                Link(inner, v);
        }
    }

    static UnityEngine.Object Named(Type t, string name) =>
        assets.Find(a => t.IsInstanceOfType(a) && a.name == name) ?? throw new KeyNotFoundException("No data asset " + t.Name + " named " + name);
}
