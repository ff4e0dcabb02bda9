/*
 * Drives the game scene as a player would and checks what the missions screen, the gem counts and
 * the saved values show afterwards. The constructor clears PlayerPrefs and resets the language and
 * the screen size. Load seeds the saved mission index, progress and gems and builds a scene, and
 * GameScene.Run builds a scene and ends a run in it. Bar numbers count from 1, mission indexes
 * from 0.
 */
using UnityEngine;
using Xunit;

// The game keeps its state in statics and PlayerPrefs, as Unity does, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the game scene through the host program's own set-up, as a fresh install would.
public class MissionTests
{
    /// <summary>
    /// Language and screen size are static, and one test changes both, so each test puts them back.
    /// </summary>
    public MissionTests()
    {
        PlayerPrefs.DeleteAll();
        Application.systemLanguage = SystemLanguage.English;
        Screen.width = 1080;
        Screen.height = 1920;
    }

    private static MissionBarGUI Bar(int number)
    {
        return MissionManager.misisonBarGUIs[number - 1];
    }

    /// <summary>
    /// Saved before the scene is built: CharacterManager.Awake reads Gem then, and the missions
    /// screen opens from these values.
    /// </summary>
    private static GameScene Load(int currentMission, int progress = 0, int gem = 0)
    {
        PlayerPrefs.SetInt("CurrentMission", currentMission);
        PlayerPrefs.SetInt("Progress", progress);
        PlayerPrefs.SetInt("Gem", gem);
        return new GameScene();
    }

    [Fact]
    public void OpeningTheScreenShowsEachBarBySavedState()
    {
        // Mission index 1 is letter B: collect 2 gems in one run, reward 5 * 3 = 15, progress 1 of
        // 2. Bar 1 is behind it, so it shows done with its claim button, and the skip costs the
        // starting 20.
        MissionManager m = Load(1, 1, 7).missionManager;
        Assert.Equal("7", m.gemText.text);
        Assert.Equal("-20", m.skipBtnText.text);
        Assert.Equal("Collect 2 gems in one run\n1/2", m.missionStatusText.text);
        Assert.Equal(m.finishedMissionBarColor, Bar(1).barImg.color);
        Assert.True(Bar(1).claimBtnRectTransform.gameObject.activeSelf);
        Assert.Equal("DONE", Bar(1).progressText.text);
        Assert.Equal(m.currentMissionBarColor, Bar(2).barImg.color);
        Assert.Equal("1/2", Bar(2).progressText.text);
        Assert.Equal("Collect 2 gems in one run", Bar(2).missionText.text);
        Assert.Equal(("02", "+15", "1"), (Bar(2).numberText.text, Bar(2).gemIconText.text, Bar(2).btnClaim.name));
        Assert.Equal("10", Bar(10).numberText.text);
        // The skip button sits on the current bar, one gap of 198 below the first.
        Assert.Equal(Bar(2).missionBarRectTransform.anchoredPosition, m.skipBtnHolderRectTransform.anchoredPosition);
        Assert.Equal(-198f, Bar(2).missionBarRectTransform.anchoredPosition.y);
        Assert.Equal("N/A", Bar(3).progressText.text);
        Assert.Equal(m.nextMissionBarColor, Bar(3).barImg.color);
    }

