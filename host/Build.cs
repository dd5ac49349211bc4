// The start's building blocks for scenes and prefabs: named objects, texts and buttons, as a scene
// in the editor would hold them, and music tracks.
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        => Obj(name, parent, active).AddComponent<T>();

    public static TextMeshProUGUI Label(string name, GameObject parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button with its label as child 0.</summary>
    public static GameObject Button(string name, GameObject parent, string label, bool active = true)
    {
        GameObject b = Obj(name, parent, active);
        b.AddComponent<Image>();
        b.AddComponent<Button>();
        Label("Label", b, label);
        return b;
    }

    /// <summary>An object with a text of its own and a label under it, as a HUD counter.</summary>
    public static GameObject Panel(string name, GameObject parent, string text, bool active = false)
    {
        GameObject p = Obj(name, parent, active);
        Label("Text", p, text);
        return p;
    }

    /// <summary>The scene's main camera, looking along z from there.</summary>
    public static GameObject MainCamera(Vector3 position)
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    /// <summary>A music event's object: its emitter plays while the object is on.</summary>
    public static GameObject Track(string name, GameObject parent, bool on)
    {
        GameObject track = Obj(name, parent, on);
        var emitter = track.AddComponent<StudioEventEmitter>();
        emitter.PlayEvent = EmitterGameEvent.ObjectEnable;
        emitter.StopEvent = EmitterGameEvent.ObjectDisable;
        return track;
    }

    public static Sprite[] Sprites(int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = "Sprite " + i };
        return sprites;
    }

    public static GameObject[] Objects(string name, GameObject parent, int count, bool active = true)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; i++) objects[i] = Obj(name + " " + i, parent, active);
        return objects;
    }
}
