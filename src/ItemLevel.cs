/*
 * Drives one level button on the level-select screen. SetItemLevel looks up the level's Outline
 * config by id and reads its lock flag. From these it picks the button sprite, the number label
 * and the localized type labels for boss or normal and for locked or unlocked levels.
 * SelectLevelItem switches the same button between its selected and unselected look, and moves
 * WndLevel's shared selection effect onto it. GetUILocalizeKey turns the Outline icon names into
 * localization keys for the two label children. SelectLevelItem uses mLevelId and mIsBossLevel
 * from the last SetItemLevel call, so SetItemLevel must run first.
 */
using System;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 选关界面关卡Item
    /// </summary>
    public class ItemLevel
    {
        #region 成员变量或公共变量
        private UIButton mButtonLevel;          // 关卡按钮
        private UILabel mLabelLevelNum;         // 关卡编号
        private UISprite mSpriteLevelType;      // 关卡类型
        /// <summary>
        /// Both localize fields come from children "Selected" and "UnSelected" of the type sprite.
        /// They carry the same key, and only one of the two is active at a time.
        /// </summary>
        private UILocalize  mUILocalize_Selected; //下面标签的本地化组件
        private UILocalize  mUILocalize_UnSelected; //下面标签的本地化组件

        private int mLevelId;                   // 关卡Id
        private bool mIsBossLevel;              // 是否是BOSS关
        private bool mIsLock;                   // 是否是锁

        #endregion

        #region 公共方法
        /// <summary>
        /// When spriteLevelType is null, both UILocalize fields stay null. SetItemLevel and
        /// SelectLevelItem call them without checking, so a sprite is expected here.
        /// </summary>
        public ItemLevel(UIButton buttonLevel, UILabel labelLevelNum, UISprite spriteLevelType)
        {
            mButtonLevel = buttonLevel;
            mLabelLevelNum = labelLevelNum;
            mSpriteLevelType = spriteLevelType;
            if(mSpriteLevelType != null)
            {
                mUILocalize_Selected = mSpriteLevelType.transform.FindChild("Selected").GetComponent<UILocalize>();
                mUILocalize_UnSelected = mSpriteLevelType.transform.FindChild("UnSelected").GetComponent<UILocalize>();
            }
        }

        /// <summary>
        /// 设置关卡
        /// </summary>
        /// <param name="levelId"></param>
        public void SetItemLevel(int levelId)
        {
            // 如果关卡编号溢出了配置内容，那么该Item关卡为隐藏
            if (levelId > DataContainer<string, Outline>.Instance.Items.Count - 2)
            {
                 // Hidden items return before mLevelId and the flags are updated, so they keep the
                 // values of their previous level. For example, with 12 config entries, ids 11 and
                 // up are hidden.
                 mButtonLevel.gameObject.SetActive(false);
                return;
            }
            mButtonLevel.gameObject.SetActive(true);

            mLevelId = levelId;
            // The config key is the id as a decimal string, so level 7 reads entry "7".
            Outline outLine = DataContainer<string, Outline>.Instance.Items[mLevelId.ToString()];
            mIsBossLevel = outLine.QuestType == 5;
            // LevelLocks is read zero-based while ids start at 1, so level 1 reads LevelLocks[0].
            // The entry converted to bool decides whether the level is locked.
            mIsLock = Convert.ToBoolean(Singleton<GameDataManager>.Instance.LevelLocks[mLevelId - 1]);

			mSpriteLevelType.spriteName = String.Empty;//隐藏了spriteName
			mSpriteLevelType.gameObject.transform.localPosition = new Vector3(0, -52, 0);//配表有些数据不统一，只好做个位置调整

			#region//对上面的字体做本地语言化

			// The unselected look uses NotCheckedIcon. Both labels get the same key, and only the
			// UnSelected child is shown.
			string keyName = GetUILocalizeKey(outLine.NotCheckedIcon);

			mUILocalize_Selected.ReSetKey(keyName);
			mUILocalize_UnSelected.ReSetKey(keyName);

			mUILocalize_Selected.gameObject.SetActive(false);
			mUILocalize_UnSelected.gameObject.SetActive(true);
            #endregion
            
            // BOSS关卡
            if (mIsBossLevel)
            {

                // Boss levels hide the number label, and only the button sprite marks them.
                mLabelLevelNum.gameObject.SetActive(false);
                if (mIsLock)
                {
                    // 下一关BOSS关卡的关卡图标，且该关卡未解锁
                    mButtonLevel.isEnabled = false;
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon_5");
                }
                else
                {
                    // 已解锁的BOSS关卡
                    mButtonLevel.isEnabled = true;
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon_1");
                }
            }
            else
            {
                mLabelLevelNum.gameObject.SetActive(true);
                mLabelLevelNum.text = mLevelId.ToString();
                if (mIsLock)
                {
                    // 下一关普通关卡的关卡图标，且该关卡未解锁
                    mButtonLevel.isEnabled = false;
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon_4");
                    mLabelLevelNum.gradientBottom = new Color(0.109f, 0.105f, 0.105f);
                }
                else
                {
                    // 已解锁的普通关卡
                    mButtonLevel.isEnabled = true;
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon");
                    // The number's gradient color differs between locked and unlocked normal
                    // levels. Boss levels leave it unchanged because their label is hidden.
                    mLabelLevelNum.gradientBottom = new Color(0.984f, 0.862f, 0.47f);   // 251-220-120
                }
            }
        }

        /// <summary>
        /// 选择该项(true)
        /// </summary>
        public void SelectLevelItem(bool isSelect)
        {
            if (isSelect)
            {
                // The selected look is shown on a disabled button, so the selected item can't be
                // clicked again until SelectLevelItem(false) re-enables it.
                mButtonLevel.isEnabled = false;
                if (mIsBossLevel)
                {
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon_3");
                }
                else
                {
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon_2");
                }

                // One selection effect is kept on WndLevel. The first selection creates it as a
                // child of this button. Later selections reparent the existing effect with
                // Helper.AddChild and reactivate it, because WndLevel deactivates it when the
                // shown chapter has no selected level.
                if (Window<WndLevel>.Instance.SelectEffect == null)
                {
                    Window<WndLevel>.Instance.SelectEffect = Singleton<UEffectManager>.Instance.PlayEffect(
                                                                "fx_changjing_xuanguan",
                                                                mButtonLevel.gameObject,
                                                                true, true);
                }
                else
                {
                    Helper.AddChild(Window<WndLevel>.Instance.SelectEffect.gameObject, mButtonLevel.gameObject);
                    Window<WndLevel>.Instance.SelectEffect.gameObject.SetActive(true);
                }
                

				mSpriteLevelType.spriteName = String.Empty;//隐藏了spriteName
				// The selected labels sit lower, at y = -91, than the unselected ones at y = -52.
				mSpriteLevelType.gameObject.transform.localPosition = new Vector3(0, -91, 0);//配表有些数据不统一，只好做个位置调整

			#region//对上面的字体做本地语言化

				// The Outline entry is read again through the stored mLevelId, and here
				// CheckedIcon is used instead of NotCheckedIcon.
				string keyName = GetUILocalizeKey(DataContainer<string, Outline>.Instance.Items[mLevelId.ToString()].CheckedIcon);

				mUILocalize_Selected.ReSetKey(keyName);
				mUILocalize_UnSelected.ReSetKey(keyName);

				mUILocalize_Selected.gameObject.SetActive(true);
				mUILocalize_UnSelected.gameObject.SetActive(false);
			#endregion
			}
            else
            {
                // Deselecting restores the enabled unlocked sprite for the level type. It does not
                // re-check mIsLock.
                mButtonLevel.isEnabled = true;
                if (mIsBossLevel)
                {
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon_1");
                }
                else
                {
                    UIHelper.SetButtonSprite(mButtonLevel, "ui_tt_gq_icon");
                }

				mSpriteLevelType.spriteName = String.Empty;//隐藏了spriteName
				mSpriteLevelType.gameObject.transform.localPosition = new Vector3(0, -52, 0);//配表有些数据不统一，只好做个位置调整
			#region//对上面的字体做本地语言化

				string keyName = GetUILocalizeKey(DataContainer<string, Outline>.Instance.Items[mLevelId.ToString()].NotCheckedIcon);

				mUILocalize_Selected.ReSetKey(keyName);
				mUILocalize_UnSelected.ReSetKey(keyName);

				mUILocalize_Selected.gameObject.SetActive(false);
				mUILocalize_UnSelected.gameObject.SetActive(true);
			#endregion
            }
        }
        #endregion

		//根据上下两个部分的图片不同获取相应的本地化key
		public string GetUILocalizeKey(string spriteName)
		{
			// Any sprite name not listed returns "0".
			string uiLoaclizeKey = "0";
			
			switch (spriteName)
			{
			// Each key is shared by a plain name and its "_1" variant, so the checked and
			// unchecked icons of one level type give the same localized text.
			case "ui_tt_sl":
			case "ui_tt_sl_1":
				uiLoaclizeKey = "1220011";
				break;
				
			case "ui_tt_js":
			case "ui_tt_js_1":
				uiLoaclizeKey = "1220012";
				break;
				
			case "ui_tt_sc":
			case "ui_tt_sc_1":
				uiLoaclizeKey = "1220013";
				break;
				
			case "ui_tt_boss":
			case "ui_tt_boss_1":
				uiLoaclizeKey = "1220014";
				break;
				
			default:
				break;
			}
			return uiLoaclizeKey;
		}
    }

}
