/*
 * Fills one row of the achievement list: name, description, three stars, button sprite, progress
 * and reward. Clicking the row passes it to uiAchievement.Achieve through the UIEventListener
 * wired in Start, which requires that component on the same object.
 */
using UnityEngine;

public class UIAchievementEntry : MonoBehaviour
{
    public S_MenuAccomplish uiAchievement;

    public string grayStarSpriteName;
    public string normalStarSpriteName;
    public string coinSpriteName;
    public string gemSpriteName;
    public string completedBtSpriteName;
    public string normalBtSpriteName;

    public UISprite imgBt;
    public UISprite[] imgStarArray;
    public UILabel txtName;
    public UILabel description;

    public UISlider progressSlider;
    public UILabel txtProgress;
    public UISprite imgMoneyType;
    public UILabel moneyAmount;
    public UISprite imgFinished;

    private void ButtonClick(GameObject go)
    {
        // we can complete it when player complete an achievement
        uiAchievement.Achieve(this);
    }

    public void SetAchievement(Achievement achievement)
    {
        txtName.text = achievement.name;
        description.text = achievement.GetDescription();
        // set start
        for (int i = 0; i < 3; i++)
        {
            // A star is lit below the current level, and also at that level when its goal is met.
            // For example, level 1 and complete lights stars 0 and 1, and leaves star 2 gray.
            if (i < achievement.Level || (i == achievement.Level && achievement.CheckComplete())) // lighted star
                imgStarArray[i].spriteName = normalStarSpriteName;
            else
                imgStarArray[i].spriteName = grayStarSpriteName;
        }
        //set button 
        imgBt.spriteName = achievement.CheckComplete() ? completedBtSpriteName : normalBtSpriteName;
        // set progress
        if (achievement.Level < 3)
        {
            progressSlider.value = achievement.GetProgress();
            txtProgress.text = achievement.GetProgressStr();
            imgMoneyType.spriteName = achievement.GetBonusType() == AchievementBonusType.Coin ? coinSpriteName : gemSpriteName;
            moneyAmount.text = (achievement.GetBonusAmount()).ToString();
            imgFinished.enabled = false;
        }
        else
        {
            // At level 3 or above, every star is already lit because i stays below the level. Here
            // the progress and reward are hidden and the finished mark is shown.
            NGUITools.SetActive(progressSlider.gameObject, false);
            imgMoneyType.enabled = false;
            moneyAmount.enabled = false;
            imgFinished.enabled = true;
        }
    }

    void Start()
    {
        GetComponent<UIEventListener>().onClick = this.ButtonClick;
    }
}
