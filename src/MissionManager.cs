/*
 * Runs a linear chain of missions whose texts, goals, per-run thresholds and gem rewards come from
 * parallel arrays indexed by mission number. Awake sizes the state arrays and calls
 * PrepareMissionSystem. That method restores the current mission, its progress and the skip price
 * from PlayerPrefs, builds and places one bar per mission for the screen's aspect ratio, and
 * styles each bar as done, skipped, current or upcoming. The four Check methods pick a rule from
 * the current mission's index and add to progress. FinishMission, SkipMission and Claim then
 * advance the chain or pay out gems, writing each change back to PlayerPrefs. The chain's state
 * lives in static fields, so every instance shares one chain.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Index of the mission in progress, saved under CurrentMission; it reaches
    /// missionStrings.Length once the last mission is finished or skipped, which is why each
    /// advance checks it against that length.
    /// </summary>
    public static int currentMission;

    /// <summary>
    /// Progress toward the current mission's target: a count of qualifying values for repeat rules
    /// or a running sum for total rules; reset to 0 whenever the chain advances and saved under
    /// Progress.
    /// </summary>
    public static int progress;

    /// <summary>
    /// Per-mission flag: 1 once the reward is claimed or the mission skipped, 0 while a finished
    /// mission's reward is still pending.
    /// </summary>
    public static int[] missionClaimed;

    /// <summary>
    /// Per-mission 1 when the mission was bought past with gems; loaded from MissionSkipped keys
    /// only for missions before currentMission.
    /// </summary>
    public static int[] missionSkipped;

    /// <summary>
    /// One bar per mission in mission order; element 0 is the prefab object itself and the rest are
    /// its clones.
    /// </summary>
    public static MissionBarGUI[] misisonBarGUIs;

    /// <summary>
    /// Gem price of the next skip; grows by skipCostIncrement after each skip and persists under
    /// SkipCost.
    /// </summary>
    public static int skipCost;

    public ScrollRect missionScrollRect;

    /// <summary>
    /// Bar colors by state: finished, current, upcoming and skipped; darkColor fills the number
    /// circle of every bar that is not current.
    /// </summary>
    public Color finishedMissionBarColor;

    public Color currentMissionBarColor;

    public Color nextMissionBarColor;

    public Color skipColor;

    public Color darkColor;

    /// <summary>
    /// Gems paid by Claim per mission; bars read it by index, so it needs at least
    /// missionStrings.Length entries.
    /// </summary>
    public int[] missionRewardGems;

    /// <summary>
    /// Localization keys of the mission texts; their count sets the number of missions and bars.
    /// </summary>
    public string[] missionStrings;

    /// <summary>
    /// Per-mission goal that progress must reach before FinishMission is called.
    /// </summary>
    public int[] missionTargetNumbers;

    /// <summary>
    /// Per-mission threshold that one score or gem value must reach under the one-shot, repeat and
    /// consecutive rules; the total rule does not read it.
    /// </summary>
    public int[] missionPointNumbers;

    /// <summary>
    /// Number of bars the scroll view shows at once, used to center the current bar when scrolling.
    /// </summary>
    public int visibleMissionCount;

    public Animator gemAddAnim;

    public Text gemAddText;

    public Animator gemCostAnim;

    public Text gemCostText;

    public Text gemText;

    public Animator coinTextBlinkAnim;

    public Text missionStatusText;

    /// <summary>
    /// Template bar that also serves as bar 0; its layout is edited in PrepareMissionSystem before
    /// any clone is made.
    /// </summary>
    public MissionBarGUI missionBarGUIPrefab;

    /// <summary>
    /// Vertical distance in anchored units between neighbouring bars.
    /// </summary>
    public int missionBarGap;

    public Transform missionContentTransform;

    public RectTransform skipBtnRectTransform;

    /// <summary>
    /// Holder of the skip button; it is moved into the scrolled content and placed on the current
    /// bar.
    /// </summary>
    public RectTransform skipBtnHolderRectTransform;

    public RectTransform contentRectTransform;

    public RectTransform btnSkipTextRectTransform;

    public Text skipBtnText;

    public Text skipBtnTitleText;

    /// <summary>
    /// Skip price used when no SkipCost is saved; e.g. a start of 10 and an increment of 5 give
    /// prices 10, 15 and 20 for the first three skips.
    /// </summary>
    public int startSkipCost;

    public int skipCostIncrement;

    /// <summary>
    /// The arrays must exist before PrepareMissionSystem, which writes into them by index.
    /// </summary>
    private void Awake()
    {
        missionClaimed = new int[missionStrings.Length];
        missionSkipped = new int[missionStrings.Length];
        gemText.text = PlayerPrefs.GetInt("Gem").ToString();
        PrepareMissionSystem();
    }

    /// <summary>
    /// Scans the saved flags of each mission before the current one; a finished mission waiting for
    /// its reward holds 0, while claimed and skipped ones hold 1. Missions not yet reached are not
    /// scanned, so their absent keys, which read as 0, raise no notification.
    /// </summary>
    public bool HasMissionNotification()
    {
        for (int i = 0; i < currentMission; i++)
        {
            if (PlayerPrefs.GetInt("MissionClaimed" + i) == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Buys past the current mission when CharacterManager.gem covers skipCost; otherwise it only
    /// blinks the coin text and plays the wrong-click sound. It indexes the bar at currentMission,
    /// so it needs currentMission below missionStrings.Length; the skip button holder is hidden
    /// once that no longer holds.
    /// </summary>
    public void SkipMission()
    {
        if (CharacterManager.gem >= skipCost)
        {
            Managers.soundManager.PlayClickSound();
            CharacterManager.gem -= skipCost;
            // The new balance is saved at once and copied to the scene and character managers' gem
            // texts so all counters agree.
            PlayerPrefs.SetInt("Gem", CharacterManager.gem);
            gemText.text = CharacterManager.gem.ToString();
            Managers.sceneManager.gemText.text = gemText.text;
            Managers.characterManager.gemText.text = gemText.text;
            // Shows the price paid, e.g. -15, through the gem-cost animation.
            gemCostText.text = "-" + skipCost;
            gemCostAnim.SetTrigger("Appear");
            // Restyles the skipped bar: dark number circle, skip color, Skipped label shown,
            // reward icon and progress text hidden.
            misisonBarGUIs[currentMission].numberBGCircle.color = darkColor;
            misisonBarGUIs[currentMission].numberText.color = skipColor;
            misisonBarGUIs[currentMission].barImg.color = skipColor;
            misisonBarGUIs[currentMission].skippedTextRectTransform.gameObject.SetActive(true);
            misisonBarGUIs[currentMission].gemIconRectTransform.gameObject.SetActive(false);
            misisonBarGUIs[currentMission].progressText.text = string.Empty;
            PlayerPrefs.SetInt("MissionSkipped" + currentMission, 1);
            missionSkipped[currentMission] = 1;
            // Storing MissionClaimed 1 means a skipped mission never offers a reward or raises a
            // notification.
            PlayerPrefs.SetInt("MissionClaimed" + currentMission, 1);
            // Advances and raises the price; e.g. skipCost 10 with increment 5 makes the next skip
            // cost 15.
            currentMission++;
            skipCost += skipCostIncrement;
            PlayerPrefs.SetInt("SkipCost", skipCost);
            PlayerPrefs.SetInt("CurrentMission", currentMission);
            // If the skipped mission was the last one, there is no next bar, so the skip button is
            // hidden and the status line cleared.
            if (currentMission < missionStrings.Length)
            {
                misisonBarGUIs[currentMission].numberBGCircle.color = Color.white;
                misisonBarGUIs[currentMission].numberText.color = currentMissionBarColor;
                misisonBarGUIs[currentMission].barImg.color = currentMissionBarColor;
                misisonBarGUIs[currentMission].missionText.text = Managers.localizationManager.GetLocalizedString(missionStrings[currentMission]);
                misisonBarGUIs[currentMission].gemIconRectTransform.gameObject.SetActive(true);
                // The new mission starts from zero progress, in memory and in the save.
                progress = 0;
                PlayerPrefs.SetInt("Progress", progress);
                misisonBarGUIs[currentMission].progressText.text = "0/" + missionTargetNumbers[currentMission];
                skipBtnHolderRectTransform.anchoredPosition = misisonBarGUIs[currentMission].missionBarRectTransform.anchoredPosition;
                skipBtnText.text = "-" + skipCost;
                missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
            }
            else
            {
                skipBtnHolderRectTransform.gameObject.SetActive(false);
                missionStatusText.text = string.Empty;
            }
        }
        else
        {
            coinTextBlinkAnim.SetTrigger("Blink");
            Managers.soundManager.PlayWrongClickSound();
        }
    }

    /// <summary>
    /// Restores saved state, adjusts the bar prefab for language and aspect ratio, clones it once
    /// for each further mission, then styles each bar by where it stands relative to
    /// currentMission. Layout edits go to the prefab before cloning, so every clone inherits them.
    /// </summary>
    private void PrepareMissionSystem()
    {
        gemText.text = PlayerPrefs.GetInt("Gem").ToString();
        currentMission = PlayerPrefs.GetInt("CurrentMission");
        progress = PlayerPrefs.GetInt("Progress");
        // GetInt returns 0 for a missing key, so a stored 0 is read as no skip ever bought and the
        // starting price is used.
        skipCost = PlayerPrefs.GetInt("SkipCost");
        if (skipCost == 0)
        {
            skipCost = startSkipCost;
        }

        skipBtnText.text = "-" + skipCost;
        // This status uses the raw key; when currentMission is in range, the styling loop below
        // replaces it with the localized text.
        if (currentMission < missionStrings.Length)
        {
            missionStatusText.text = missionStrings[currentMission] + "\n" + progress + "/" + missionTargetNumbers[currentMission];
        }
        else
        {
            missionStatusText.text = string.Empty;
        }

        // Content height grows by 198 units per mission plus 38.6; e.g. 50 missions give 38.6 +
        // 9900 = 9938.6.
        contentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 38.6f + 198f * missionStrings.Length);
        // French and Vietnamese get smaller skip-title and claim-button fonts and shifted label x
        // offsets, with separate offsets for screens taller than 1.98:1; only x changes, and y
        // keeps its current value.
        if (Application.systemLanguage == SystemLanguage.French || Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            skipBtnTitleText.fontSize = 58;
            missionBarGUIPrefab.claimBtnText.fontSize = 40;
            if ((float)Screen.height / Screen.width > 1.98f)
            {
                missionBarGUIPrefab.claimBtnTextRectTransform.anchoredPosition = 68f * Vector2.right + missionBarGUIPrefab.claimBtnTextRectTransform.anchoredPosition.y * Vector2.up;
                btnSkipTextRectTransform.anchoredPosition = 46f * Vector2.right + btnSkipTextRectTransform.anchoredPosition.y * Vector2.up;
            }
            else
            {
                missionBarGUIPrefab.claimBtnTextRectTransform.anchoredPosition = 80f * Vector2.right + missionBarGUIPrefab.claimBtnTextRectTransform.anchoredPosition.y * Vector2.up;
                btnSkipTextRectTransform.anchoredPosition = 68f * Vector2.right + btnSkipTextRectTransform.anchoredPosition.y * Vector2.up;
            }
        }

        // The height-to-width ratio picks the skip button's x: above 1.98 gives 616, strictly
        // between 1.48 and 1.68 gives 944, and 1.48 or below gives 1030. Ratios from 1.68 to 1.98
        // keep the existing position; e.g. 1080x2340 (2.17) gets 616, while 1080x1920 (1.78) is
        // left alone.
        if ((float)Screen.height / Screen.width > 1.98f)
        {
            skipBtnRectTransform.anchoredPosition = Vector2.right * 616f + Vector2.up * skipBtnRectTransform.anchoredPosition.y;
        }
        else if ((float)Screen.height / Screen.width > 1.48f)
        {
            if ((float)Screen.height / Screen.width < 1.68f)
            {
                skipBtnRectTransform.anchoredPosition = Vector2.right * 944f + Vector2.up * skipBtnRectTransform.anchoredPosition.y;
            }
        }
        else
        {
            skipBtnRectTransform.anchoredPosition = Vector2.right * 1030f + Vector2.up * skipBtnRectTransform.anchoredPosition.y;
        }

        // The same three ratio bands set the bar's inner x offsets and the mission-text width
        // (360, 548 or 612), again leaving the 1.68 to 1.98 band at the prefab's own values.
        if ((float)Screen.height / Screen.width > 1.98f)
        {
            missionBarGUIPrefab.missionBarRectTransform.anchoredPosition = Vector2.right * 220f + Vector2.up * missionBarGUIPrefab.missionBarRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.claimBtnRectTransform.anchoredPosition = Vector2.right * 476f + Vector2.up * missionBarGUIPrefab.claimBtnRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.missionTextRectTransform.anchoredPosition = Vector2.right * 156f + Vector2.up * missionBarGUIPrefab.missionTextRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.progressTextRectTransform.anchoredPosition = Vector2.right * 156f + Vector2.up * missionBarGUIPrefab.progressTextRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.checkedIconRectTransform.anchoredPosition = Vector2.right * 612f + Vector2.up * missionBarGUIPrefab.checkedIconRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.skippedTextRectTransform.anchoredPosition = Vector2.right * 512f + Vector2.up * missionBarGUIPrefab.skippedTextRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.missionTextRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360f);
        }
        else if ((float)Screen.height / Screen.width > 1.48f)
        {
            if ((float)Screen.height / Screen.width < 1.68f)
            {
                missionBarGUIPrefab.missionBarRectTransform.anchoredPosition = Vector2.right * 38f + Vector2.up * missionBarGUIPrefab.missionBarRectTransform.anchoredPosition.y;
                missionBarGUIPrefab.claimBtnRectTransform.anchoredPosition = Vector2.right * 748f + Vector2.up * missionBarGUIPrefab.claimBtnRectTransform.anchoredPosition.y;
                missionBarGUIPrefab.missionTextRectTransform.anchoredPosition = Vector2.right * 210f + Vector2.up * missionBarGUIPrefab.missionTextRectTransform.anchoredPosition.y;
                missionBarGUIPrefab.progressTextRectTransform.anchoredPosition = Vector2.right * 210f + Vector2.up * missionBarGUIPrefab.progressTextRectTransform.anchoredPosition.y;
                missionBarGUIPrefab.checkedIconRectTransform.anchoredPosition = Vector2.right * 868f + Vector2.up * missionBarGUIPrefab.checkedIconRectTransform.anchoredPosition.y;
                missionBarGUIPrefab.skippedTextRectTransform.anchoredPosition = Vector2.right * 812f + Vector2.up * missionBarGUIPrefab.skippedTextRectTransform.anchoredPosition.y;
                missionBarGUIPrefab.missionTextRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 548f);
            }
        }
        else
        {
            missionBarGUIPrefab.missionBarRectTransform.anchoredPosition = Vector2.right * -16f + Vector2.up * missionBarGUIPrefab.missionBarRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.claimBtnRectTransform.anchoredPosition = Vector2.right * 820f + Vector2.up * missionBarGUIPrefab.claimBtnRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.missionTextRectTransform.anchoredPosition = Vector2.right * 208f + Vector2.up * missionBarGUIPrefab.missionTextRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.progressTextRectTransform.anchoredPosition = Vector2.right * 208f + Vector2.up * missionBarGUIPrefab.progressTextRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.checkedIconRectTransform.anchoredPosition = Vector2.right * 948f + Vector2.up * missionBarGUIPrefab.checkedIconRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.skippedTextRectTransform.anchoredPosition = Vector2.right * 886f + Vector2.up * missionBarGUIPrefab.skippedTextRectTransform.anchoredPosition.y;
            missionBarGUIPrefab.missionTextRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 612f);
        }

        // Bar 0 keeps whatever number text, reward text and claim-button name the prefab already
        // holds; only clones get those set in the loop.
        misisonBarGUIs = new MissionBarGUI[missionStrings.Length];
        misisonBarGUIs[0] = missionBarGUIPrefab;
        for (int i = 1; i < misisonBarGUIs.Length; i++)
        {
            misisonBarGUIs[i] = Instantiate(missionBarGUIPrefab, Vector3.zero, Quaternion.identity);
            // Each clone's claim button is named after its mission index, and Claim parses that
            // name to know which reward to pay.
            misisonBarGUIs[i].btnClaim.name = i.ToString();
            // Two-digit numbering: index 3 shows 04, and index 9 shows 10.
            if (i >= 9)
            {
                misisonBarGUIs[i].numberText.text = (i + 1).ToString();
            }
            else
            {
                misisonBarGUIs[i].numberText.text = "0" + (i + 1);
            }

            misisonBarGUIs[i].gemIconText.text = "+" + missionRewardGems[i];
            // Passing false keeps the clone's local layout values; each clone is placed
            // missionBarGap below the bar before it, so bar i sits i gaps below bar 0.
            misisonBarGUIs[i].transform.SetParent(missionContentTransform, false);
            misisonBarGUIs[i].GetComponent<RectTransform>().anchoredPosition = misisonBarGUIs[i - 1].GetComponent<RectTransform>().anchoredPosition + Vector2.down * missionBarGap;
        }

        // Reparenting into the content makes the skip button scroll with the bars; it is parked on
        // the current bar, or hidden when no mission remains.
        skipBtnHolderRectTransform.transform.SetParent(missionContentTransform);
        if (currentMission < missionStrings.Length)
        {
            skipBtnHolderRectTransform.anchoredPosition = misisonBarGUIs[currentMission].missionBarRectTransform.anchoredPosition;
        }
        else
        {
            skipBtnHolderRectTransform.gameObject.SetActive(false);
        }

        // The current bar is highlighted with its progress, earlier bars show skipped, claimed or
        // waiting-to-claim from their saved flags, and later bars show N/A.
        for (int i = 0; i < missionStrings.Length; i++)
        {
            if (i == currentMission)
            {
                misisonBarGUIs[i].barImg.color = currentMissionBarColor;
                misisonBarGUIs[i].progressText.text = progress + "/" + missionTargetNumbers[i];
                misisonBarGUIs[i].checkedIconRectTransform.gameObject.SetActive(false);
                misisonBarGUIs[i].claimBtnRectTransform.gameObject.SetActive(false);
                misisonBarGUIs[i].missionText.text = Managers.localizationManager.GetLocalizedString(missionStrings[i]);
                misisonBarGUIs[i].numberBGCircle.color = Color.white;
                misisonBarGUIs[i].numberText.color = currentMissionBarColor;
                missionStatusText.text = misisonBarGUIs[i].missionText.text + "\n" + misisonBarGUIs[i].progressText.text;
            }
            else
            {
                misisonBarGUIs[i].numberBGCircle.color = darkColor;
                misisonBarGUIs[i].numberText.color = nextMissionBarColor;
                // Saved flags are read only for earlier missions; the entries of later ones keep
                // the 0 they got in Awake.
                if (i < currentMission)
                {
                    misisonBarGUIs[i].missionText.text = Managers.localizationManager.GetLocalizedString(missionStrings[i]);
                    missionSkipped[i] = PlayerPrefs.GetInt("MissionSkipped" + i);
                    if (missionSkipped[i] == 1)
                    {
                        misisonBarGUIs[i].barImg.color = skipColor;
                        misisonBarGUIs[i].progressText.text = string.Empty;
                        misisonBarGUIs[i].skippedTextRectTransform.gameObject.SetActive(true);
                        misisonBarGUIs[i].gemIconRectTransform.gameObject.SetActive(false);
                        misisonBarGUIs[i].checkedIconRectTransform.gameObject.SetActive(false);
                        misisonBarGUIs[i].claimBtnRectTransform.gameObject.SetActive(false);
                    }
                    else
                    {
                        misisonBarGUIs[i].barImg.color = finishedMissionBarColor;
                        misisonBarGUIs[i].progressText.text = string.Empty;
                        // A finished mission whose flag is still 0 shows its claim button, reward
                        // icon and DONE; a claimed one shows only the check mark.
                        missionClaimed[i] = PlayerPrefs.GetInt("MissionClaimed" + i);
                        if (missionClaimed[i] == 1)
                        {
                            misisonBarGUIs[i].gemIconRectTransform.gameObject.SetActive(false);
                            misisonBarGUIs[i].checkedIconRectTransform.gameObject.SetActive(true);
                            misisonBarGUIs[i].claimBtnRectTransform.gameObject.SetActive(false);
                            misisonBarGUIs[i].gemIconRectTransform.gameObject.SetActive(false);
                        }
                        else
                        {
                            misisonBarGUIs[i].gemIconRectTransform.gameObject.SetActive(true);
                            misisonBarGUIs[i].checkedIconRectTransform.gameObject.SetActive(false);
                            misisonBarGUIs[i].claimBtnRectTransform.gameObject.SetActive(true);
                            misisonBarGUIs[i].gemIconRectTransform.gameObject.SetActive(true);
                            misisonBarGUIs[i].progressText.text = Managers.localizationManager.GetLocalizedString("DONE");
                        }
                    }
                }
                else
                {
                    // Upcoming missions hide their text, icons and claim button until they become
                    // current.
                    misisonBarGUIs[i].barImg.color = nextMissionBarColor;
                    misisonBarGUIs[i].progressText.text = "N/A";
                    misisonBarGUIs[i].missionText.text = "N/A";
                    misisonBarGUIs[i].gemIconRectTransform.gameObject.SetActive(false);
                    misisonBarGUIs[i].checkedIconRectTransform.gameObject.SetActive(false);
                    misisonBarGUIs[i].claimBtnRectTransform.gameObject.SetActive(false);
                }
            }
        }

        // A mission whose stored progress already meets its target number is completed at load
        // time. FinishMission then moves currentMission forward, so this check runs only once per
        // start.
        if (currentMission < missionStrings.Length && progress >= missionTargetNumbers[currentMission])
        {
            FinishMission();
        }
    }

    /// <summary>
    /// One-shot rule: the mission finishes the first time SceneManager.score, or
    /// CharacterManager.lastGemCollected for the second group, reaches its point number; a lower
    /// value changes nothing. An index listed in none of the four Check methods gets no progress
    /// from them.
    /// </summary>
    public void CheckOneShotMissions()
    {
        switch (currentMission)
        {
            case 0:
            case 10:
            case 16:
            case 26:
            case 35:
            case 43:
            case 49:
            case 57:
            case 64:
            case 74:
            case 81:
                if (SceneManager.score >= missionPointNumbers[currentMission])
                {
                    FinishMission();
                }

                break;
            case 1:
            case 8:
            case 19:
            case 28:
            case 33:
            case 44:
            case 54:
            case 63:
            case 65:
            case 71:
            case 84:
                if (CharacterManager.lastGemCollected >= missionPointNumbers[currentMission])
                {
                    FinishMission();
                }

                break;
        }
    }

    /// <summary>
    /// Repeat rule: each call whose value meets the point number adds 1 to progress, and a miss
    /// leaves progress unchanged. E.g. point 500 and target 3 with scores 600, 400, 700 give
    /// progress 1, 1, 2.
    /// </summary>
    public void CheckRepeatMissions()
    {
        switch (currentMission)
        {
            case 5:
            case 13:
            case 20:
            case 29:
            case 39:
            case 45:
            case 53:
            case 58:
            case 69:
            case 75:
            case 85:
                if (SceneManager.score >= missionPointNumbers[currentMission])
                {
                    progress++;
                    PlayerPrefs.SetInt("Progress", progress);
                    misisonBarGUIs[currentMission].progressText.text = progress + "/" + missionTargetNumbers[currentMission];
                    missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                    if (progress >= missionTargetNumbers[currentMission])
                    {
                        FinishMission();
                    }
                }

                break;
            case 3:
            case 11:
            case 17:
            case 27:
            case 32:
            case 40:
            case 51:
            case 52:
            case 56:
            case 68:
            case 76:
            case 86:
                if (CharacterManager.lastGemCollected >= missionPointNumbers[currentMission])
                {
                    progress++;
                    PlayerPrefs.SetInt("Progress", progress);
                    misisonBarGUIs[currentMission].progressText.text = progress + "/" + missionTargetNumbers[currentMission];
                    missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                    if (progress >= missionTargetNumbers[currentMission])
                    {
                        FinishMission();
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Same as the repeat rule, except that a value below the point number resets progress to 0, so
    /// the target must be met in an unbroken streak; scores 600, 400, 700 against point 500 give 1,
    /// 0, 1.
    /// </summary>
    public void CheckRepeatConsecutivelyMissions()
    {
        switch (currentMission)
        {
            case 7:
            case 15:
            case 22:
            case 31:
            case 37:
            case 47:
            case 55:
            case 62:
            case 67:
            case 79:
            case 87:
                if (SceneManager.score >= missionPointNumbers[currentMission])
                {
                    progress++;
                    PlayerPrefs.SetInt("Progress", progress);
                    misisonBarGUIs[currentMission].progressText.text = progress + "/" + missionTargetNumbers[currentMission];
                    missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                    if (progress >= missionTargetNumbers[currentMission])
                    {
                        FinishMission();
                    }
                }
                else
                {
                    progress = 0;
                    PlayerPrefs.SetInt("Progress", progress);
                    misisonBarGUIs[currentMission].progressText.text = "0/" + missionTargetNumbers[currentMission];
                    missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                }

                break;
            case 6:
            case 14:
            case 23:
            case 30:
            case 38:
            case 46:
            case 60:
            case 66:
            case 73:
            case 82:
                if (CharacterManager.lastGemCollected >= missionPointNumbers[currentMission])
                {
                    progress++;
                    PlayerPrefs.SetInt("Progress", progress);
                    misisonBarGUIs[currentMission].progressText.text = progress + "/" + missionTargetNumbers[currentMission];
                    missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                    if (progress >= missionTargetNumbers[currentMission])
                    {
                        FinishMission();
                    }
                }
                else
                {
                    progress = 0;
                    PlayerPrefs.SetInt("Progress", progress);
                    misisonBarGUIs[currentMission].progressText.text = "0/" + missionTargetNumbers[currentMission];
                    missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                }

                break;
        }
    }

    /// <summary>
    /// Total rule: the whole value is added to progress with no threshold; e.g. target 1000 with
    /// scores 400 and then 700 gives 400, then 1100, which finishes the mission.
    /// </summary>
    public void CheckTotalMissions()
    {
        switch (currentMission)
        {
            case 2:
            case 12:
            case 18:
            case 24:
            case 34:
            case 42:
            case 50:
            case 61:
            case 70:
            case 77:
            case 83:
                progress += SceneManager.score;
                PlayerPrefs.SetInt("Progress", progress);
                misisonBarGUIs[currentMission].progressText.text = progress + "/" + missionTargetNumbers[currentMission];
                missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                if (progress >= missionTargetNumbers[currentMission])
                {
                    FinishMission();
                }

                break;
            case 4:
            case 9:
            case 21:
            case 25:
            case 36:
            case 41:
            case 48:
            case 59:
            case 72:
            case 78:
            case 80:
                progress += CharacterManager.lastGemCollected;
                PlayerPrefs.SetInt("Progress", progress);
                misisonBarGUIs[currentMission].progressText.text = progress + "/" + missionTargetNumbers[currentMission];
                missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
                if (progress >= missionTargetNumbers[currentMission])
                {
                    FinishMission();
                }

                break;
        }
    }

    /// <summary>
    /// The scroll is handed to a coroutine, so the view moves 0.128 seconds after the call rather
    /// than at once.
    /// </summary>
    public void GoToCurrentMissionPos()
    {
        StartCoroutine(GoToCurrentMissionDelay());
    }

    private IEnumerator GoToCurrentMissionDelay()
    {
        yield return new WaitForSeconds(0.128f);
        // A normalized position of 1 is the top of the list, and subtracting half a view centers
        // the current bar; e.g. 50 missions, 6 visible and current 10 give 1 - (10 - 3) / 44 ≈
        // 0.84.
        missionScrollRect.verticalNormalizedPosition = 1f - (currentMission - visibleMissionCount * 0.5f) / (missionStrings.Length - visibleMissionCount);
    }

    /// <summary>
    /// Marks the current bar done with a claim button and makes the next mission current with
    /// progress reset. It indexes the bar array before advancing, so it needs currentMission below
    /// missionStrings.Length.
    /// </summary>
    public void FinishMission()
    {
        misisonBarGUIs[currentMission].barImg.color = finishedMissionBarColor;
        misisonBarGUIs[currentMission].claimBtnRectTransform.gameObject.SetActive(true);
        misisonBarGUIs[currentMission].numberBGCircle.color = darkColor;
        misisonBarGUIs[currentMission].progressText.text = Managers.localizationManager.GetLocalizedString("DONE");
        misisonBarGUIs[currentMission].numberText.color = nextMissionBarColor;
        // Storing 0 rather than 1 keeps the reward pending for Claim and lets
        // HasMissionNotification report it.
        missionClaimed[currentMission] = 0;
        PlayerPrefs.SetInt("MissionClaimed" + currentMission, 0);
        currentMission++;
        PlayerPrefs.SetInt("CurrentMission", currentMission);
        // Past the last mission there is no bar to highlight, so the skip button is hidden and the
        // status line cleared.
        if (currentMission < missionStrings.Length)
        {
            misisonBarGUIs[currentMission].barImg.color = currentMissionBarColor;
            progress = 0;
            PlayerPrefs.SetInt("Progress", progress);
            misisonBarGUIs[currentMission].progressText.text = "0/" + missionTargetNumbers[currentMission];
            misisonBarGUIs[currentMission].missionText.text = Managers.localizationManager.GetLocalizedString(missionStrings[currentMission]);
            misisonBarGUIs[currentMission].numberBGCircle.color = Color.white;
            misisonBarGUIs[currentMission].numberText.color = currentMissionBarColor;
            misisonBarGUIs[currentMission].gemIconRectTransform.gameObject.SetActive(true);
            skipBtnHolderRectTransform.anchoredPosition = misisonBarGUIs[currentMission].missionBarRectTransform.anchoredPosition;
            missionStatusText.text = misisonBarGUIs[currentMission].missionText.text + "\n" + misisonBarGUIs[currentMission].progressText.text;
        }
        else
        {
            skipBtnHolderRectTransform.gameObject.SetActive(false);
            missionStatusText.text = string.Empty;
        }
    }

    /// <summary>
    /// Finds the mission to pay from the name of the selected UI object, which must be a claim
    /// button whose name parses as an int; the sound plays before that parse.
    /// </summary>
    public void Claim()
    {
        Managers.soundManager.PlayGemSound();
        int index = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        PlayerPrefs.SetInt("MissionClaimed" + index, 1);
        // The reward is added and the balance saved before any UI changes.
        CharacterManager.gem += missionRewardGems[index];
        PlayerPrefs.SetInt("Gem", CharacterManager.gem);
        // The chained assignment writes the same string to all three gem counters.
        Managers.sceneManager.gemText.text = Managers.characterManager.gemText.text = gemText.text = CharacterManager.gem.ToString();
        misisonBarGUIs[index].claimBtnRectTransform.gameObject.SetActive(false);
        misisonBarGUIs[index].checkedIconRectTransform.gameObject.SetActive(true);
        misisonBarGUIs[index].gemIconRectTransform.gameObject.SetActive(false);
        misisonBarGUIs[index].progressText.text = string.Empty;
        // Shows the gained amount, e.g. +25, through the gem-add animation.
        gemAddText.text = "+" + missionRewardGems[index];
        gemAddAnim.SetTrigger("Appear");
    }
}