    [Fact]
    public void RunEndingInTheZoneFinishesTheCurrentMission()
    {
        // A fresh install has no high score and no ad is ready, so the game ends; 12 meets mission
        // 0's 10 points. The run's 3 gems do not count toward mission 1, which still shows 0/2.
        GameScene scene = GameScene.Run(12, 3, false);
        Assert.True(scene.gameOverPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentMission"));
        Assert.Equal("DONE", Bar(1).progressText.text);
        Assert.True(Bar(1).claimBtnRectTransform.gameObject.activeSelf);
        Assert.Equal("0/2", Bar(2).progressText.text);
        Assert.Equal(Bar(2).missionBarRectTransform.anchoredPosition, scene.missionManager.skipBtnHolderRectTransform.anchoredPosition);
    }

    [Fact]
    public void SkipCostsGemsAndEachSkipCostsTheIncrementMore()
    {
        // 100 - 20 = 80. After that the cost is 30, still 30 after a reload, and 80 - 30 = 50.
        GameScene scene = Load(0, 0, 100);
        scene.missionManager.SkipMission();
        Assert.Equal((80, 80, 1), (CharacterManager.gem, PlayerPrefs.GetInt("Gem"), MissionManager.currentMission));
        Assert.Equal(scene.missionManager.skipColor, Bar(1).barImg.color);
        Assert.Equal(scene.missionManager.currentMissionBarColor, Bar(2).barImg.color);
        Assert.Equal("-30", scene.missionManager.skipBtnText.text);

        scene = new GameScene();
        Assert.Equal("-30", scene.missionManager.skipBtnText.text);
        scene.missionManager.SkipMission();
        Assert.Equal(50, CharacterManager.gem);
    }

    [Fact]
    public void SkipWithTooFewGemsChangesNothing()
    {
        // 19 is one gem short of the 20 a first skip costs.
        Load(0, 0, 19).missionManager.SkipMission();
        Assert.Equal((19, 19, 0), (CharacterManager.gem, PlayerPrefs.GetInt("Gem"), MissionManager.currentMission));
        Assert.Equal("0/10", Bar(1).progressText.text);
    }

    [Fact]
    public void ClaimAddsTheRewardAndChecksTheBar()
    {
        // Mission 0 pays 5 * 2 = 10 gems, raising 0 to 10; the second press finds the button
        // hidden.
        GameScene scene = GameScene.Run(12, 3, false);
        Assert.True(scene.PressClaim(1));
        Assert.Equal((10, 10, "10"), (CharacterManager.gem, PlayerPrefs.GetInt("Gem"), scene.missionManager.gemText.text));
        Assert.True(Bar(1).checkedIconRectTransform.gameObject.activeSelf);
        Assert.False(Bar(1).claimBtnRectTransform.gameObject.activeSelf);
        Assert.False(scene.PressClaim(1));
    }

    [Fact]
    public void ReloadShowsFinishedMissionsAndTheRewardWaitsUntilClaimed()
    {
        // Flags are saved per mission index: mission 0 was skipped and claimed and mission 1
        // claimed. Mission 2, behind the current index 3, is neither.
        PlayerPrefs.SetInt("MissionSkipped0", 1);
        PlayerPrefs.SetInt("MissionClaimed0", 1);
        PlayerPrefs.SetInt("MissionClaimed1", 1);
        GameScene scene = Load(3);
        Assert.Equal(scene.missionManager.skipColor, Bar(1).barImg.color);
        Assert.True(Bar(1).skippedTextRectTransform.gameObject.activeSelf);
        Assert.False(Bar(1).claimBtnRectTransform.gameObject.activeSelf);
        Assert.True(Bar(2).checkedIconRectTransform.gameObject.activeSelf);
        Assert.False(Bar(2).claimBtnRectTransform.gameObject.activeSelf);
        Assert.True(Bar(3).claimBtnRectTransform.gameObject.activeSelf);
        Assert.Equal("DONE", Bar(3).progressText.text);
        Assert.True(scene.missionManager.HasMissionNotification());
        scene.PressClaim(3);
        Assert.False(scene.missionManager.HasMissionNotification());
    }

    [Fact]
    public void ReloadKeepsAMissionCurrentUntilItsTargetIsMet()
    {
        // Mission 3 needs 2 gems in each of 3 runs; 2 of 3 keeps it current.
        Load(3, 2);
        Assert.Equal(3, MissionManager.currentMission);
        Assert.Equal("2/3", Bar(4).progressText.text);
    }

    [Fact]
    public void ScrollCentresTheCurrentMission()
    {
        GameScene scene = Load(40);
        scene.missionManager.GoToCurrentMissionPos();
        Assert.Equal(1f - 37f / 82f, scene.missionManager.missionScrollRect.verticalNormalizedPosition, 4);
    }

    [Fact]
    public void OneShotMissionsNeedOneRunReachingThePoint()
    {
        // Mission 0 needs 10 points: 9 fails despite 5 gems, and 10 is enough. Mission 1 needs 2
        // gems, so 1 fails and 2 finishes it; no claim is needed to move on.
        GameScene.Run(9, 5, false);
        Assert.Equal(0, MissionManager.currentMission);
        GameScene.Run(10, 0, false);
        GameScene.Run(50, 1, false);
        Assert.Equal(1, MissionManager.currentMission);
        GameScene.Run(0, 2, false);
        Assert.Equal(2, MissionManager.currentMission);
    }

    [Fact]
    public void RepeatMissionsIgnoreShortRuns()
    {
        // A run below the point neither counts nor resets progress. Mission 3 counts runs with 2
        // gems, and mission 5 (C) counts runs of 10 * 6 = 60 points, so 59 is short.
        Load(3);
        GameScene.Run(0, 2, false);
        GameScene.Run(0, 1, false);
        Assert.Equal("1/3", Bar(4).progressText.text);
        GameScene.Run(0, 2, false);
        GameScene.Run(0, 2, false);
        Assert.Equal(4, MissionManager.currentMission);

        Load(5);
        GameScene.Run(60, 0, false);
        GameScene.Run(59, 0, false);
        Assert.Equal("1/3", Bar(6).progressText.text);
    }

    [Fact]
    public void InARowMissionsResetOnAShortRun()
    {
        // Mission 6 (F) counts runs of 2 + 6 / 10 = 2 gems in a row, and mission 7 (E) runs of 80
        // points. One short run sets the saved progress back to 0.
        Load(6);
        GameScene.Run(0, 2, false);
        Assert.Equal("1/3", Bar(7).progressText.text);
        GameScene.Run(0, 1, false);
        Assert.Equal((0, "0/3"), (PlayerPrefs.GetInt("Progress"), Bar(7).progressText.text));

        Load(7);
        GameScene.Run(80, 0, false);
        GameScene.Run(79, 0, false);
        Assert.Equal((0, "0/3"), (PlayerPrefs.GetInt("Progress"), Bar(8).progressText.text));
    }

    [Fact]
    public void TotalMissionsAddEachRun()
    {
        // Mission 2 (G) totals 90 points: 40 + 40 = 80, then 10 more reaches 90. Mission 4 (H)
        // totals 3 * 2 = 6 gems: 4 + 2.
        Load(2);
        GameScene.Run(40, 0, false);
        GameScene.Run(40, 0, false);
        Assert.Equal("80/90", Bar(3).progressText.text);
        GameScene.Run(10, 0, false);
        Assert.Equal(3, MissionManager.currentMission);

        Load(4);
        GameScene.Run(0, 4, false);
        GameScene.Run(0, 2, false);
        Assert.Equal(5, MissionManager.currentMission);
    }

    [Fact]
    public void FinishingOrSkippingTheLastMissionHidesTheSkipButton()
    {
        // Mission 87, the last of 88, needs 880 points in 3 runs in a row. With 2 saved, one more
        // finishes it and the index moves past the end.
        Load(87, 2);
        GameScene scene = GameScene.Run(880, 0, false);
        Assert.Equal(88, MissionManager.currentMission);
        Assert.False(scene.missionManager.skipBtnHolderRectTransform.gameObject.activeSelf);
        Assert.Equal(string.Empty, scene.missionManager.missionStatusText.text);

        // Skipping the last mission does the same.
        scene = Load(87, 0, 100);
        scene.missionManager.SkipMission();
        Assert.False(scene.missionManager.skipBtnHolderRectTransform.gameObject.activeSelf);
        Assert.Equal(string.Empty, scene.missionManager.missionStatusText.text);
    }

    [Fact]
    public void TallFrenchScreenMovesTheLayoutAndShrinksTheTitles()
    {
        // Both are set before Load, since LocalizationManager.Awake reads the language while the
        // scene is built.
        Application.systemLanguage = SystemLanguage.French;
        Screen.height = 2400;
        MissionManager m = Load(1).missionManager;
        Assert.Equal((616f, 46f, 58), (m.skipBtnRectTransform.anchoredPosition.x, m.btnSkipTextRectTransform.anchoredPosition.x, m.skipBtnTitleText.fontSize));
        Assert.Equal((220f, 68f, 40), (Bar(10).missionBarRectTransform.anchoredPosition.x, Bar(10).claimBtnTextRectTransform.anchoredPosition.x, Bar(10).claimBtnText.fontSize));
        Assert.Equal(360f, Bar(10).missionTextRectTransform.sizeDelta.x);
        Assert.Equal("TERMINÉ", Bar(1).progressText.text);
    }

    [Fact]
    public void KillZoneKillsTheCharacterAndKeepsTheHighScore()
    {
        // With no ad ready, reaching the zone ends the game and shows the wrong-way sign; a later
        // 20 leaves the high score at 50.
        GameScene scene = GameScene.Run(50, 0, false);
        Assert.False(CharacterManager.isAlive);
        Assert.True(Managers.characterManager.wrongWayObj.activeSelf);
        Assert.True(scene.gameOverPanel.activeSelf);
        Assert.Equal("GameOver", SceneManager.gameState);
        GameScene.Run(20, 0, false);
        Assert.Equal(50, PlayerPrefs.GetInt("HiScore"));
    }

    [Fact]
    public void KillZoneSparesOtherObjectsAndTheDead()
    {
        GameScene scene = new GameScene();
        // A collider on another object, which keeps the default tag, leaves the character alive. A
        // dead character entering the zone changes nothing.
        scene.noRegretCollider.gameObject.SendMessage("OnTriggerEnter2D", new GameObject("Coin").AddComponent<Collider2D>());
        Assert.True(CharacterManager.isAlive);
        Managers.characterManager.Die();
        scene.noRegretCollider.gameObject.SendMessage("OnTriggerEnter2D", scene.character);
        Assert.False(scene.gameOverPanel.activeSelf || Managers.characterManager.wrongWayObj.activeSelf);
    }

    [Fact]
    public void ContinueIsOfferedOnlyForAGoodScoreWithAnAdAndNoContinueUsed()
    {
        PlayerPrefs.SetInt("HiScore", 100);
        // Against a high score of 100, a score of 31 with an ad ready offers a continue and leaves
        // the missions untouched. A score of 29, or 31 with no ad, ends the game.
        GameScene scene = GameScene.Run(31, 0, true);
        Assert.True(scene.continuePopup.activeSelf);
        Assert.False(scene.gameOverPanel.activeSelf);
        Assert.Equal(0, MissionManager.currentMission);
        Assert.True(GameScene.Run(29, 0, true).gameOverPanel.activeSelf);
        Assert.True(GameScene.Run(31, 0, false).gameOverPanel.activeSelf);

        scene = new GameScene();
        // Set after the scene is built, because SceneManager.Awake zeroes the score and clears
        // alreadyContinued.
        SceneManager.score = 31;
        SceneManager.alreadyContinued = true;
        scene.adsManager.rewardedAdReady = true;
        scene.noRegretCollider.gameObject.SendMessage("OnTriggerEnter2D", scene.character);
        Assert.True(scene.gameOverPanel.activeSelf);
    }

    [Fact]
    public void StayingInTheZoneKillsALowScoreWithNoContinue()
    {
        PlayerPrefs.SetInt("HiScore", 100);
        GameScene scene = new GameScene();
        SceneManager.score = 29;
        scene.adsManager.rewardedAdReady = true;
        // Staying in the zone, not only entering it, ends a run of 29 even with an ad ready.
        scene.noRegretCollider.gameObject.SendMessage("OnTriggerStay2D", scene.character);
        Assert.False(CharacterManager.isAlive);
        Assert.True(scene.gameOverPanel.activeSelf);
        Assert.False(scene.continuePopup.activeSelf);
    }
}
