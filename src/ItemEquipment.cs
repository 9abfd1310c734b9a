/*
 * Shows one stack of equipment in the bag of the equipment window and puts a piece on when asked.
 * setEquipmentInfo must run first: it builds the item's own EquipmentDataEntity with the stack
 * count and fills the labels, icon, quality and stars. The Equip button, or the detail panel
 * opened from the icon, calls DoEquip. DoEquip checks the star level limits held by WndEquipment
 * and hands over to EquipLogic. EquipLogic places the piece in the first free slot of its star
 * level and takes one off the stack, removing the item when the stack runs out.
 */
using UnityEngine;
using System.Collections.Generic;


namespace BeldeVia
{
    public class ItemEquipment : WindowItem
    {
        //equipment level
        private UILabel mLv;
        //the quantity of equipment
        private UILabel mCount;
        //equipment name
        private UILabel mEquipName;
        //equipment war capability
        private UILabel mAbility;
        //the wear on the following
        private UILabel mEquip;
        //bag display equipment icon sprite
        private UISprite mEquipmentIcon;
        //equipment's quality image
        private UISprite mQuality;
        //Equipment star display grid
        private UIGrid starGrid;
        //equipment star attribute
        private uint starLevel;

        /// <summary>
        /// This item's own copy, rebuilt by setEquipmentInfo. Its StarLevel picks which set of
        /// eight slots the piece goes into.
        /// </summary>
        private EquipmentDataEntity mEquipmentDataEntity;

        //parm: parent transform
        public ItemEquipment(WindowBase Owner, GameObject parent, string rename)
            : base(Owner, parent, rename)
        {
            mLv = Label("Label_Lv");
            mCount = Label("Label_Count");
            mEquipName = Label("Label_Name");
            mAbility = Label("Label_ability");
            mEquip = Label("Label_Equip");
            mEquipmentIcon = Sprite("Sprite_EquipmentIcon");
            mQuality = Sprite("Sprite_Quality");
            starGrid = Grid("Grid_Star");
        }

        public EquipmentDataEntity Entity
        {
            get { return mEquipmentDataEntity; }
            set { mEquipmentDataEntity = value; }
        }

        public UISprite Quality
        {
            get { return mQuality; }
            set { mQuality = value; }
        }

        public UISprite EquipmentIcon
        {
            get { return mEquipmentIcon; }
            set { mEquipmentIcon = value; }
        }

