// The lobby scene, built in code as Unity would load it from its scene file.
using UnityEngine;

public static class LobbyScene {
    public static GameObject[] Build() {
        // The managers and UI roots come first, because every later part hangs off one of them.
        GameObject managers = Scene.Managers();
        GameObject ui = Scene.UI();
        // The UI root must already hold a child named Loading. FindChild returns null otherwise,
        // and reading gameObject from it throws.
        managers.GetComponent<GameManager>()._loading = ui.transform.FindChild("Loading").gameObject;

        UIExit exit = Scene.Add<UIExit>("Exit", ui.transform);
        exit._stickyLink = "https://play.google.com/store/apps/developer?id=Sticky";
        exit._pickmeupLink = "https://play.google.com/store/apps/details?id=com.sticky.pickmeup";
        exit._monodipLink = "https://play.google.com/store/apps/details?id=com.sticky.monodip";
        // Both exit popups are built the same way under the exit object and send to it.
        exit._popup1 = ExitPopup("Popup1", exit);
        exit._popup2 = ExitPopup("Popup2", exit);

        LobbyUIPosManager pos = Scene.Add<LobbyUIPosManager>("TopPos", ui.transform);
        // The coin, meat and heart labels are parented under this Top object, so the position
        // manager's _top carries them.
        pos._top = Scene.Obj("Top", ui.transform).transform;
        // The free coin popup is built before the lobby so the lobby's FreeCoin button can target
        // it.
        UIFreeCoin freeCoin = FreeCoin(ui.transform);

        // No parent is given, so the lobby is the third root object.
        LobbyManager lobby = Scene.Add<LobbyManager>("Lobby");
        lobby._coinLabel = Scene.Label("Coin", pos._top);
        lobby._meatLabel = Scene.Label("Meat", pos._top);
        lobby._heartLabel = Scene.Label("Heart", pos._top);
        lobby._lobbyHouse = Scene.Add<LobbyHouse>("House", lobby.transform);
        lobby._lobbyHouse._particles = new ParticleSystem[2];
        // The two particle systems are named Soot1 and Soot2, one more than their index.
        for (int i = 0; i < 2; i++) lobby._lobbyHouse._particles[i] = Scene.Add<ParticleSystem>("Soot" + (i + 1), lobby._lobbyHouse.transform);
        Scene.Button("FreeCoin", lobby.transform, freeCoin.gameObject, "Open");
        // Facebook receives the managers root for its login button. The tutorial comes after the
        // deck, since it looks up the deck's buttons by name.
        FacebookScene.Build(managers, ui.transform, lobby.transform);
        ShopScene.Build(ui.transform, lobby.gameObject);
        DeckScene.Build(ui.transform, lobby);
        TutorialScene.Lobby(ui.transform, lobby);

        // The roots are returned in the order managers, UI, lobby.
        return new[] { managers, ui, lobby.gameObject };
    }

    static UIFreeCoin FreeCoin(Transform ui) {
        UIFreeCoin free = Scene.Add<UIFreeCoin>("FreeCoin", ui);
        free._popup = Scene.Obj("Popup", free.transform, false);
        free._freeCoin = Scene.Obj("Coin", free._popup.transform);
        // Each free section, coin, meat and double, has its own Btn and labels, told apart by the
        // section it sits under.
        free._freeCoinBtn = Scene.Button("Btn", free._freeCoin.transform, free.gameObject, "ClickFreeCoin");
        free._freeCoinLabel = Scene.Label("Time", free._freeCoin.transform);
        free._freeCoinCountLabel = Scene.Label("Count", free._freeCoin.transform);
        free._freeMeat = Scene.Obj("Meat", free._popup.transform);
        free._freeMeatBtn = Scene.Button("Btn", free._freeMeat.transform, free.gameObject, "ClickFreeMeat");
        free._freeMeatLabel = Scene.Label("Time", free._freeMeat.transform);
        free._freeMeatCountlabel = Scene.Label("Count", free._freeMeat.transform);
        free._coinDouble = Scene.Obj("Double", free._popup.transform, false);
        free._freeDoubleBtn = Scene.Button("Btn", free._coinDouble.transform, free.gameObject, "ClickFreeCoinDouble");
        free._freeCoinDoubleCountLabel = Scene.Label("Count", free._coinDouble.transform);
        Scene.Button("Close", free._popup.transform, free.gameObject, "Close");
        return free;
    }

    static GameObject ExitPopup(string name, UIExit exit) {
        GameObject popup = Scene.Obj(name, exit.transform, false);
        Scene.Label("Title", popup.transform, "Quit the game?");
        // The two best game buttons share ClickBestGame and differ only by the parameter "0" or
        // "1".
        Scene.Button("BestGame0", popup.transform, exit.gameObject, "ClickBestGame", "0");
        Scene.Button("BestGame1", popup.transform, exit.gameObject, "ClickBestGame", "1");
        Scene.Button("MoreGame", popup.transform, exit.gameObject, "ClickMoreGame");
        Scene.Button("Close", popup.transform, exit.gameObject, "Close");
        Scene.Button("Quit", popup.transform, exit.gameObject, "YesQuit");
        return popup;
    }
}
