/*
 * Plays the in-game stage. Load saves a player past the tutorials and switches to the stage scene;
 * the tests then tap wolves with "touch x y", start boss skills through BossSkillManager, and hit
 * the house directly. Checks cover a full wave played to its result with the coins and house
 * damage it saves, the ice, fire, heal, meat and mistic boss skills, dropped coins reaching the
 * stage count, and the house fire effects by hp left.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests {
    static StageManager Stage => SingletonMonoBehaviour<StageManager>.Instance;
    static BossSkillManager Skills => SingletonMonoBehaviour<BossSkillManager>.Instance;
    static PlayData Data => SingletonMonoBehaviour<GameManager>.Instance._playData;

    // a new player past the tutorials (with soldier 2 in slot 1 if asked) goes from the lobby to the stage
    static void Load(bool soldier = false) {
        TestScene.Lobby();
        FireBaseDatabaseManager db = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance;
        if (soldier)
            db.SetSoldierIds("2," + db.SetPurchaseSoldier(2), 0);
        Data._tutorials.AddRange(new[] { 3, 4 });
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
        TestScene.Stage();
    }

    static float Speed(Component unit) {
        Animation animation = unit.GetComponent<Animation>();
        // Speed is read from the state of the object's default clip.
        return animation[animation.clip.name].speed;
    }

    /// <summary>
    /// True while the house child burn/i plays its particles.
    /// </summary>
    static bool Burning(int i) => Stage._house.transform.FindChild("burn/" + i).GetComponent<ParticleSystem>().isPlaying;

    [Fact]
    public void WaveIsTappedToItsResultSavingCoinsAndDamageForTheLobbysSoot() {
        // A fixed seed makes the wave repeat the same way, so its coin total can be asserted
        // exactly.
        Random.InitState(1);
        Load();
        string printed = Output.Of(() => {
            while (!Stage._isEnd) {
                TestScene.Run("wait 4");
                // The values are copied first because tapped wolves leave _currentWolf while it is
                // being walked. Each wolf is tapped at its position until it is gone.
                foreach (CWolf wolf in new List<CWolf>(Stage._currentWolf.Values)) {
                    while (Stage._currentWolf.ContainsValue(wolf))
                        TestScene.Run("touch " + wolf._transform.position.x + " " + wolf._transform.position.y);
                }
            }
        });
        Assert.Contains(" casts ", printed);
        Assert.Contains("[stage] Wave clear: coin +220", printed);
        Assert.Contains("[banner] rectangle bottom shown", printed);
        float damage = Data._houseDamage;
        // The damage must be strictly between 0 and 1. After reloading the lobby, the first soot
        // particle's size equals it.
        Assert.True(damage > 0f && damage < 1f);
        TestScene.Lobby(keepSave: true);
        Assert.Equal(220, Data._coin);
        Assert.Equal(damage, SingletonMonoBehaviour<LobbyManager>.Instance._lobbyHouse._particles[0].main.startSize.constant);
    }

    [Fact]
    public void IceSlowsForFiveSecondsFireBurnsFiveTicksAndInvincibleStopsBoth() {
        Load(soldier: true);
        CSoldier soldier = Stage._soldiers[0];
        Assert.Null(Stage._soldiers[1]);
        Skills.StartBossSkill(BOSS_SKILL_TYPE.ICE);
        Skills.StartBossSkill(BOSS_SKILL_TYPE.FIRE);
        // Ice halves the speed of the soldier, the player and touch alike.
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, new[] { Speed(soldier), Speed(Stage._player), SingletonMonoBehaviour<TouchManager>.Instance._bossIceSkillSpeed });
        Assert.True(soldier._fireEffect.activeSelf);
        Host.Run(4.9f);
        Assert.Equal(0.5f, Speed(soldier));
        // At 5.2 s the 5 s ice has ended: speeds are back to 1 and both effects are off.
        Host.Run(0.3f);
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { Speed(soldier), Speed(Stage._player), SingletonMonoBehaviour<TouchManager>.Instance._bossIceSkillSpeed });
        Assert.False(soldier._iceEffect.activeSelf || soldier._fireEffect.activeSelf);
        Host.Run(2f);
        // Fire did five ticks of 5 damage, so 90 - 25 = 65.
        Assert.Equal(90f - 5 * 5f, soldier._hp);
        // While invincible, neither skill slows anything or takes hp.
        Stage._isInvincible = true;
        Skills.StartBossSkill(BOSS_SKILL_TYPE.ICE);
        Skills.StartBossSkill(BOSS_SKILL_TYPE.FIRE);
        Host.Run(2f);
        Assert.Equal(1f, Speed(soldier));
        Assert.Equal(65f, soldier._hp);
    }

    [Fact]
    public void HealMeatAndMisticShowTheirMarkUntilTheyEndMeatEndsAfterFiveSecondsMisticDoublesMeat() {
        Load();
        // One tap hits wolf 0 but does not bring it down.
        TestScene.Run("wait 2", "touch -2 4");
        GameObject spr = Stage._currentWolf[0]._hud._bossSkillSpr.gameObject;
        Skills.StartBossSkill(BOSS_SKILL_TYPE.HEAL);
        Assert.True(spr.activeSelf);
        // The heal mark is gone within 1.6 s.
        TestScene.Run("wait 1.6");
        Assert.False(spr.activeSelf);
        Skills.StartBossSkill(BOSS_SKILL_TYPE.MEAT);
        Assert.True(spr.activeSelf);
        Assert.Equal(Skills.GetBossSkillColor(BOSS_SKILL_TYPE.MEAT), Stage._currentWolf[0]._hud._bossSkillSpr.color);
        // The meat mark shows the meat colour and is gone by 5.2 s.
        TestScene.Run("wait 5.2");
        Assert.False(spr.activeSelf);
        // Wolf 0 survives one more tap and falls on the next, giving 1 meat.
        TestScene.Run("touch -2 4");
        Assert.True(Stage._currentWolf.ContainsKey(0));
        TestScene.Run("touch -2 4");
        Assert.Equal(1, Data._meat);
        Skills.StartBossSkill(BOSS_SKILL_TYPE.MISTIC);
        Assert.Equal(Skills.GetBossSkillColor(BOSS_SKILL_TYPE.MISTIC), Stage._currentWolf[2]._hud._bossSkillSpr.color);
        Assert.True(Stage._currentWolf[2]._hud._bossSkillSpr.gameObject.activeSelf);
        // Mistic marks wolf 2, and bringing it down gives 2 meat instead of 1, for 3 in total.
        TestScene.Run("touch 2 4", "touch 2 4");
        Assert.Equal(1 + 2, Data._meat);
    }

    [Fact]
    public void WolfDownDropsACoinThatAddsToTheStageOnLanding() {
        Load();
        TestScene.Run("wait 2", "touch -2 4", "touch -2 4");
        // The dropped coin is still in flight: _remainCoinProc counts it and the label still reads
        // 0. It adds 10 on landing.
        Assert.Equal(1, Stage._remainCoinProc);
        Assert.Equal("0", Stage._coinLabel.text);
        TestScene.Run("wait 1");
        Assert.Equal(0, Stage._remainCoinProc);
        Assert.Equal("10", Stage._coinLabel.text);
        SingletonMonoBehaviour<IngameUIManager>.Instance._waveEndPanel.SetActive(true);
        // A wave-end coin worth 5 is counted the same way and adds 5, giving 15.
        SingletonMonoBehaviour<ObjectPool>.Instance.GetObject(POOL_NAME.COIN).InitCoin(Stage._waveEndCoinPos, true, 5);
        Assert.Equal(1, Stage._remainCoinProc);
        TestScene.Run("wait 1");
        Assert.Equal(0, Stage._remainCoinProc);
        Assert.Equal("15", Stage._coinLabel.text);
    }

    [Fact]
    public void HouseBurnsByTheHpLeftAndAtZeroSoundsAndSavesFullDamage() {
        Load();
        Stage.HitHouse(150f);
        // After 150 damage, burns 3 to 5 play and burns 1 and 2 do not, and the home animation
        // plays.
        Assert.Equal(new[] { false, false, true, true, true }, new[] { Burning(1), Burning(2), Burning(3), Burning(4), Burning(5) });
        Assert.True(TestScene.Find("ObjectPosition/PigBase/HomePos").GetComponent<Animation>().isPlaying);
        // Another 100 damage brings the house down: it plays the destroy sound, lights burn 1 and
        // saves full damage of 1.
        string printed = Output.Of(() => Stage.HitHouse(100f));
        Assert.Contains("[sound] home_destroy", printed);
        Assert.Contains("[stage] House down", printed);
        Assert.True(Burning(1));
        Assert.Equal(1f, Data._houseDamage);
    }
}
