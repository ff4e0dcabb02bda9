using UnityEngine;
using Xunit;

// The game keeps its state in statics and PlayerPrefs, as Unity does, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the game scene through the host program's own set-up, as a fresh install would.
public class MissionTests
{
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
        Assert.Equal(Bar(2).missionBarRectTransform.anchoredPosition, m.skipBtnHolderRectTransform.anchoredPosition);
        Assert.Equal(-198f, Bar(2).missionBarRectTransform.anchoredPosition.y);
        Assert.Equal("N/A", Bar(3).progressText.text);
        Assert.Equal(m.nextMissionBarColor, Bar(3).barImg.color);
    }

    [Fact]
    public void ReloadKeepsAMissionCurrentUntilItsTargetIsMet()
    {
        Load(3, 2);
        Assert.Equal(3, MissionManager.currentMission);
        Assert.Equal("2/3", Bar(4).progressText.text);
    }
}
