/*
 * Holds the references to one mission bar's image, texts, buttons and icons, with no behaviour of
 * its own. GameScene fills them on the template bar, and Object.Instantiate gives each copy its
 * own parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBarGUI : MonoBehaviour
{
    public RectTransform missionBarRectTransform;

    public Image barImg;

    public Image numberBGCircle;

    public Text numberText;

    public Text missionText;

    public RectTransform missionTextRectTransform;

    public Text progressText;

    public RectTransform progressTextRectTransform;

    public Text gemIconText;

    public RectTransform gemIconRectTransform;

    public GameObject btnClaim;

    public RectTransform claimBtnRectTransform;

    public Text claimBtnText;

    public RectTransform claimBtnTextRectTransform;

    public RectTransform checkedIconRectTransform;

    public RectTransform skippedTextRectTransform;
}
