// The tutorials' objects: the dark back, the tutorial pig, its bubble (a button), the next arrow, the finger.
using UnityEngine;

public static class TutorialScene {
    // Tutorial03 and Tutorial04 over the stage, with the stage's pause and skill buttons
    public static void Stage(Transform ui, StageManager stage) {
        // Both buttons get a null target, so UIButtonClick.OnClick returns at once on a click; the
        // tutorials only hold them as references.
        UIButtonClick pause = Scene.Button("Pause", ui, null, null);
        UIButtonClick skill = Scene.Button("Skill", ui, null, null);
        stage._tutorial03 = Talk<Tutorial03>("Tutorial03", ui, pause, skill);
        // Tutorial03 and Tutorial04 share the same two buttons.
        stage._tutorial04 = Talk<Tutorial04>("Tutorial04", ui, pause, skill);
    }

    static T Talk<T>(string name, Transform ui, UIButtonClick pause, UIButtonClick skill) where T : TutorialBase {
        T tutorial = Scene.Add<T>(name, ui);
        // Through dynamic, Parts and the lines below set fields by name on any TutorialBase type.
        // A field that T lacks fails at run time with a binder exception, not at compile time.
        dynamic parts = tutorial;
        Parts(tutorial.transform, parts);
        // This must follow Parts, which sets _finger. The cast back to GameObject lets
        // AddComponent bind statically.
        parts._fingerAni = ((GameObject)parts._finger).AddComponent<AnimationExtention>();
        parts._pauseBtn = pause;
        parts._skillBtn = skill;
        return tutorial;
    }

    // Tutorial05 over the lobby: the lobby's unit button and the deck's weapon button
    public static void Lobby(Transform ui, LobbyManager lobby) {
        Tutorial05 tutorial = Scene.Add<Tutorial05>("Tutorial05", ui);
        // Tutorial05 goes through the same Parts as the stage tutorials.
        Parts(tutorial.transform, tutorial);
        // This is DeckScene's Deck button under the lobby, so the deck must be built first.
        GameObject unit = lobby.transform.FindChild("Deck").gameObject;
        tutorial._unitBtn = unit.AddComponent<UISprite>();
        tutorial._unitBtnClick = unit.GetComponent<UIButtonClick>();
        // This path follows DeckScene's names: the Deck object, its Popup, the Top row and the
        // Weapon slot.
        tutorial._weaponTr = ui.FindChild("Deck/Popup/Top/Weapon");
        tutorial._weaponBtnClick = tutorial._weaponTr.GetComponent<UIButtonClick>();
        // The pig's parent is the PigPos object made in Parts.
        tutorial._tutorialPigParent = tutorial._tutorialPig.transform.parent;
        tutorial._fingerSpr = tutorial._finger.AddComponent<UISprite>();
        // Here the finger keeps the plain Animation that Parts gave it, whereas Talk adds an
        // AnimationExtention.
        tutorial._fingerAni = tutorial._finger.GetComponent<Animation>();
        lobby._tutorial05 = tutorial;
    }

    // the parts every tutorial has
    static void Parts(Transform t, dynamic parts) {
        parts._backSpr = Scene.Obj("Back", t, false);
        UISprite pig = Scene.Add<UISprite>("Pig", Scene.Obj("PigPos", t).transform);
        // The pig's sprite starts disabled.
        pig.enabled = false;
        parts._tutorialPig = pig;
        // The AnimationExtention sits on the same object as the Animation holding PigIn.
        parts._pigAni = Clips(pig.gameObject, "PigIn").gameObject.AddComponent<AnimationExtention>();
        GameObject bubble = Scene.Obj("Bubble", t, false);
        // The bubble is made clickable, but no target or function is set on its UIButtonClick
        // here.
        bubble.AddComponent<UIButtonClick>();
        parts._bubble = bubble;
        parts._bubbleAni = Clips(bubble, "BubbleIn").gameObject.AddComponent<AnimationExtention>();
        parts._bubbleText = Scene.Label("Text", bubble.transform);
        parts._nextArrow = Scene.Obj("Next", t, false);
        GameObject finger = Scene.Obj("Finger", t, false);
        // Only the finger's GameObject is kept; each tutorial reaches its three clips through it.
        Clips(finger, "FingerAlpha", "FingerMove", "FingerCharging");
        parts._finger = finger;
        parts._feedObj = Scene.Obj("Feed", t, false);
    }

    static Animation Clips(GameObject go, params string[] names) {
        Animation animation = go.AddComponent<Animation>();
        // Each clip is registered under its own name, so it can be played by that name.
        foreach (string name in names) animation.AddClip(new AnimationClip(name, 0.3f), name);
        return animation;
    }
}