        public UILabel Equip
        {
            get { return mEquip; }
            set { mEquip = value; }
        }
        public UILabel Ability
        {
            get { return mAbility; }
            set { mAbility = value; }
        }
        public UILabel EquipName
        {
            get { return mEquipName; }
            set { mEquipName = value; }
        }
        public UILabel Count
        {
            get { return mCount; }
            set { mCount = value; }
        }
        public uint StarLevel
        {
            get
            {
                return starLevel;
            }
            set
            {
                starLevel = value;
            }
        }
        public UILabel Lv
        {
            get { return mLv; }
            set { mLv = value; }
        }
        public override string PrefabName
        {
            get { return "ItemEquipment"; }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Sprite_Equip":
                    // During teach step 16, equipping works only for the item at local y 0 and
                    // only at the EQUIP_INCITY_END_TAKEON secondary step, and the step-begin
                    // message is sent after the equip. At other steps every click equips.
                    if (GameDataManager.Instance.TeachStep == 16)
                    {
                        if (WndObject.transform.localPosition.y == 0 && GameDataManager.Instance.TeachSecondaryStep[16] == EquipStep.EQUIP_INCITY_END_TAKEON)
                        {
                            DoEquip();
                            TeachManeger.Instance.SendStepBeginMsg(16);
                        }

                    }
                    else
                    {
                        DoEquip();
                    }
                    break;
                case "Sprite_EquipmentIcon":
                    // The detail panel opens only when WndEquipDetail exists and the teach step is
                    // past 16, and its single action runs DoEquip.
                    if (Window<WndEquipDetail>.Exist && GameDataManager.Instance.TeachStep > 16)
                    {
                        Window<WndEquipDetail>.Instance.Show();
                        Window<WndEquipDetail>.Instance.InitPanel(mEquipmentDataEntity.ID, mEquipmentDataEntity._Equipment_Groth_Lv.ID,
                                                                     Localization.Get("1350002"),
                                                                      () => { DoEquip(); }, mWndObject.transform.position, new Vector2(92.0f, 92.0f));
                    }
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Refuses when the piece's star level is above CurMaxStarIndex, or when StarEquipCountDic
        /// already holds 8 for that level; a level with no entry counts as empty. The sound plays
        /// after EquipLogic even if EquipLogic found no free slot.
        /// </summary>
        private void DoEquip()
        {
            //////determine the upper limit of the number of star
            if (Window<WndEquipment>.Instance.CurMaxStarIndex < mEquipmentDataEntity.StarLevel)
            {
                Window<WndEquipment>.Instance.ShowWarning(Localization.Get("1350025"));
                return;
            }
            //Check that there are enough star currently equipped
            if (Window<WndEquipment>.Instance.StarEquipCountDic.ContainsKey((int)mEquipmentDataEntity.StarLevel))
            {
                if (Window<WndEquipment>.Instance.StarEquipCountDic[(int)mEquipmentDataEntity.StarLevel] == 8)
                {
                    Window<WndEquipment>.Instance.ShowWarning(Localization.Get("1350026"));
                    return;
                }
                else
                {
                    //put on equipment
                    EquipLogic();
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Dress", AudioPriority.Default);
                }
            }
            else
            {
                EquipLogic();
                Singleton<AudioManager>.Instance.Play("Audio_Button_Dress", AudioPriority.Default);
            }
        }
        private void EquipLogic()
        {
            // Slots run from 1 to 8, and the first one HasEquip reports free takes the piece. If
            // all eight are taken, nothing changes.
            for (int i = 1; i <= 8; i++)
            {
                if (!Window<WndEquipment>.Instance.HasEquip((int)mEquipmentDataEntity.StarLevel, i))
                {
                    //put on  							 slot id
                    Window<WndEquipment>.Instance.CreateEquipmentInSlot((int)mEquipmentDataEntity.StarLevel, i, mEquipmentDataEntity, false);

                    //update  the bag display data
                    int num = int.Parse(mCount.text) - 1;
                    // The stack count is read from the label text, so "3" becomes "2". At "1" the
                    // count drops to 0 and the item leaves the bag instead.
                    if (num >= 1)
                    {
                        mCount.text = num.ToString();
                    }
                    else
                    {
                        // The item leaves EquipmentItems and the grid before Destroy removes its
                        // object. The grid is laid out again last, so the remaining items close
                        // the gap.
                        Window<WndEquipment>.Instance.EquipmentItems.Remove(this);
                        Window<WndEquipment>.Instance.SortEquipmentItem();
                        Window<WndEquipment>.Instance.GridEquipment.RemoveChild(mWndObject.transform);
                        Destroy();
                        Window<WndEquipment>.Instance.GridEquipment.Reposition();
                    }
                    break;
                }
            }

        }
        //This function is to add items to the sub-function, the construction of data items
        public void setEquipmentInfo(EquipmentDataEntity ed, int count)
        {
            // The count is kept both in the new entity and in the Count label. EquipLogic here and
            // TakeOffEquipment in ItemBeEquip change only the label.
            mEquipmentDataEntity = new EquipmentDataEntity(ed.ID, ed.EquipLvID, count);
            mLv.text = "Lv:" + ed.Level.ToString();
            ShowStars(ed.StarLevel);
            starLevel = ed.StarLevel;
            mCount.text = count.ToString();
            mEquipName.text = Localization.Get(ed.Name);
            // The ability text is a localized prefix followed by the entity's FightPoint.
            mAbility.text = Localization.Get("1020001") + ed.FightPoint.ToString();
            mEquipmentIcon.spriteName = ed.BagIcon;
            mQuality.spriteName = GameDataManager.QualityIconStr[(int)mEquipmentDataEntity.QualityValue];
        }


        protected override void OnDestroy()
        {
            UnityEngine.Object.DestroyImmediate(mWndObject);
            base.OnDestroy();
        }
        /// <summary>
        /// The same capped star display as the worn item: at most 5 stars, with child i lit when i
        /// &lt; count.
        /// </summary>
        private void ShowStars(uint count)
        {
            if (count > 5)
            {
                count = 5;
            }
            if (starGrid != null)
            {
                for (int i = 0; i < starGrid.GetChildList().Count; ++i)
                {
                    starGrid.GetChild(i).gameObject.SetActive(i < count ? true : false);
                }
            }
        }
    }
}
