/*
 * Tests drive the tutorials through the lobby and stage scenes that TestScene builds, sending wait
 * and click commands and then checking the time scale, wolves, coins and saved tutorial ids. Each
 * test starts from a lobby whose save was deleted. Save marks tutorials as done so that a later
 * scene load finds them. Tests run one at a time because parallel runs are disabled for the
 * assembly.
 */
using UnityEngine;
using Xunit;

public class TutorialTests {
    static PlayData Data => SingletonMonoBehaviour<GameManager>.Instance._playData;
    static StageManager Stage => SingletonMonoBehaviour<StageManager>.Instance;

    /// <summary>
    /// Adds to the live play data and then saves, so the next Stage or Lobby(keepSave: true) loads
    /// these ids; duplicates are not filtered.
    /// </summary>
    static void Save(params int[] done) {
        Data._tutorials.AddRange(done);
        SingletonMonoBehaviour<GameManager>.Instance.SavePlayInfo();
    }

    [Fact]
    public void Tutorial03StopsTheFirstStageThenTutorial04HoldsTheBossAndTheStageUntilItsEnd() {
        TestScene.Lobby();
        TestScene.Stage();
        TestScene.Run("wait 3");
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Stage._currentWolf);
        TestScene.Run("click UI/Tutorial03/Bubble", "wait 1", "click UI/Tutorial03/Bubble");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(3, Data._tutorials);
        TestScene.Run("wait 4.5");
        // Index 1 is the wolf that the test expects to be held for Tutorial04.
        CWolf boss = Stage._currentWolf[1];
        Assert.True(boss._isWaitForTutorial);
        Assert.Equal(0f, Time.timeScale);
        // While the stage is paused, four more seconds pass with no "[house]" output and no boss
        // skill.
        Assert.DoesNotContain("[house]", Output.Of(() => TestScene.Run("wait 4")));
        Assert.Equal(BOSS_SKILL_TYPE.NONE, SingletonMonoBehaviour<BossSkillManager>.Instance._currentType);
        TestScene.Run("click UI/Tutorial04/Bubble", "wait 1", "click UI/Tutorial04/Bubble", "wait 1", "click UI/Tutorial04/Bubble");
        Assert.False(boss._isWaitForTutorial);
        // Reading back through LoadPlayInfo checks that 4 was saved, not only held in memory.
        Assert.Contains(4, SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.LoadPlayInfo()._tutorials);
        Assert.Contains("WOLF03 casts ICE", Output.Of(() => TestScene.Run("wait 3.5")));
    }

    [Fact]
    public void DoneTutorialsDoNotStartAgain() {
        TestScene.Lobby();
        Save(3, 4);
        TestScene.Stage();
        TestScene.Run("wait 6");
        Assert.Null(TestScene.Find("UI/Tutorial03/Bubble"));
        Assert.False(Stage._currentWolf[1]._isWaitForTutorial);
        // The lobby is loaded before Save(5) and loaded again afterwards, so the id comes from the
        // save.
        TestScene.Lobby(keepSave: true);
        Save(5);
        TestScene.Lobby(keepSave: true);
        TestScene.Run("wait 2");
        Assert.Null(TestScene.Find("UI/Tutorial05/Bubble"));
    }

    [Fact]
    public void Tutorial05GoesThroughTheDeckAndUpgradesTheFirstRowWithItsCoins() {
        TestScene.Lobby();
        Save(3, 4);
        TestScene.Lobby(keepSave: true);
        TestScene.Run("wait 2", "click UI/Tutorial05/Bubble", "wait 1", "click UI/Tutorial05/Deck", "wait 1.5");
        Assert.NotNull(TestScene.Find("UI/Deck/Popup"));
        Assert.NotNull(TestScene.Find("Lobby/Deck"));
        TestScene.Run("click UI/Tutorial05/Weapon", "wait 1");
        Assert.Equal(70, Data._coin);
        Assert.Equal("Weapon 1", TestScene.Find("UI/Deck/Popup/Scroll/List/Row0/Name").GetComponent<UILabel>().text);
        TestScene.Run("click UI/Tutorial05/Btn", "wait 1", "click UI/Tutorial05/Bubble", "wait 1", "click UI/Tutorial05/Bubble");
        // The upgrade spends 70 − 50 = 20 coins and sets the entry at index 1 to 2.
        Assert.Equal(50, Data._coin);
        Assert.Equal(2, Data._ownWeaponId[1]);
        Assert.NotNull(TestScene.Find("UI/Deck/Popup/Scroll/List/Row0/Upgrade/Btn"));
        Assert.Contains(5, SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance.LoadPlayInfo()._tutorials);
        Assert.Null(TestScene.Find("UI/Tutorial05/Bubble"));
    }
}
