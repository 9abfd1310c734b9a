/*
 * A level-select screen showing one chapter at a time. A fixed set of ItemLevel buttons is
 * refilled for the current chapter, chapter marks show which chapter is active, and left and right
 * buttons change chapter. OnShow picks the pending level, clamped to the last level, and opens its
 * chapter. UpdateWndLevelByChapter refreshes labels, lock text, arrows, items and marks, and
 * reselects the chosen level when it lies in that chapter. Level clicks parse the item index from
 * the button name; SelectLevel highlights the item and stores the one-based level id in
 * Global.LevelID. The selection effect is created and moved by ItemLevel through SelectEffect.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Data;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 选关界面
    /// </summary>
    public class WndLevel : Window<WndLevel>
    {
        #region 成员变量或公共变量

        /// <summary>
        /// 层级显示
        /// </summary>
        private UILabel mLabelChapter;

        /// <summary>
        /// 是否解锁
        /// </summary>
        private UILabel mLabelLock;

        /// <summary>
        /// 锁的图标
        /// </summary>
        private UISprite mSpriteLock;

        /// <summary>
        /// 按钮向左
        /// </summary>
        private UIButton mButtonLeft;

        /// <summary>
        /// 按钮向右
        /// </summary>
        private UIButton mButtonRight;

        /// <summary>
        /// marks
        /// </summary>
        private UIGrid mGridChapterMarks;

        /// <summary>
        /// 章节ITEM集
        /// </summary>
        private List<ItemLevelChapterMark> mChapterMarks = new List<ItemLevelChapterMark>();

        /// <summary>
        /// 当前章节索引
        /// </summary>
        private int mCurChapterIndex;

        /// <summary>
        /// 关卡ITEM集
        /// </summary>
        private List<ItemLevel> mItemLevels;

        /// <summary>
        /// 当前选择的ITEM索引
        /// </summary>
        private int mCurSelectLevelItemIndex;

        /// <summary>
        /// 当前选择的关卡ID
        /// </summary>
        private int mCurSelectLevelIndex;

        /// <summary>
        /// 当前章节的MARK
        /// </summary>
        private ItemLevelChapterMark mCurChapterMark;

        /// <summary>
        /// Null until the first level is selected. ItemLevel.SelectLevelItem creates it through
        /// SelectEffect and reuses it afterwards.
        /// </summary>
        private UEffect mSelectEffect;

        #endregion

        #region 属性
        public override string PrefabName
        {
            get
            {
                return "WndLevel";
            }
        }

        public UEffect SelectEffect
        {
            get { return mSelectEffect; }
            set { mSelectEffect = value; }
        }

        #endregion

        #region 公共方法

        protected override bool OnOpen()
        {
            // 控件
            mLabelChapter = Label("Label_Chapter");
            mLabelLock = Label("Label_Lock");
            mSpriteLock = Sprite("Sprite_Lock");
            mButtonLeft = UButton("Button_LevelLeft");
            mButtonRight = UButton("Button_LevelRight");
            mGridChapterMarks = Grid("Grid_ChapterMarks");

            mItemLevels = new List<ItemLevel>();
            // Item i is bound to controls named with "#i". The click handler parses the same
            // suffix back into an item index.
            for (int i = 0; i < GameDataManager.ChapterIncludeLevelNum; i++)
            {
                ItemLevel itemLevel = new ItemLevel(UButton("Button_Level#" + i),
                                                    Label("Label_LevelNum#" + i),
                                                    Sprite("Sprite_LevelType#" + i));
                mItemLevels.Add(itemLevel);
            }

            // -1 marks no chapter, level or item chosen yet. SelectLevel checks the item index for
            // -1 before deselecting.
            mCurChapterIndex = -1;
            mCurSelectLevelIndex = -1;
            mCurSelectLevelItemIndex = -1;

            // 初始化章节按钮集
            for (int i = 0; i < Singleton<GameDataManager>.Instance.MaxChapterNum; ++i)
            {
                // One mark per chapter, indexed by chapter index in UpdateWndLevelByChapter.
                ItemLevelChapterMark chapterMark = new ItemLevelChapterMark(this, mGridChapterMarks.gameObject, null);
                mChapterMarks.Add(chapterMark);
            }
            return true;
        }

        protected override bool OnClose()
        {
            foreach (ItemLevelChapterMark chapterMark in mChapterMarks)
            {
                chapterMark.Destroy();
            }

            mChapterMarks.Clear();
            return true;
        }

        protected override bool OnShow()
        {
            // For example, with 30 levels a pending index of 30 is clamped to 29. The index is
            // zero-based across all chapters.
            mCurSelectLevelIndex = (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= Singleton<GameDataManager>.Instance.MaxLevelNum) ? (Singleton<GameDataManager>.Instance.MaxLevelNum - 1) : Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex;
            UpdateWndLevelByChapter(Singleton<GameDataManager>.Instance.WaitPassChapterIndex);
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_LevelReturn":
                    if (Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name))
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);

                        // 关闭当前界面
                        Window<WndMain>.Instance.CloseSecondLvWnd("WndLevel");
                    }
                    break;
                case "Button_LevelBegin":
                    if (Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name))
                    {
                        // 按钮的声音播放
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);

                        // 显示选关的准备界面
                        Window<WndLevelReady>.Instance.Open(true);

                        // 改变标题标签
                        Window<WndLevelReady>.Instance.SetChapterText(mLabelChapter.text);
                        Singleton<TeachManeger>.Instance.SendStepBeginMsg(2);
                    }
                    break;
                case "Button_LevelLeft":
                    // The left arrow is hidden on chapter 0 and, unlike the right arrow, is not
                    // gated by TeachManeger.
                    UpdateWndLevelByChapter(mCurChapterIndex - 1);
                    break;
                case "Button_LevelRight":
                    if (Singleton<TeachManeger>.Instance.ButtonIsEnabled(go.name))
                    {
                        UpdateWndLevelByChapter(mCurChapterIndex + 1);
                    }
                    break;
                default:
                    // Any other clicked name is treated as a level button, gated by the shared
                    // "Button_Level" key.
                    if (Singleton<TeachManeger>.Instance.ButtonIsEnabled("Button_Level"))
                    {
                        int index = go.name.IndexOf('#');
                        if (index == -1)
                        {
                            return;
                        }
                        int index2 = index + 1;
                        // For "Button_Level#3" the '#' is at index 12, so the substring "3" gives
                        // item 3. Names without '#' are ignored above.
                        int indexNum = Convert.ToInt32(go.name.Substring(index2, go.name.Length - index2));
                        // The zero-based level index is set before SelectLevel, which reads it.
                        // For example, chapter 2 with 5 levels per chapter and item 3 gives 13.
                        mCurSelectLevelIndex = mCurChapterIndex * GameDataManager.ChapterIncludeLevelNum + indexNum;
                        SelectLevel(indexNum);
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    }
                    break;
            }
        }



        #endregion

        #region 私有方法

        /// <summary>
        /// Walks tf and all its descendants. Names containing "Path_grey" go to the first list, and
        /// names containing "Path_light" go to the second; a name containing both goes only to the
        /// first list.
        /// </summary>
        private void GetPaths(Transform tf, List<GameObject> Pathgreys, List<GameObject> Pathlights)
        {
            List<GameObject> list = new List<GameObject>();
            Transform[] componentsInChildren = tf.GetComponentsInChildren<Transform>();

            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (componentsInChildren[i].name.Contains("Path_grey"))
                {
                    Pathgreys.Add(componentsInChildren[i].gameObject);
                }
                else if (componentsInChildren[i].name.Contains("Path_light"))
                {
                    Pathlights.Add(componentsInChildren[i].gameObject);
                }
            }
        }

        /// <summary>
        /// 关卡的显示
        /// </summary>
        /// <param name="chapterIndex"></param>
        private void UpdateWndLevelByChapter(int chapterIndex)
        {
            mCurChapterIndex = chapterIndex;

            // 层级显示
            mLabelChapter.text = Localization.Get(Singleton<GameDataManager>.Instance.Player.ChapterName[chapterIndex]);

            // 锁
            if (chapterIndex <= Singleton<GameDataManager>.Instance.WaitPassChapterIndex)
            {
                mSpriteLock.gameObject.SetActive(false);
            }
            else
            {
                mSpriteLock.gameObject.SetActive(true);
                mLabelLock.text = Localization.Get("1000009") + " " + Localization.Get(Singleton<GameDataManager>.Instance.Player.ChapterName[chapterIndex - 1]) + " " +
                    Localization.Get("1000023");
            }

            // 左右按钮的显示
            if (chapterIndex <= 0)
            {
                mButtonLeft.gameObject.SetActive(false);
            }
            else
            {
                mButtonLeft.gameObject.SetActive(true);
            }

            // The right arrow is hidden on the last chapter, so clicks stay within MaxChapterNum.
            if (chapterIndex >= Singleton<GameDataManager>.Instance.MaxChapterNum - 1)
            {
                mButtonRight.gameObject.SetActive(false);
            }
            else
            {
                mButtonRight.gameObject.SetActive(true);
            }

            // 关卡列表
            for (int i = 0; i < mItemLevels.Count; ++i)
            {
                // Level ids are one-based: chapter c, item i gives c * N + i + 1. With N = 5,
                // chapter 2 item 0 is level 11.
                mItemLevels[i].SetItemLevel(GameDataManager.ChapterIncludeLevelNum * chapterIndex + i + 1);
            }

            // 当前章节标记
            if (mCurChapterMark != null)
            {
                mCurChapterMark.SetItemMark(false);
            }
            // The previous mark is cleared first, so only the current chapter's mark is set.
            mCurChapterMark = mChapterMarks[chapterIndex];
            mCurChapterMark.SetItemMark(true);

            // 指定关卡选择
            if (mCurSelectLevelIndex >= mCurChapterIndex * GameDataManager.ChapterIncludeLevelNum 
                && mCurSelectLevelIndex <= mCurChapterIndex * GameDataManager.ChapterIncludeLevelNum + GameDataManager.ChapterIncludeLevelNum - 1)
            {
                int itemIndex = mCurSelectLevelIndex % GameDataManager.ChapterIncludeLevelNum;
                SelectLevel(itemIndex);
            }
            else if (mSelectEffect != null)
            {
                // The items are reused across chapters, so the effect is hidden when the chosen
                // level is not in the shown chapter.
                mSelectEffect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 选关
        /// </summary>
        /// <param name="itemIndex"></param>
        private void SelectLevel(int itemIndex)
        {
            // The previously selected item is restored before the new one is highlighted.
            // Reselecting the same index deselects it and then selects it again.
            if (mCurSelectLevelItemIndex != -1)
            {
                mItemLevels[mCurSelectLevelItemIndex].SelectLevelItem(false);
            }
            mCurSelectLevelItemIndex = itemIndex;
            mItemLevels[mCurSelectLevelItemIndex].SelectLevelItem(true);

            // 保存选择的关卡，进入战斗的时候用到
            Global.LevelID = mCurSelectLevelIndex + 1;
        }

        #endregion
    }
}
