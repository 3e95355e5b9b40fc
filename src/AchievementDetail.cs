/*
 * Fills one achievement row. SetSingleContent stores the id and sets the title, description and
 * icon from AchievementManager, and the icon sprite is fetched by name from the achievement atlas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AchievementDetail : MonoBehaviour {

    #region Inspector
    [SerializeField]
    Text title;
    [SerializeField]
    Text description;
    [SerializeField]
    Image iconImage;
    [SerializeField]
    Image lockImage;
    #endregion
    #region Members
    private int achievementId;
    #endregion
    #region Implements

    public void SetSingleContent(int achievementId)
    {
        this.achievementId = achievementId;
        SetAchievementTitle(AchievementManager.GetTitle(this.achievementId));
        SetAchievementDescription(AchievementManager.GetDescription(this.achievementId));
        SetAchievementImage(this.achievementId);
    }

    private void SetAchievementTitle(string title)
    {
        this.title.text = title;
    }

    private void SetAchievementDescription(string description)
    {
        this.description.text = description;
    }

    private void SetAchievementImage(int achievementId)
    {
        string iconName = AchievementManager.GetIconName(achievementId);
        Sprite sprite = AtlasCache.GetAtlasSprite(Global.achievementIconAtlasImage, iconName, AtlasCache.eType.Achievement);
        // Without a sprite the method returns early, so the lock image stays in place even for an
        // achieved entry.
        if (sprite == null)
            return;
        iconImage.sprite = sprite;
        if (AchievementManager.IsAchieved(achievementId))
        {
            // Destroying the Image component removes only the lock overlay, not its GameObject;
            // the field is cleared afterwards.
            Destroy(lockImage);
            lockImage = null;
        }
    }

    #endregion
}
