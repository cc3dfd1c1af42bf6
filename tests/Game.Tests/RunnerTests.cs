/*
 * Covers the runner side: level data assets, the follow camera and the character's animation state
 * machine. LevelData tests set private serialized fields through Host.SetField on assets made with
 * ScriptableObject.CreateInstance, then read results through the public members. The camera and
 * animation tests place a character in an entered InGameStageOceanRun and advance time with
 * Frames, whose default step of 0.1 seconds sets the timings the expectations are written against.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valbezo;
using Xunit;

public class LevelDataTests : GameTest
{
    [Fact]
    public void GetSequence_CyclesFromTheLoopIndex_OverCopiesThatLeaveTheAssetsUntouched()
    {
        // Five named assets, S0 to S4; the copies are later compared with them both by name and by
        // reference.
        List<Sequence> assets = Enumerable.Range(0, 5).Select(i => Named(ScriptableObject.CreateInstance<Sequence>(), "S" + i)).ToList();
        // Loop index 2: once past the last sequence, play continues from index 2.
        LevelData level = Host.SetField(Host.SetField(ScriptableObject.CreateInstance<LevelData>(), "_sequenceList", assets), "_loopIndex", 2);

        List<Sequence> copies = level.Sequences.ToList();

        Assert.Equal(assets.Select(s => s.name), copies.Select(s => s.name));
        // Sequences hands out copies, none of them the asset objects, and the assets keep their
        // names.
        Assert.DoesNotContain(copies, assets.Contains);
        Assert.Equal("S0", assets[0].name);
        // Worked through: indices 0 and 4 map directly, 5, 6 and 7 wrap to 2, 3 and 4, and 8 wraps
        // to 2 again, cycling over the three sequences from the loop index onward.
        Assert.Equal(new[] { 0, 4, 2, 3, 4, 2 }, new[] { 0, 4, 5, 6, 7, 8 }.Select(i => copies.IndexOf(level.GetSequence(i))));
    }

    [Fact]
    public void LiveVariables_OverrideTheSerializedDefaults()
    {
        LevelData level = ScriptableObject.CreateInstance<LevelData>();
        // ObjectiveStartTime gets no live value below, so it keeps its default of 30.
        Host.SetField(level, "_objectiveStartTime", LiveVariable(new UnityLiveVariableFloat(), "Test.ObjectiveStartTime", 30f));
        Host.SetField(level, "_goldStarThreshold", LiveVariable(new UnityLiveVariableInt(), "Test.GoldStarThreshold", 1000));

        // The string "2500" overrides the serialized default of 1000 for GoldStarThreshold.
        LiveVariablesSystem.Instance.UpdateLiveVariables(new Dictionary<string, string> { { "Test.GoldStarThreshold", "2500" } });

        Assert.Equal(30f, level.ObjectiveStartTime);
        Assert.Equal(2500, level.GoldStarThreshold);
    }

    [Fact]
    public void Progress_IsKeptPerLevel_AndReadsZeroWithoutALevelIndex()
    {
        LevelData first = ScriptableObject.CreateInstance<LevelData>();
        LevelData second = ScriptableObject.CreateInstance<LevelData>();
        LevelData unplaced = ScriptableObject.CreateInstance<LevelData>();
        // Only first and second are in the stage's level list; unplaced is not, so it has no level
        // index.
        Make<InGameStageOceanRun>("_levels", new List<LevelData> { first, second });

        first.CollectObjective();
        // Two collections on the first level give a count of 2.
        Assert.Equal(2, first.CollectObjective());
        first.SetBestScoreIfActuallyBetter(500);
        // 300 is lower than the stored 500, so the best score stays 500.
        first.SetBestScoreIfActuallyBetter(300);
        unplaced.CollectObjective();
        unplaced.SetBestScoreIfActuallyBetter(700);

        Assert.Equal(500, first.GetBestScore());
        // The second level was never touched and the unplaced level's calls are not kept, so all
        // four values read zero.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { second.GetNumberOfObjectivesCollected(), second.GetBestScore(), unplaced.GetNumberOfObjectivesCollected(), unplaced.GetBestScore() });
    }

    private static T Named<T>(T asset, string name) where T : Object
    {
        asset.name = name;
        return asset;
    }

    private static T LiveVariable<T>(T variable, string name, object defaultValue)
    {
        // Sets the variable's private name and default, which LevelData then reads as a live
        // variable.
        return Host.SetField(Host.SetField(variable, "_variableName", name), "_defaultValue", defaultValue);
    }
}

public class MainCameraOceanRunTests : GameTest
{
    private readonly Transform _runner;
    private readonly MainCameraOceanRun _camera;

    public MainCameraOceanRunTests()
    {
        // The runner is made first so the stage can be given it as _mainCharacter before it wakes.
        MainCharacterOceanRun runner = Make<MainCharacterOceanRun>();
        _runner = runner.transform;
        Make<InGameStageOceanRun>("_mainCharacter", runner).EnterStage();
        _camera = new GameObject("MainCamera", typeof(Camera), typeof(MainCameraOceanRun)).GetComponent<MainCameraOceanRun>();
        // Reset is called once both the camera and the entered stage exist.
        _camera.Reset();
    }

    [Fact]
    public void ARunnerAtHeight5_GivesY732AndExtraPitch_OnceSettled()
    {
        _runner.position = new Vector3(0f, 5f, 0f);
        // 100 steps of 0.02 seconds, two seconds in all, let the camera settle.
        Frames(100, 0.02f);

        // Expected for a runner at height 5: y of 7.32, z 3.5 behind the runner, and a pitch of
        // 33.8 degrees.
        Near(new Vector3(0f, 7.32f, -3.5f), _camera.transform.position);
        Near(Quaternion.Euler(33.8f, 0f, 0f), _camera.transform.rotation);
    }

    [Fact]
    public void BelowTheFollowHeight_ItKeepsItsBaseHeight_AndPausedOrInactiveItDoesNotMove()
    {
        _runner.position = new Vector3(2f, 1f, 10f);
        Frames(100, 0.02f);
        // For a runner at (2, 1, 10): x of 1.4, the base height of 5.5 and z of 6.5, again 3.5
        // behind the runner.
        Near(new Vector3(1.4f, 5.5f, 6.5f), _camera.transform.position);

        _runner.position = new Vector3(0f, 5f, 0f);
        // Paused for ten frames and then, with the stage left, for ten more, the camera keeps the
        // pose from the runner's earlier position.
        InGameStageOceanRun.Instance.Paused = true;
        Frames(10);
        InGameStageOceanRun.Instance.Paused = false;
        InGameStageOceanRun.Instance.LeaveStage();
        Frames(10);
        Near(new Vector3(1.4f, 5.5f, 6.5f), _camera.transform.position);
    }

    [Fact]
    public void PreviewTransform_InBossMode_TakesTheBossPose_MovedAlongZ()
    {
        // Offset 2 in boss mode; the expected local pose is (0, 11, -5), pitched 31 degrees.
        _camera.PreviewTransform(2f, true);

        Near(new Vector3(0f, 11f, -5f), _camera.transform.localPosition);
        Near(Quaternion.Euler(31f, 0f, 0f), _camera.transform.localRotation);
    }
}

public class MainCharacterAnimationTests : GameTest
{
    private readonly MainCharacterAnimation _character;
    private readonly Animation _animation;
    private int _deathCallbacks;

    public MainCharacterAnimationTests()
    {
        // The runner is built inactive so the animation field is set before MainCharacterAnimation
        // wakes; one frame then runs before each test.
        GameObject runner = Program.Inactive("Runner");
        MainCharacterOceanRun mainCharacter = runner.AddComponent<MainCharacterOceanRun>();
        _animation = Program.RunnerAnimation(runner);
        _character = Program.Activate(Program.AddComponent<MainCharacterAnimation>(runner, "_characterAnimation", _animation));
        Make<InGameStageOceanRun>("_mainCharacter", mainCharacter).EnterStage();
        Frames(1);
    }

    [Fact]
    public void Jump_PlaysTheJumpIn_ThenTheJumpLoopOnceItEnds()
    {
        _character.Jump();
        Assert.True(_animation.IsPlaying("RunToJump"));
        // Six frames of 0.1 seconds let the jump-in clip end and the jump loop take over.
        Frames(6);
        Assert.True(_animation.IsPlaying("IdleJump"));
    }

    [Fact]
    public void ToIdle_FromCrouch_GoesThroughCrouchToRun_BackToRun()
    {
        _character.Crouch();
        Frames(6);
        Assert.True(_animation.IsPlaying("CrouchIdle"));

        _character.ToIdle();
        Assert.True(_animation.IsPlaying("CrouchToRun"));
        // Four frames carry the transition clip through to Run.
        Frames(4);
        Assert.True(_animation.IsPlaying("Run"));
    }

    [Fact]
    public void ASideMoveWhileJumping_PlaysTheJumpSideMove_ThenTheJumpLoop()
    {
        _character.Jump();
        _character.Left();
        Assert.True(_animation.IsPlaying("Anim_Jump_Left"));
        // Eleven frames, 1.1 seconds, end the side move and return to the jump loop.
        Frames(11);
        Assert.True(_animation.IsPlaying("IdleJump"));
    }

    [Fact]
    public void AHit_KeepsFullWeightFor02Seconds_ThenFadesOutOver04()
    {
        _character.Hit();

        // Timeline at 0.1 seconds a frame: full weight at 0.2 s; at 0.4 s, 0.2 s into a 0.4 s
        // fade, weight 0.5; by 0.7 s the fade is done and the weight is 0.
        Frames(2);
        Assert.Equal(1f, _animation["HitAndRun"].weight, 3);
        Frames(2);
        Assert.Equal(0.5f, _animation["HitAndRun"].weight, 3);
        Frames(3);
        Assert.Equal(0f, _animation["HitAndRun"].weight, 3);
    }

    [Fact]
    public void AGroundDeath_CallsBackOnce_AfterTheFall()
    {
        _character.DeathLow(false, () => _deathCallbacks++);

        // After 0.6 seconds the fall is playing and no callback has come; by 1.6 seconds it has
        // fired exactly once.
        Frames(6);
        Assert.True(_animation.IsPlaying("HitFall"));
        Assert.Equal(0, _deathCallbacks);
        Frames(10);
        Assert.Equal(1, _deathCallbacks);
    }

    [Fact]
    public void AnAirDeath_WaitsForEndDeath()
    {
        _character.DeathHigh(true, () => _deathCallbacks++);

        // Two seconds pass with no callback; only EndDeath lets the death finish.
        Frames(20);
        Assert.True(_animation.IsPlaying("HitAndRun"));
        Assert.Equal(0, _deathCallbacks);
        _character.EndDeath();
        Frames(10);
        Assert.Equal(1, _deathCallbacks);
    }

    [Fact]
    public void ADebugKey_TriggersItsAction()
    {
        // Z is a debug key bound to the high hit.
        Host.PressKey(KeyCode.Z);
        Frames(1);

        Assert.True(_animation.IsPlaying("HitHigh"));
    }
}
