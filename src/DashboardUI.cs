/*
 * Fills a level dashboard from the current level's saved scores. Init runs ShowAchievementIcons, which
 * looks up this level's score IDs, has SetIcon show each icon only for a score of 100, then writes
 * the coin counts and any stored bonus total into the labels.
 */
using UnityEngine;

public class DashboardUI : MonoBehaviour {
    public GameObject coins;
    public GameObject rare;
    public GameObject powerup;
    public GameObject revive;
    public GameObject bonusGroup;

    public UILabel coinsCollected;
    public UILabel coinsLimit;
    public UILabel bonusCounter;

    // Use this for initialization
    void Start(){}

    // Update is called once per frame
    void Update() {}


    public void Init() {
        ShowAchievementIcons();
    }

    /// <summary>
    /// Show coin, rare item, powerup and revive icons when they are achieved
    /// </summary>
    public void ShowAchievementIcons() {
        var level = GameRoot.Level.GetCurrentLevel();
        var world = GameRoot.Level.GetCurrentWorldInfo();
        // The world's level info maps this level to the score IDs that each icon checks.
        var levelInfo = world.GetLevelInfoById(level.ID);

        SetIcon(level, levelInfo.GetCoinsScoreId(), coins);
        SetIcon(level, levelInfo.GetRareItemScoreId(), rare);
        SetIcon(level, levelInfo.GetPowerupScoreId(), powerup);
        SetIcon(level, levelInfo.GetReviveScoreId(), revive);

        if(coinsCollected) coinsCollected.text = ScoreManager.GetStoredScoreByType(ScoreType.CommonCollectable).ToString();
        if(coinsLimit) coinsLimit.text = ScoreManager.GetScoreLimit(ScoreType.CommonCollectable).ToString();

        // The bonus group is only ever switched on here, so with a zero total it keeps whatever
        // state it already had.
        if (ScoreManager.StoredBonusesTotal > 0) {
            bonusGroup.SetActive(true);
            if(bonusCounter) bonusCounter.text = "+ " + ScoreManager.StoredBonusesTotal.ToString();
        }
    }


    private void SetIcon(Soomla.Levelup.Level level, string scoreId, GameObject icon) {
        Soomla.Levelup.Score score;
        if (level.Scores.TryGetValue(scoreId, out score)) {

            // Either the current temp score or the saved record being exactly 100 lights the icon;
            // 99 in both hides it, as does a score ID the level lacks.
            if (score.GetTempScore() == 100 || score.Record == 100) {
                icon.SetActive(true);
            } else {
                icon.SetActive(false);
            }
        }
        else {
            icon.SetActive(false);
        }
    }
}
