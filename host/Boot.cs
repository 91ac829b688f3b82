// Unity's part of the start, done by hand: the scenes, prefabs and art are not in the repository, so the boot scene
// and each window and mission prefab are built here as blank objects carrying the game's components, with a blank
// child for each object field and the array sizes the game's code indexes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Boot
{
    /// <summary>
    /// Arrays the game's code indexes by number: "Type.field" -> size
    /// </summary>
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "Window_Start.StartTiTle", 2 },
        { "Window_Chat.m_ChImages", 2 },
        { "Window_Chat.m_ChNameTexts", 2 },
        { "Window_Chat.m_ChNameBgTrans", 2 },
    };

    /// <summary>
    /// Components that the game's code expects beside a field's own: "Type.field" -> types
    /// </summary>
    static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]>
    {
        { "Window_Bag.m_BagItemPrefab", new[] { typeof(Image), typeof(BagItem) } },
        { "Window_Bag.m_VerticalTrans", new[] { typeof(VerticalLayoutGroup) } },
        { "Window_Common.m_ClickEffectTrans", new[] { typeof(Image) } },
        { "Window_Chat.m_ChNameBgTrans", new[] { typeof(Image) } },
        { "Window_AlreadyBuyTip.m_TipImage", new[] { typeof(AspectRatioFitter) } },
    };

    /// <summary>
    /// Children that the game's code finds by name: "Type" -> names
    /// </summary>
    static readonly Dictionary<string, string[]> Named = new Dictionary<string, string[]>
    {
        { "Window_AlreadyBuyTip", new[] { "TipsPanel", "FirstBuyPanel" } },
    };

    static readonly MethodInfo m_AddComponent = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes);
    static readonly MethodInfo m_GetComponent = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes);

    /// <summary>
    /// Resets the engine on a save folder, registers the prefabs and creates the boot scene; frames start it
    /// </summary>
    public static void Start(string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        EngineHost.Reset(Path.GetFullPath(saveFolder), Path.Combine(AppContext.BaseDirectory, "Assets"));
        foreach (string name in Enum.GetNames(typeof(WindowName)))
        {
            RegisterPrefab(name);
        }
        foreach (string name in Enum.GetNames(typeof(MissionName)))
        {
            RegisterPrefab(name);
        }
        new GameObject("Main Camera", typeof(Camera));
        new GameObject("EventSystem", typeof(EventSystem));
        // the boot scene: the top bar holds its text and icon, the covers are black, the guide's mask half black
        GameObject ui = Build("UIRoot", typeof(Guide), typeof(GraphicRaycaster), typeof(UIRoot));
        UIRoot root = ui.GetComponent<UIRoot>();
        Guide guide = ui.GetComponent<Guide>();
        GameObject.Destroy(guide.m_FingerTrans.gameObject); // the finger image's own transform, which Guide.Awake takes
        root.m_TopText.transform.SetParent(root.m_TopImage.transform, false);
        root.m_TopItemIcon.transform.SetParent(root.m_TopImage.transform, false);
        root.m_TopImage.rectTransform.anchoredPosition = new Vector2(0, root.m_FullScreenSize.y / 2 - 60);
        root.m_TopImage.rectTransform.sizeDelta = new Vector2(800, 80);
        root.m_LoadingImage.color = root.m_BlackImage.color = Color.black;
        guide.m_MaskImage.color = new Color(0, 0, 0, 0.5f);
        ui.SetActive(true);
        Build("GameManager", typeof(GameManager), typeof(SoundManager)).SetActive(true);
    }

    static void RegisterPrefab(string name)
    {
        GameObject prefab = Build(name, typeof(GameManager).Assembly.GetType(name));
        EngineHost.RegisterPrefab(name, prefab);
        // Unity saves mission prefabs active, so an instance is active from Instantiate
        prefab.SetActive(Enum.IsDefined(typeof(MissionName), name));
    }

    /// <summary>
    /// An inactive object named name carrying the components, their object fields filled with blank children
    /// </summary>
    public static GameObject Build(string name, params Type[] types)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type type in types)
        {
            Fill(go, Add(go, type), 0);
        }
        return go;
    }

    static Component Add(GameObject go, Type type)
    {
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return go.transform;
        }
        Component c = (Component)m_GetComponent.MakeGenericMethod(type).Invoke(go, null);
        return c != null ? c : (Component)m_AddComponent.MakeGenericMethod(type).Invoke(go, null);
    }

    static void Fill(GameObject go, Component c, int depth)
    {
        Type type = c.GetType();
        if (type.Assembly != typeof(GameManager).Assembly || depth > 2)
        {
            return;
        }
        string[] named;
        if (Named.TryGetValue(type.Name, out named))
        {
            foreach (string n in named)
            {
                Child(go, n, null, null, depth);
            }
        }
        for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                {
                    continue;
                }
                string key = t.Name + "." + f.Name;
                Type[] carries;
                Carries.TryGetValue(key, out carries);
                object value = f.GetValue(c);
                Type ft = f.FieldType;
                if (ft.IsArray)
                {
                    int size;
                    Sizes.TryGetValue(key, out size);
                    Array array = Array.CreateInstance(ft.GetElementType(), size);
                    for (int i = 0; i < size; i++)
                    {
                        array.SetValue(Value(go, f.Name + i, ft.GetElementType(), null, carries, depth), i);
                    }
                    f.SetValue(c, array);
                }
                else if (value == null)
                {
                    f.SetValue(c, Value(go, f.Name, ft, value, carries, depth));
                }
            }
        }
    }

    /// <summary>
    /// What Unity's serialiser leaves in a field: a blank child for objects, "" for strings, a new value for lists
    /// and serializable classes
    /// </summary>
    static object Value(GameObject go, string name, Type type, object value, Type[] carries, int depth)
    {
        if (type == typeof(string))
        {
            return string.Empty;
        }
        if (type == typeof(Sprite))
        {
            return Resources.Load<Sprite>(name);
        }
        if (type == typeof(GameObject))
        {
            return Child(go, name, null, carries, depth);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Child(go, name, type, carries, depth);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            return Activator.CreateInstance(type);
        }
        return value;
    }

    static object Child(GameObject parent, string name, Type type, Type[] carries, int depth)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        Component result = type == null ? null : Add(go, type == typeof(Graphic) ? typeof(Image) : type);
        if (result != null)
        {
            Fill(go, result, depth + 1);
        }
        if (carries != null)
        {
            foreach (Type t in carries)
            {
                Fill(go, Add(go, t), depth + 1);
            }
        }
        return type == null ? (object)go : result;
    }
}
