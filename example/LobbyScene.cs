// The lobby scene, built in code as Unity would load it from its scene file.
using UnityEngine;

public static class LobbyScene {
    public static GameObject[] Build() {
        GameObject managers = Scene.Managers();
        GameObject ui = Scene.UI();
        managers.GetComponent<GameManager>()._loading = ui.transform.FindChild("Loading").gameObject;

        UIExit exit = Scene.Add<UIExit>("Exit", ui.transform);
        exit._stickyLink = "https://play.google.com/store/apps/developer?id=Sticky";
        exit._pickmeupLink = "https://play.google.com/store/apps/details?id=com.sticky.pickmeup";
        exit._monodipLink = "https://play.google.com/store/apps/details?id=com.sticky.monodip";
        exit._popup1 = ExitPopup("Popup1", exit);
        exit._popup2 = ExitPopup("Popup2", exit);

        GameObject lobby = Scene.Obj("Lobby");
        LobbyHouse house = Scene.Add<LobbyHouse>("House", lobby.transform);
        house._particles = new ParticleSystem[2];
        for (int i = 0; i < house._particles.Length; i++) house._particles[i] = Scene.Add<ParticleSystem>("Soot" + (i + 1), house.transform);

        return new[] { managers, ui, lobby };
    }

    static GameObject ExitPopup(string name, UIExit exit) {
        GameObject popup = Scene.Obj(name, exit.transform, false);
        Scene.Label("Title", popup.transform, "Quit the game?");
        Scene.Button("BestGame0", popup.transform, exit.gameObject, "ClickBestGame", "0");
        Scene.Button("BestGame1", popup.transform, exit.gameObject, "ClickBestGame", "1");
        Scene.Button("MoreGame", popup.transform, exit.gameObject, "ClickMoreGame");
        Scene.Button("Close", popup.transform, exit.gameObject, "Close");
        Scene.Button("Quit", popup.transform, exit.gameObject, "YesQuit");
        return popup;
    }
}
