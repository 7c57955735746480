// The lobby scene, built in code as Unity would load it from its scene file.
using UnityEngine;

public static class LobbyScene {
    public static GameObject[] Build() {
        GameObject managers = Scene.Obj("Managers");
        managers.AddComponent<AdjustManager>();

        GameObject lobby = Scene.Obj("Lobby");
        LobbyHouse house = Scene.Add<LobbyHouse>("House", lobby.transform);
        house._particles = new ParticleSystem[2];
        for (int i = 0; i < house._particles.Length; i++) house._particles[i] = Scene.Add<ParticleSystem>("Soot" + (i + 1), house.transform);

        return new[] { managers, lobby };
    }
}
