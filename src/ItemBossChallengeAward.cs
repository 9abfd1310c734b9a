/*
 * Builds one row of a boss challenge award list from a DAILYEQUIPMENT_DATA record. It resolves the
 * record's GoodsAward key to an ITEM_MAP entry, then fills the integral label, the amount, the
 * icon and a quality frame. The constructor must set AwardItemData before GetItemMap and
 * InitWeight run, since both read it. Clicking the detail button opens the shared item detail
 * window at the button's position, showing the award amount.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemBossChallengeAward : WindowItem
    {
        UILabel integrallabel;
        UILabel awardItemAmountLabel;
        UISprite mSpriteIcon;
        UISprite qualitySprite;
        UISprite detailButtonSprite;
        public DAILYEQUIPMENT_DATA AwardItemData { get; set; }
        public ITEM_MAP itemDataEntity { get; private set; }

        public ItemBossChallengeAward(WindowBase owner, GameObject parent, string rename, DAILYEQUIPMENT_DATA awardItemData)
            : base(owner, parent, rename)
        {
            this.AwardItemData = awardItemData;
            itemDataEntity = GetItemMap();
            InitWeight();
        }

        public override string PrefabName
        {
            get { return "ItemBossChallengeAward"; }
        }


        void InitWeight()
        {
            integrallabel = Label("Label_Intergral");
            awardItemAmountLabel = Label("Label_Amount");
            qualitySprite = Sprite("Sprite_Quality");
            mSpriteIcon = Sprite("Sprite_icon");
            // The detail button's sprite is kept so its world position can place the detail
            // window.
            detailButtonSprite = Button("Button_detail").GetComponent<UISprite>();
            RefreshPanel();
        }
        public void RefreshPanel()
        {
            integrallabel.text = AwardItemData.Integral.ToString();
            // A Number of 3 shows as "X3".
            awardItemAmountLabel.text = "X" + AwardItemData.Number.ToString();
            mSpriteIcon.spriteName = itemDataEntity.IconValue;
            // Only item type 1 takes its frame from WndLuckDraw.GetQualitySpriteName; every other
            // type gets the default frame.
            if(itemDataEntity.TypeValue==1)
            qualitySprite.spriteName = WndLuckDraw.GetQualitySpriteName(itemDataEntity);
            else qualitySprite.spriteName = WndLuckDraw.quality_default;
        }
        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_detail":
                    {
                        Window<WndItemDetail>.Instance.ShowAtPosition(detailButtonSprite.transform.position, Vector2.zero, itemDataEntity);
                        // Written after ShowAtPosition so the label holds this award's Number once
                        // the window is up.
                        Window<WndItemDetail>.Instance.AmountLabel.text = AwardItemData.Number.ToString();
                    }
                    break;
            }
        }

        BeldeVia.Deploy.ITEM_MAP GetItemMap()
        {
            // Indexer lookup by the GoodsAward string; the result feeds the icon, the quality
            // frame and the detail window.
            BeldeVia.Deploy.ITEM_MAP itemdata = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance[AwardItemData.GoodsAward];
            return itemdata;
        }
    }
}
