// The stage scene, built in code as Unity would load it from its scene file.
using UnityEngine;

public static class StageScene {
    /// <summary>
    /// Builds every object of the stage and returns the root ones; the stage's references are set
    /// here, before the host loads the roots, as a scene file's would be.
    /// </summary>
    public static GameObject[] Build() {
        GameObject managers = Scene.Managers();
        GameObject ui = Scene.UI();

        IngameUIManager ingame = Scene.Add<IngameUIManager>("StageUI");
        ingame._coinSprite = Scene.Add<UISprite>("CoinSprite", ingame.transform);
        ingame._coinSprite.transform.localPosition = new Vector3(-4f, 9f);
        ingame._coinSprite.SetDimensions(40, 40);
        ingame._coinPanel = Scene.Obj("CoinPanel", ingame.transform);
        ingame._waveEndPanel = Scene.Obj("WaveEnd", ingame.transform, false);

        // An orthographic size is half the view's height, so 6 at y 4.5 shows y from -1.5 to 10.5,
        // which holds every wolf position set below.
        Camera camera = Scene.Add<Camera>("Main Camera");
        camera.orthographicSize = 6f;
        camera.transform.position = new Vector3(0f, 4.5f, -10f);
        GameObject position = Scene.Obj("ObjectPosition");
        Transform pigBase = Scene.Obj("PigBase", position.transform).transform;
        Animation homePos = Scene.Add<Animation>("HomePos", pigBase);
        // The house is a child of HomePos, so playing Shake on HomePos moves the house with it.
        homePos.AddClip(new AnimationClip("Shake", 0.3f), "Shake");
        CHouse house = Scene.Add<CHouse>("House", homePos.transform);
        house.gameObject.AddComponent<AudioSource>();
        house._renderer = house.gameObject.AddComponent<Renderer>();
        Transform burn = Scene.Obj("burn", house.transform).transform;
        // Five particle systems under burn, named "1" to "5".
        for (int i = 1; i <= 5; i++) Scene.Add<ParticleSystem>(i.ToString(), burn);
        CPlayer pig = Unit<CPlayer>("Pig", pigBase);
        // FindChild finds the Ice object that Unit made, even though it is inactive.
        pig._iceEffect = pig.transform.FindChild("Ice").gameObject;
        // One soldier per slot, five in all; StageManager.Start hides and nulls the ones whose
        // slot is empty.
        CSoldier[] soldiers = new CSoldier[5];
        for (int i = 0; i < 5; i++) {
            soldiers[i] = Unit<CSoldier>("Soldier" + (i + 1), pigBase);
            soldiers[i]._iceEffect = soldiers[i].transform.FindChild("Ice").gameObject;
            soldiers[i]._fireEffect = Scene.Obj("Fire", soldiers[i].transform, false);
        }

        GameObject stageObj = Scene.Obj("Stage");
        stageObj.AddComponent<BossSkillManager>();
        stageObj.AddComponent<TouchManager>();
        StageManager stage = stageObj.AddComponent<StageManager>();
        stage._player = pig;
        stage._soldiers = soldiers;
        stage._house = house;
        stage._coinLabel = Scene.Label("Coin", ingame.transform, "0");
        stage._resultLabel = Scene.Label("Result", ingame._waveEndPanel.transform);
        stage._waveEndCoinPos = Scene.Obj("CoinPos", ingame._waveEndPanel.transform).transform;
        // Wolf i spawns at _wolfPositions[i], so the two arrays keep the same length; WOLF01 comes
        // twice, which is why its pool below holds two.
        stage._waveWolves = new[] { POOL_NAME.WOLF01, POOL_NAME.WOLF03, POOL_NAME.WOLF01, POOL_NAME.WOLF04, POOL_NAME.WOLF06, POOL_NAME.WOLF10 };
        TutorialScene.Stage(ui.transform, stage);
        stage._wolfPositions = new[] { new Vector3(-2f, 4f), new Vector3(0f, 5f), new Vector3(2f, 4f), new Vector3(-2f, 6f), new Vector3(2f, 6f), new Vector3(0f, 7f) };

        ObjectPool pool = Scene.Add<ObjectPool>("Pool");
        Transform coins = Scene.Obj("COIN", pool.transform).transform;
        // Eight pooled coins, each inactive with a CoinAni sprite; GetChild(i) is the coin just
        // added, and a wave end takes _waveEndCoinCount of them.
        for (int i = 0; i < 8; i++) {
            Scene.Add<Coin>("Coin" + i, coins, false);
            Scene.Add<UISprite>("CoinAni", coins.GetChild(i));
        }
        // The arguments after the count are hp, power, coin and meat. Each kind needs at least as
        // many wolves as it appears in _waveWolves, because one wolf is taken from its queue per
        // spawn.
        Wolves(pool.transform, POOL_NAME.WOLF01, 2, 20f, 10f, 10, 1);
        Wolves(pool.transform, POOL_NAME.WOLF03, 1, 40f, 15f, 30, 3);
        Wolves(pool.transform, POOL_NAME.WOLF04, 1, 40f, 15f, 30, 3, BOSS_SKILL_TYPE.HEAL);
        Wolves(pool.transform, POOL_NAME.WOLF06, 1, 50f, 15f, 40, 4);
        Wolves(pool.transform, POOL_NAME.WOLF10, 1, 60f, 20f, 50, 5);

        return new[] { managers, ui, camera.gameObject, ingame.gameObject, position, stageObj, pool.gameObject };
    }

    // the pig or a soldier: an idle animation and its ice effect
    static T Unit<T>(string name, Transform parent) where T : Component {
        T unit = Scene.Add<T>(name, parent);
        unit.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("Idle", 1f, WrapMode.Loop), "Idle");
        Scene.Obj("Ice", unit.transform, false);
        return unit;
    }

    // the pooled wolves of one kind with their stats; WOLF01 is a plain wolf, the others are bosses
    static void Wolves(Transform pool, POOL_NAME name, int count, float hp, float power, int coin, int meat, BOSS_SKILL_TYPE skill = BOSS_SKILL_TYPE.NONE) {
        // The group is named by the enum name because ObjectPool.Awake parses that name back to a
        // POOL_NAME.
        Transform group = Scene.Obj(name.ToString(), pool).transform;
        for (int i = 0; i < count; i++) {
            // Named like "WOLF03_0" and made inactive, to wait in the pool.
            CWolf wolf = Scene.Add<CWolf>(name + "_" + i, group, false);
            wolf._poolName = name;
            wolf._isBoss = name != POOL_NAME.WOLF01;
            wolf._maxHp = hp;
            wolf._power = power;
            wolf._coin = coin;
            wolf._meat = meat;
            wolf._skillType = skill;
            // Bosses get 3 seconds between attacks, the plain wolf 2.
            wolf._attackTime = wolf._isBoss ? 3f : 2f;
            wolf._hud = Scene.Add<CWolfHud>("Hud", wolf.transform);
            wolf._hud._bossSkillSpr = Scene.Add<UISprite>("BossSkill", wolf._hud.transform, false);
        }
    }
}
