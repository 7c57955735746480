// Building blocks for the scenes: objects under their parents, as a scene file holds them.
using System;
using UnityEngine;

/// <summary>
/// Every helper goes through Obj, so each made object gets its name, parent and active state in one
/// place; a null parent leaves it at the root.
/// </summary>
public static class Scene {
    public static GameObject Obj(string name, Transform parent = null, bool active = true) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        // Set after parenting; Add with active false puts the component on an already inactive
        // object, which is how the pooled coins and wolves wait until ObjectPool.GetObject turns
        // them on.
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
        // With param left empty, the target's function receives an empty string.
        button._target = target;
        button._functionName = functionName;
        button._param = param;
        return button;
    }

    /// <summary>
    /// Recursive up to the root: Text under Popup under Message under UI gives
    /// "UI/Message/Popup/Text", the form that Program's click and drag look up.
    /// </summary>
    public static string PathOf(Transform t) {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // the managers both scenes hold, in the order their Awakes need
    public static GameObject Managers() {
        GameObject managers = Obj("Managers");
        managers.AddComponent<GameData>();
        managers.AddComponent<FireBaseDatabaseManager>();
        managers.AddComponent<GameManager>();
        managers.AddComponent<MessageManager>();
        managers.AddComponent<FireBaseAnalyticsManager>();
        managers.AddComponent<AdjustManager>();
        AdsManager ads = managers.AddComponent<AdsManager>();
        ads._androidAppid = "standin-app";
        ads._androidZoneid = "standin-zone";
        managers.AddComponent<AdmobManager>();
        managers.AddComponent<FaceBookManager>();
        managers.AddComponent<InappManager>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        // Two sources on the same object: the first is the default one, the second the background
        // music's.
        sound._defaultSource = managers.AddComponent<AudioSource>();
        sound._bgmSource = managers.AddComponent<AudioSource>();
        string[] clips = Enum.GetNames(typeof(AUDIOCLIP));
        sound._clips = new AudioClip[clips.Length];
        // One clip per AUDIOCLIP name in enum order, so the enum value indexes the array:
        // REWARD_OK, value 1, gets the clip "reward_ok" of 0.5 seconds.
        for (int i = 0; i < clips.Length; i++) sound._clips[i] = new AudioClip(clips[i].ToLowerInvariant(), 0.5f);
        return managers;
    }

    // the UI both scenes hold: the message popup and the loading mark
    public static GameObject UI() {
        GameObject ui = Obj("UI");
        MessagePopupManager message = Add<MessagePopupManager>("Message", ui.transform);
        message._popup = Obj("Popup", message.transform, false);
        message._message = Label("Text", message._popup.transform);
        message._okBtn = Button("Ok", message._popup.transform, message.gameObject, "ClickOk").gameObject;
        message._cancelBtn = Button("Cancel", message._popup.transform, message.gameObject, "ClickCancel").gameObject;
        message._shopBtn = Button("Shop", message._popup.transform, message.gameObject, "ClickOk").gameObject;
        Obj("Loading", ui.transform, false);
        return ui;
    }
}
