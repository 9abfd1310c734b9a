/*
 * Displays a detail panel for a bag item beside the point where it was clicked, and hides the
 * panel when a press lands elsewhere. ShowAtPosition opens the window if needed, places the panel
 * with ApplyPosition, and then calls RefreshPanel to fill it. Equipment shows quality, icon,
 * level, stars, sale price and buff names; other items show an icon, a name and one description.
 * Description rows are clones of a hidden template label, kept in a list so that each refresh and
 * OnDispose destroy the previous ones. The global press handler is attached in OnOpen and detached
 * in OnClose.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndItemDetail : Window<WndItemDetail>
    {
        /// <summary>
        /// Clones created by CreateDescription; they are owned here and destroyed by
        /// ClearDiscription.
        /// </summary>
        private List<GameObject> descriptionGameObjectItems = new List<GameObject>();
        private UISprite qualitySprite;
        private UISprite itemIconSprite;
        private UILabel levelLabel;
        private UIGrid starGroupGrid;
        private UILabel amountLabel;
        private UIScrollView descriptionScrollView;
        private UIGrid descriptionGrid;
        private UILabel descriptionItemLabel;
        private UISprite saleIconTypeSprite;
        private UILabel salePriceLabel;
        private UILabel nameLabel;
        private UIWidget equipmentWidget;
        private UIWidget itemWidget;
        private UIWidget widgetPanel;

        public override string PrefabName
        {
            get { return "WndItemDetail"; }
        }

        public UILabel AmountLabel
        {
            get { return amountLabel; }
        }

        protected override bool OnOpen()
        {
            // Subscribes to every NGUI press in the scene; the removal in OnClose must match it,
            // or ClickOnMe keeps firing after the window closes.
            UICamera.onPress += ClickOnMe;
            itemWidget = UWidget("Widget_ItemDetail");
            equipmentWidget = UWidget("Widget_EquipmentDetail");
            qualitySprite = Sprite("Sprite_Quality");
            itemIconSprite = Sprite("Sprite_Icon");
            levelLabel = Label("Label_Level");
            starGroupGrid = Grid("Grid_Star");
            amountLabel = Label("Label_Amount");
            nameLabel = Label("Label_Name");
            descriptionGrid = Grid("Grid_Description");
            descriptionScrollView = ScrollView("ScrollView_Description");
            descriptionItemLabel = Label("Label_DescriptionItem");
            // The template label stays hidden; only its clones are shown.
            descriptionItemLabel.gameObject.SetActive(false);
            saleIconTypeSprite = Sprite("Sprite_SaleIconType");
            salePriceLabel = Label("Label_SalePrice");
            widgetPanel = UWidget("Widget_Panel");

            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            UICamera.onPress -= ClickOnMe;
            return base.OnClose();
        }

        protected override void OnDispose()
        {
            ClearDiscription();
            base.OnDispose();
        }

        public void ShowAtPosition(Vector3 clickPosition, Vector2 offsetSize, Deploy.ITEM_MAP data)
        {
            // Open(true) is called only when the window does not exist yet, so repeated clicks
            // reuse the same instance.
            if (Exist == false)
            {
                Open(true);
            }

            ApplyPosition(clickPosition, offsetSize);
            RefreshPanel(data);
            Show();
        }

        public void RefreshPanel(Deploy.ITEM_MAP data)
        {
            // Both layout widgets are hidden and the old rows destroyed first, so nothing from the
            // previous item remains. Each branch then re-enables what it needs: equipment turns on
            // both widgets, other types only the item widget.
            SetAllTypeWidgetEnabled(false);
            ClearDiscription();
            var itemType = (VALLANIA.ITEM_TYPE)data.TypeValue;
            switch (itemType)
            {
                case VALLANIA.ITEM_TYPE.ITEM_TYPE_EQUIPMENT:				
					{
					SetAllTypeWidgetEnabled(true);
					RefreshEquipment(data);
                    break;
                    }
	            default:
					{
					itemWidget.gameObject.SetActive(true);
                    RefreshItemExceptEquipment(data);
                    break;
                    }
            }
        }

        private void RefreshEquipment(Deploy.ITEM_MAP itemMap)
        {
            // Equipment data is keyed by the bag item's resource ID. The entity built from its ID
            // and growth index supplies the icon, name, level, stars, price and buffs.
            var equipment = DataContainer<string, Deploy.Equipment>.Instance[itemMap.BagItemResID];
            var entity = new EquipmentDataEntity(equipment.ID, equipment.LevelGrowthIndex, 1);
            qualitySprite.spriteName = WndLuckDraw.GetQualitySpriteName(equipment);
            itemIconSprite.spriteName = entity.BagIcon;
            nameLabel.text = Localization.Get(entity.Name);
            levelLabel.text = entity.Level.ToString();
            ShowStars(entity.StarLevel);

            var growth = entity.Get_Equipment_Groth_Lv();
            salePriceLabel.text = growth.Price.ToString();

            var descriptions = new List<string>();
            // Each buff ID is resolved to its BUFF record, and its localized name becomes one
            // description row.
            entity.BuffList.ForEach(item =>
            {
                descriptions.Add(Localization.Get(DataContainer<string, Deploy.BUFF>.Instance[item].Name));
            });
            CreateDescription(descriptions);
        }

        private void RefreshItemExceptEquipment(Deploy.ITEM_MAP entity)
        {
            // Non-equipment items use one fixed frame sprite instead of a quality-based one.
            qualitySprite.spriteName = "ui_zb_kuang";
            itemIconSprite.spriteName = entity.IconValue;
            nameLabel.text = Localization.Get(entity.Name);

            var descriptions = new List<string>();
            descriptions.Add(Localization.Get(entity.describe));
            CreateDescription(descriptions);
        }

        private void SetAllTypeWidgetEnabled(bool enabled)
        {
            itemWidget.gameObject.SetActive(enabled);
            equipmentWidget.gameObject.SetActive(enabled);
        }

        private void ClickOnMe(GameObject go, bool state)
        {
            // A press on the window or any of its children keeps it open. Any other press hides
            // it, both on press and on release, since state is ignored.
            if (UICamera.IsPressed(WndObject) || NGUITools.IsChild(WndObject.transform, go.transform))
            {
                return;
            }

            Hide();
        }

        private void CreateDescription(List<string> description)
        {
            description.ForEach(item =>
            {
                var itemObject = Object.Instantiate(descriptionItemLabel.gameObject);
                itemObject.SetActive(true);
                descriptionGameObjectItems.Add(itemObject);
                // Passing false keeps the clone's local transform values, so the grid rather than
                // the clone's world position decides where it goes.
                itemObject.transform.SetParent(descriptionGrid.transform, false);
                var itemLabel = itemObject.GetComponent<UILabel>();
                itemLabel.text = item;

            });
            // Lays the grid out immediately and returns the scroll view to its starting position
            // so the new rows show.
            descriptionGrid.repositionNow = true;
            descriptionGrid.Reposition();
            descriptionScrollView.ResetPosition();
        }

        private void ShowStars(uint count)
        {
            // Caps the count at 5; children at index count and above are hidden. For example, a
            // count of 3 with 5 children shows the first 3.
            if (count > 5)
            {
                count = 5;
            }

            if (starGroupGrid != null)
            {
                for (int i = 0; i < starGroupGrid.GetChildList().Count; i++)
                {
                    starGroupGrid.GetChild(i).gameObject.SetActive(i < count ? true : false);
                }
            }
        }

        private void ApplyPosition(Vector3 clickPosition, Vector2 offsetSize)
        {
            // Works in screen pixels. A click right of center puts the panel to the left
            // (direction -1). For example, with width 1920, click x 1500, offset width 100 and
            // panel width 400: clampX = 1500 - (50 + 200) = 1250.
            var temp = UICamera.currentCamera.WorldToScreenPoint(clickPosition);
            int direction = temp.x > Screen.width * .5f ? -1 : 1;
            float clampX = temp.x + (offsetSize.x * 0.5f + widgetPanel.width * 0.5f) * direction;
            float clampY = temp.y;
            // The two vertical checks both use the original y, and the bottom check runs second,
            // so it wins when both apply. For example, with panel height 400 and y 100: 100 - 200
            // < 0, so clampY = 100 + 100 = 200.
            if (temp.y + widgetPanel.height * 0.5f > Screen.height)
            {
                float deltaY = Mathf.Abs(Screen.height - (temp.y + widgetPanel.height));
                clampY = temp.y - deltaY;
            }
            if (temp.y - widgetPanel.height * 0.5f < 0)
            {
                float deltaY = Mathf.Abs(temp.y - widgetPanel.height * 0.5f);
                clampY = temp.y + deltaY;
            }
            // Keeps the original screen depth so the conversion back lands at the same camera
            // distance.
            Vector3 pos = new Vector3(clampX, clampY, temp.z);
            Vector3 worldPoint = UICamera.currentCamera.ScreenToWorldPoint(pos);
            widgetPanel.transform.position = worldPoint;
        }

        private void ClearDiscription()
        {
            // Unity defers Destroy until the end of the frame, but the list is cleared at once so
            // the next CreateDescription starts from an empty list.
            descriptionGameObjectItems.ForEach(item =>
            {
                Object.Destroy(item);
            });
            descriptionGameObjectItems.Clear();
        }
    }
}
