/*
 * Fills the end-of-round panel from results passed in by the caller. The title, title image and
 * replay icon are chosen by whether the OrderManager is in free mode, and the stars by starsCount.
 */
using UnityEngine;
using UnityEngine.UI;


public class WinLosePanel : MonoBehaviour {
  [SerializeField] private Sprite winSprite;
  [SerializeField] private Sprite loseSprite;
  [SerializeField] private Image titleImage;

  [SerializeField] private Sprite starOn;
  [SerializeField] private Sprite starOff;
  [SerializeField] private Image[] stars;

  [SerializeField] private Sprite resumeIcon;
  [SerializeField] private Sprite replayIcon;
  [SerializeField] private Image replayButtonImage;


  [SerializeField] private Text titleText;
  [SerializeField] private Text rewardText;
  [SerializeField] private Text tipsText;
  [SerializeField] private Text penaltyText;
  [SerializeField] private Text totalRewardText;

  [SerializeField] private Text rewardValue;
  [SerializeField] private Text tipsValue;
  [SerializeField] private Text penaltyValue;
  [SerializeField] private Text totalRewardValue;


  public void Initialize(OrderManager om, int starsCount, int completedReceipts, int failedReceipts, int reward,
    int tips,
    int penalty, int totalReward) {
    // Free mode praises two or more stars and otherwise suggests doing better; other modes show
    // Lose for zero or fewer stars and Win otherwise.
    titleText.text = om.isFreeMode()
      ? starsCount >= 2 ? "\tWell done!" : "You could did it better"
      : starsCount <= 0
        ? "Lose"
        : "Win";

    // In free mode the title image keeps whatever sprite it already had.
    if (!om.isFreeMode())
      titleImage.sprite = starsCount <= 0 ? loseSprite : winSprite;

    // The first starsCount stars are lit, so 2 stars on a three-star panel lights indices 0 and 1.
    for (int i = 0; i < stars.Length; i++) {
      stars[i].sprite = i < starsCount ? starOn : starOff;
    }

    // Free mode shows the resume icon; other modes show the replay icon.
    replayButtonImage.sprite = om.isFreeMode() ? resumeIcon : replayIcon;

    // The counts appear only inside the labels; the coin totals are shown as given, not computed
    // here.
    rewardText.text = $"Your total income for {completedReceipts} schemes:";
    rewardValue.text = $"{reward} coins";

    tipsText.text = $"Your bonus for bonus";
    tipsValue.text = $"{tips} coins";

    penaltyText.text = $"Your penalty for {failedReceipts} overdue schemes:";
    penaltyValue.text = $"{penalty} coins";

    totalRewardText.text = $"Your real income:";
    totalRewardValue.text = $"{totalReward} coins";
  }
}
