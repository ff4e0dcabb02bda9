/*
 * Builds the whole game scene in memory and lets a caller drive it. The constructor puts the
 * managers on one object and MissionManager on another, fills MissionManager's per-mission arrays
 * from the rule table and sets up one template bar, then sends Awake. Run builds a fresh scene,
 * plants a finished run's score and gems, then fires the zone's trigger. PressClaim selects a
 * bar's claim button and calls Claim. PlayerPrefs and static fields carry over from one scene to
 * the next.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Does Unity's part in loading the game scene: builds its objects as the scene holds them, sets their
// inspector values, and calls Awake, managers first, then the missions screen. Art and sound are blank.
public class GameScene
{
    // Each mission's rule by index, as the Check methods bind them: one-shot on score (A) or gems (B),
    // repeat (C, D), repeat in a row (E, F) and total (G, H).
    private const string Rules = "ABGDHCFEBHADGCFEADGBCHEFGHADBCFEDBGAHEFCDHGABCFEHAGDDCBEDACHFGEBABFEDCGBHFACDGHEHAFGBCDE";

    /// <summary>
    /// Indexed by rule number. {0} takes the point number and {1} the target, so total rules, whose
    /// point number is 0, show only the target.
    /// </summary>
    private static readonly string[] RuleTexts =
    {
        "Score {0} points in one run",
        "Collect {0} gems in one run",
        "Score {0} points in each of {1} runs",
        "Collect {0} gems in each of {1} runs",
        "Score {0} points in {1} runs in a row",
        "Collect {0} gems in {1} runs in a row",
        "Score {1} points in total",
        "Collect {1} gems in total"
    };

    public MissionManager missionManager;

    public AdsManager adsManager;

    public NoRegretCollider noRegretCollider;

    public Collider2D character;

    public GameObject continuePopup;

    public GameObject gameOverPanel;

    public GameScene()
    {
        // Set first, because PressClaim writes the selected button onto EventSystem.current.
        EventSystem.current = Make<EventSystem>("EventSystem");
        character = Make<Collider2D>("Character");
        character.gameObject.tag = "Character";
        noRegretCollider = Make<NoRegretCollider>("NoRegretZone");
        // Both panels start hidden; the host and the tests tell how a run ended by which one is
        // shown.
        continuePopup = Hidden("ContinuePopup");
        gameOverPanel = Hidden("GameOverPanel");

        // Managers is added before the other managers. SendMessage walks components in the order
        // they were added, so Managers' Awake runs first and fills its static fields from this
        // object.
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<Managers>();
        CharacterManager characterManager = managers.AddComponent<CharacterManager>();
        characterManager.gemText = Make<Text>("CharacterGemText");
        characterManager.wrongWayObj = Hidden("WrongWaySign");
        characterManager.shieldAnim = Make<Animator>("Shield");
        SceneManager sceneManager = managers.AddComponent<SceneManager>();
        sceneManager.gemText = Make<Text>("SceneGemText");
        sceneManager.continuePopup = continuePopup;
        sceneManager.gameOverPanel = gameOverPanel;
        managers.AddComponent<SoundManager>().audioSource = Make<AudioSource>("Audio");
        managers.AddComponent<LocalizationManager>();
        adsManager = managers.AddComponent<AdsManager>();

        missionManager = Make<MissionManager>("Missions");
        sceneManager.missionManager = missionManager;
        MissionManager m = missionManager;
        m.missionScrollRect = Make<ScrollRect>("MissionScroll");
        m.finishedMissionBarColor = new Color(0.3f, 0.8f, 0.3f);
        m.currentMissionBarColor = new Color(1f, 0.8f, 0.2f);
        m.nextMissionBarColor = new Color(0.5f, 0.5f, 0.5f);
        m.skipColor = new Color(0.6f, 0.3f, 0.8f);
        m.darkColor = new Color(0.2f, 0.2f, 0.2f);
        m.missionStrings = new string[Rules.Length];
        m.missionPointNumbers = new int[Rules.Length];
        m.missionTargetNumbers = new int[Rules.Length];
        m.missionRewardGems = new int[Rules.Length];
        for (int i = 0; i < Rules.Length; i++)
        {
            int rule = Rules[i] - 'A';
            // Score rules are even, gem rules odd. A one-shot's target is its point number, a
            // repeat's three runs, and a total three runs' worth.
            int point = rule % 2 == 0 ? 10 * (i + 1) : 2 + i / 10;
            m.missionPointNumbers[i] = rule < 6 ? point : 0;
            // For i = 2, letter G gives rule 6: point 10 * 3 = 30, point number 0, target 3 * 30 =
            // 90, so the text reads "Score 90 points in total".
            m.missionTargetNumbers[i] = rule < 2 ? point : rule < 6 ? 3 : 3 * point;
            m.missionStrings[i] = string.Format(RuleTexts[rule], m.missionPointNumbers[i], m.missionTargetNumbers[i]);
            // Rewards grow by 5 per mission: 10 gems for the first, 15 for the second, 445 for the
            // last of 88.
            m.missionRewardGems[i] = 5 * (i + 2);
        }

        m.visibleMissionCount = 6;
        // Bars are spaced by this gap; the tests expect the second bar at y -198.
        m.missionBarGap = 198;
        m.startSkipCost = 20;
        m.skipCostIncrement = 10;
        m.gemAddAnim = Make<Animator>("GemAdd");
        m.gemAddText = Make<Text>("GemAddText");
        m.gemCostAnim = Make<Animator>("GemCost");
        m.gemCostText = Make<Text>("GemCostText");
        m.gemText = Make<Text>("GemText");
        m.coinTextBlinkAnim = Make<Animator>("GemTextBlink");
        m.missionStatusText = Make<Text>("MissionStatus");
        m.contentRectTransform = new GameObject("MissionContent").transform;
        m.missionContentTransform = m.contentRectTransform;
        m.skipBtnRectTransform = new GameObject("SkipButton").transform;
        m.skipBtnHolderRectTransform = new GameObject("SkipButtonHolder").transform;
        m.btnSkipTextRectTransform = new GameObject("SkipButtonText").transform;
        m.skipBtnText = Make<Text>("SkipCostText");
        m.skipBtnTitleText = Make<Text>("SkipTitleText");
        m.skipBtnTitleText.fontSize = 64;

        // This is the bar template. Its parts sit on separate objects, and Object.Instantiate
        // copies every object a public field points to, so each bar copied from it gets parts of
        // its own.
        MissionBarGUI bar = Make<MissionBarGUI>("MissionBar");
        m.missionBarGUIPrefab = bar;
        // These fields point at components of the bar's own object, and a copy's fields are
        // remapped to the copy's components.
        bar.missionBarRectTransform = bar.transform;
        bar.barImg = bar.gameObject.AddComponent<Image>();
        bar.numberBGCircle = Make<Image>("NumberCircle");
        bar.numberText = Make<Text>("Number");
        bar.numberText.text = "01";
        bar.missionText = Make<Text>("MissionText");
        bar.missionTextRectTransform = bar.missionText.transform;
        bar.progressText = Make<Text>("ProgressText");
        bar.progressTextRectTransform = bar.progressText.transform;
        bar.gemIconText = Make<Text>("GemIcon");
        bar.gemIconText.text = "+" + m.missionRewardGems[0];
        bar.gemIconRectTransform = bar.gemIconText.transform;
        bar.btnClaim = new GameObject("0");
        bar.claimBtnRectTransform = bar.btnClaim.transform;
        bar.claimBtnText = Make<Text>("ClaimText");
        bar.claimBtnText.fontSize = 48;
        bar.claimBtnTextRectTransform = bar.claimBtnText.transform;
        bar.checkedIconRectTransform = Make<Image>("CheckedIcon").transform;
        bar.skippedTextRectTransform = Hidden("SkippedText").transform;

        // By the time the missions object gets Awake, Managers' fields point at this scene's
        // managers, CharacterManager.gem holds the saved count and the localization table is
        // loaded.
        managers.SendMessage("Awake");
        missionManager.gameObject.SendMessage("Awake");
    }

    // Loads the scene anew for a run that ends in the no-regret zone with this score and these gems.
    public static GameScene Run(int score, int gems, bool adReady)
    {
        // The new scene's Awake calls zero the score and the last gems, so the run's values can
        // only be set after it is built.
        GameScene scene = new GameScene();
        SceneManager.score = score;
        CharacterManager.lastGemCollected = gems;
        scene.adsManager.rewardedAdReady = adReady;
        // Fired last, so the zone sees this run's score, gems and ad state.
        scene.noRegretCollider.gameObject.SendMessage("OnTriggerEnter2D", scene.character);
        return scene;
    }

    // Presses the claim button of the bar numbered number, when it is shown.
    public bool PressClaim(int number)
    {
        // Bar numbers count from 1; a number outside 1 to the bar count throws.
        GameObject button = MissionManager.misisonBarGUIs[number - 1].btnClaim;
        if (!button.activeSelf)
        {
            return false;
        }

        // The button is selected before Claim runs, as a real press would select it first.
        EventSystem.current.currentSelectedGameObject = button;
        missionManager.Claim();
        return true;
    }

    private static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    private static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }
}
