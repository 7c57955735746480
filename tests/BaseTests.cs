/*
 * Checks pieces that run without a game scene: the quest and unit comparers used with List.Sort,
 * the AnimationExtention component playing clips while Time.timeScale is zero, and the event token
 * AdjustManager prints. The animation and Adjust tests hand a GameObject to Host.Load, advance
 * time with Host.Run, and read results from component fields or from console text captured by
 * Output.Of.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BaseTests {
    [Fact]
    public void QuestsOrderRewardableFirstThenCategoryThenOpenBeforeCompleteThenId() {
        // Id 5 is the only rewardable quest, so it comes first even though its category is 3. Next
        // come open quests 1 and 2 of category 1, then id 3 of category 2. The complete id 4 is
        // last, even though its category is 1.
        List<QUEST_INFO> quests = new List<QUEST_INFO> {
            new QUEST_INFO { _id = 4, _category = 1, _isComplete = true },
            new QUEST_INFO { _id = 3, _category = 2 },
            new QUEST_INFO { _id = 2, _category = 1 },
            new QUEST_INFO { _id = 1, _category = 1 },
            new QUEST_INFO { _id = 5, _category = 3, _canRewarded = true },
        };
        quests.Sort(new QuestItemCompare());
        Assert.Equal(new[] { 5, 1, 2, 3, 4 }, quests.ConvertAll(q => q._id));
    }

    [Fact]
    public void UnitsSortByViewIndexDescendingOrAscendingThenByIndex() {
        // Trace: UnitCompareGrade puts view index 2 (index 0) ahead of the two view-index-1 units,
        // which then go by index, giving 0,1,2. UnitCompareIndex puts view index 1 first, giving
        // 1,2,0.
        List<Unit_Info> units = new List<Unit_Info> {
            new Unit_Info { _viewIndex = 1, _index = 2 },
            new Unit_Info { _viewIndex = 2, _index = 0 },
            new Unit_Info { _viewIndex = 1, _index = 1 },
        };
        units.Sort(new UnitCompareGrade());
        Assert.Equal(new[] { 0, 1, 2 }, units.ConvertAll(u => u._index));
        units.Sort(new UnitCompareIndex());
        Assert.Equal(new[] { 1, 2, 0 }, units.ConvertAll(u => u._index));
    }

    [Fact]
    public void AnimationPlaysToItsEndOnUnscaledTimeWhileTimeStands() {
        GameObject go = new GameObject("Pig");
        go.AddComponent<Animation>().AddClip(new AnimationClip("PigIn", 0.3f), "PigIn");
        AnimationExtention ani = go.AddComponent<AnimationExtention>();
        Host.Load(go);
        // With timeScale at zero, scaled time stands still, so only playback on unscaled time can
        // move the 0.3 s clip along.
        Time.timeScale = 0f;
        ani.Play();
        Assert.True(ani._isPlaying);
        Host.Run(0.2f);
        Assert.True(ani._isPlaying);
        // After 0.4 s in total the 0.3 s clip has ended. Time.time is still 0, which shows that
        // only unscaled time advanced.
        Host.Run(0.2f);
        Assert.False(ani._isPlaying);
        Assert.Equal(0f, Time.time);
    }

    [Fact]
    public void AnimationPlayedAgainRunsItsFullLengthAndTheNamedClipPlaysOnScaledTime() {
        GameObject go = new GameObject("Finger");
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(new AnimationClip("FingerIn", 0.3f), "FingerIn");
        animation.AddClip(new AnimationClip("FingerAlpha", 1f), "FingerAlpha");
        AnimationExtention ani = go.AddComponent<AnimationExtention>();
        Host.Load(go);
        Time.timeScale = 0f;
        ani.Play();
        Host.Run(0.2f);
        // Playing again at 0.2 s restarts the clip. At 0.4 s it has run only 0.2 s and still
        // plays, and it has ended by 0.6 s.
        ani.Play();
        Host.Run(0.2f);
        Assert.True(ani._isPlaying);
        Host.Run(0.2f);
        Assert.False(ani._isPlaying);
        Time.timeScale = 1f;
        // After switching to scaled time, the named 1 s clip is still playing on the Animation
        // component half a second in.
        ani._isUseTimeScale = true;
        ani.Play("FingerAlpha");
        Host.Run(0.5f);
        Assert.True(animation.isPlaying);
    }

    [Fact]
    public void AdjustManagerSendsTheEventsToken() {
        GameObject go = new GameObject("Managers");
        go.AddComponent<AdjustManager>();
        Host.Load(go);
        // Output.Of returns what the action printed. COIN2_BUY is expected to print token 02.
        string printed = Output.Of(() => SingletonMonoBehaviour<AdjustManager>.Instance.SendEvent(ADJUST_EVENT.COIN2_BUY));
        Assert.Equal("[adjust] ADJUST_EVENT_TOKEN_02", printed.Trim());
    }
}
