/*
 * Builds a collapsible list of achievement rows, each an instance of the content prefab filled in
 * by AchievementDetail. SetMultiAchievement starts collapsed, with one row for the current goal
 * and the opener shown. OnOpener and OnCloser destroy the rows and set a flag that Update uses to
 * animate the layout height frame by frame. At the target height Update clears the flag and builds
 * every row when opening, or one when closing. Each handler returns early while the opposite
 * animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

public class AchievementContent : MonoBehaviour {

    #region Inspector
    [SerializeField]
    GameObject content;
    [SerializeField]
    GameObject opener;
    [SerializeField]
    GameObject closer;
    [SerializeField]
    LayoutElement layout;
    [SerializeField]
    Transform list;
    [SerializeField]
    RectTransform listRect;
    #endregion

    #region Members
    private float speed = 1.1f;
    /// <summary>
    /// Height of one row; list heights are this value times the row count.
    /// </summary>
    private float minHeight = 150.0f;
    private List<GameObject> contentList;
    private List<AchievementMaster.AchievementConditionTable> achievementList;
    private int achievementId;
    private int packageId;
    private PlayerData.eGameLevel level;
    private int skinId;
    bool startOpen;
    bool startClose;
    #endregion

    #region Implements

    public void SetSingleAchievement(int achievementId)
    {
      SetActiveOpener(false, false);
      GameObject c = GameObject.Instantiate(content);
      c.transform.SetParent(list);
      c.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      AchievementDetail detail = c.GetComponent<AchievementDetail>();
      detail.SetSingleContent(achievementId);
    }

    public void SetMultiAchievement(int id, AchievementMaster.eGroup group, PlayerData.eGameLevel level = PlayerData.eGameLevel.ENDLESS)
    {
      SetActiveOpener(true, false);
      contentList = new List<GameObject>();

      achievementList = new List<AchievementMaster.AchievementConditionTable>();
      if(group == AchievementMaster.eGroup.Album)
      {
	achievementList = AchievementManager.GetAlbumAchievementList(id, level, group);
	packageId = id;
	this.level = level;
      }
      else
      {
	achievementList = AchievementManager.GetSingleAchievementList(id, group);
	skinId = id;
      }

      // FirstOrDefault yields 0 when every entry is achieved, and the fallback then shows the last
      // one. For ids 5, 6, 7 with only 5 achieved this picks 6; with all achieved it picks 7. An
      // empty list makes the index -1 and throws.
      achievementId = achievementList.Where(a => !AchievementManager.IsAchieved(a.AchievementId)).Select(a => a.AchievementId).FirstOrDefault();
      if(achievementId == 0)
	achievementId = achievementList[achievementList.Count - 1].AchievementId;
	
      GameObject c = GameObject.Instantiate(content);
      c.transform.SetParent(list);
      c.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      AchievementDetail detail = c.GetComponent<AchievementDetail>();
      detail.SetSingleContent(achievementId);

     // Tracked so that OnOpener can destroy this collapsed row before the list expands.
     contentList.Add(c);
    }

    private void OpenMultiAchievement()
    {
      for (int i = 0; i < achievementList.Count; i++)
      {
	GameObject c = GameObject.Instantiate(content);
	c.transform.SetParent(list);
	c.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	AchievementDetail detail = c.GetComponent<AchievementDetail>();
	detail.SetSingleContent(achievementList[i].AchievementId);
	
	contentList.Add(c);
      }
    }

    private void CloseMultiAchievement()
    {
      GameObject c = GameObject.Instantiate(content);
      c.transform.SetParent(list);
      c.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      AchievementDetail detail = c.GetComponent<AchievementDetail>();
      detail.SetSingleContent(achievementId);
      RectTransform rect = c.GetComponent<RectTransform>();
      rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, 0);

      contentList.Add(c);
    }

    private void SetActiveOpener(bool opener, bool closer)
    {
      this.opener.SetActive(opener);
      this.closer.SetActive(closer);
    }

    public void OnOpener()
    {
      if (startClose)
      {
	return;
      }
      SetActiveOpener(false, true);
      startOpen = true;
      if (contentList.Count > 0)
      {
	for (int i = 0; i < contentList.Count; i++)
	{
	  Destroy(contentList[i]);
	  // Slots are set to null, not removed, so the list keeps growing across open and close
	  // cycles.
	  contentList[i] = null;
	}
      }
    }

    public void OnCloser()
    {
      if (startOpen)
      {
	return;
      }
      SetActiveOpener(true, false);
      startClose = true;
      if (contentList.Count > 0)
      {
	for (int i = 0; i < contentList.Count; i++)
	{
	  Destroy(contentList[i]);
	  contentList[i] = null;
	}
      }
    }

    void Update()
    {
      if (startOpen)
      {
	// The expansion runs in phases, and each check sees the value the previous branch just wrote,
	// so one frame can step through two phases. With 4 rows and a start of 150, the height goes
	// 190, 230, 270, then 310 and 341 in one frame. It then grows by 10% to 453.9, adds 30 up to
	// 603.9, and the next frame clamps it to 600.
	if (layout.minHeight < minHeight * 2)
	{
	  layout.minHeight += 40;
	}
	if (layout.minHeight >= minHeight * 2 && layout.minHeight < minHeight * (achievementList.Count - 1))
	{
	  layout.minHeight *= speed;
	}
	if (layout.minHeight >= minHeight * (achievementList.Count - 1) && layout.minHeight < minHeight * achievementList.Count)
	{
	  layout.minHeight += 30;
	}
	else if (layout.minHeight >= minHeight * achievementList.Count)
	{
	  // Clamps the overshoot to the exact total and sizes listRect to match before the rows are
	  // created.
	  layout.minHeight = minHeight * achievementList.Count;
	  listRect.sizeDelta = new Vector2(listRect.sizeDelta.x, minHeight * achievementList.Count);
	  startOpen = false;
	  OpenMultiAchievement();
	}
      }
      if (startClose)
      {
	// Shrinks by 80 per frame; the row built on completion replaces the rows destroyed by
	// OnCloser.
	layout.minHeight -= 80;
	if (layout.minHeight <= minHeight)
	{
	  layout.minHeight = minHeight;
	  listRect.sizeDelta = new Vector2(listRect.sizeDelta.x, minHeight);
	  startClose = false;
	  CloseMultiAchievement();
	}
      }
    }
    #endregion
}
