/*
 * Keeps the score, the game state name and the continue flag in statics that Awake resets.
 * ShowContinuePopup shows the offer. LoadGameOver saves a higher score, shows the game-over panel,
 * then runs the four mission checks in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneManager : MonoBehaviour
{
    public static int score;

    public static string gameState;

    public static bool alreadyContinued;

    public Text gemText;

    public GameObject continuePopup;

    public GameObject gameOverPanel;

    public MissionManager missionManager;

    private void Awake()
    {
        gameState = "Scene";
        score = 0;
        alreadyContinued = false;
    }

    public void ShowContinuePopup()
    {
        continuePopup.SetActive(true);
    }

    public void LoadGameOver()
    {
        gameState = "GameOver";
        // Only a strictly higher score is saved; a missing key reads as 0.
        if (score > PlayerPrefs.GetInt("HiScore"))
        {
            PlayerPrefs.SetInt("HiScore", score);
        }

        gameOverPanel.SetActive(true);
        // The finished run counts toward the current mission by whichever rule binds its index.
        missionManager.CheckOneShotMissions();
        missionManager.CheckRepeatMissions();
        missionManager.CheckRepeatConsecutivelyMissions();
        missionManager.CheckTotalMissions();
    }
}
