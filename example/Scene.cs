// Building blocks for the scenes: objects under their parents, as a scene file holds them.
using UnityEngine;

public static class Scene {
    public static GameObject Obj(string name, Transform parent = null, bool active = true) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text = "") {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    // a button that sends functionName(param) to target
    public static UIButtonClick Button(string name, Transform parent, GameObject target, string functionName, string param = "") {
        UIButtonClick button = Add<UIButtonClick>(name, parent);
        button._target = target;
        button._functionName = functionName;
        button._param = param;
        return button;
    }

    public static string PathOf(Transform t) {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
