/*
 * Runs a five-page lottery window whose pages sit in a grid and are paged by a centering scroll.
 * Each page is built from three LOTTERY records looked up by key from lotteryList, and each page's
 * GameObject name carries its index. The paging buttons move the index and center a page. When
 * centering finishes, OnCenter reads the index back from the page name and updates the page dots
 * and the next and previous buttons. The static GetQualitySpriteName overloads map an item's type
 * and quality to a frame sprite name, and other windows use them too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndLuckDraw : Window<WndLuckDraw>
    {
        /// <summary>
        /// Must not exceed the entries in lotteryList, which CreateLuckDrawPages reads by key from
        /// 0 up to this count minus one.
        /// </summary>
        private const int LUCK_DRAW_PAGE_COUNT = 5;

        /// <summary>
        /// Frame sprite names returned by GetQualitySpriteName; quality_default is the fallback
        /// when no quality case matches.
        /// </summary>
        public const string quality_default = "ui_zb_kuang";
        public const string quality_white = "ui_zb_kuang_1";
        public const string quality_green = "ui_zb_kuang_2";
        public const string quality_blue = "ui_zb_kuang_3";
        public const string quality_purple = "ui_zb_kuang_4";
        public const string quality_orange = "ui_zb_kuang_5";

        /// <summary>
        /// Current page, set by the paging buttons and by OnCenter from the centered page's name;
        /// OnShow resets it to 0.
        /// </summary>
        private int index;
        List<UISprite> points;
        private UIScrollView luckDrawScrollView;
        private UIGrid luckDrawGrid;
        private BoxCollider mButton_Next;
        private BoxCollider mButton_Pre;

        private List<ItemLuckDraw> luckDrawPages;
        private UICenterOnChild springChild;
        public WndLuckDraw()
            : base()
        {
            // Keys 0 to 4, one per page, each listing three LOTTERY keys. The middle key of each
            // becomes that page's CurrentPlayVedioLottery.
            lotteryList = new Dictionary<int, string[]>() {
                { 0, new string[]{"lottery_1", "lottery_2", "lottery_3"}},
                { 1, new string[]{"lottery_4", "lottery_5", "lottery_6"}},
                { 2, new string[]{"lottery_7", "lottery_8", "lottery_9"}},
                { 3, new string[]{"lottery_10", "lottery_11", "lottery_12"}},
                { 4, new string[]{"lottery_13", "lottery_14", "lottery_15"}}
            };
            luckDrawPages = new List<ItemLuckDraw>();
        }
        public override string PrefabName
        {
            get
            {
                return "WndLuckDraw";
            }
        }

        protected override bool OnOpen()
        {
            luckDrawScrollView = ScrollView("ScrollView_LuckDraw");
            luckDrawGrid = Grid("Grid_LuckDraw");
            mButton_Next = Button("Button_next");
            mButton_Pre = Button("Button_pre");
            springChild = luckDrawGrid.GetComponent<UICenterOnChild>();
            points = new List<UISprite>();
            // This local shadows the page field. It counts the children of the point grid and
            // looks up Sprite_Point#1, #2 and so on, keeping only the sprites that are found. With
            // four children it tries #1 to #4, and if all are found, points[0] is the dot for page
            // 0.
            int index = 0;
            foreach (var item in Grid("Grid_PagePoint").GetChildList())
            {
                UISprite point = Sprite("Sprite_Point#" + (++index));
                if (point != null)
                {
                    points.Add(point);
                }
            }
            // Pages are built once per open, after the dots are collected.
            CreateLuckDrawPages();
            return base.OnOpen();
        }

        private Dictionary<int, string[]> lotteryList;
        protected override bool OnShow()
        {
            index = 0;
            // Subscribed on show and removed on hide, so OnCenter runs only while the window is
            // visible and is not added twice across repeated shows.
            springChild.onCenter += OnCenter;
            // The main window's award widget is hidden while this window shows and restored in
            // OnHide.
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
            // The scroll view and the centering component are both enabled only when IsInTeachStep
            // is false.
            luckDrawScrollView.enabled = springChild.enabled = !Singleton<GameDataManager>.Instance.IsInTeachStep;
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            springChild.onCenter -= OnCenter;
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_next":
                    {
                        // The index moves before the bounds check. From page 1, a next click makes
                        // it 2 and centers Item_2; OnCenter then sets the index again from the
                        // centered page's name.
                        if (++index < luckDrawPages.Count)
                        {
                            springChild.CenterOn(luckDrawPages[index].WndObject.transform);
                        }
                    }
                    break;
                case "Button_pre":
                    {
                        // Mirrors the next button: from page 1, a previous click gives 0 and
                        // centers Item_0.
                        if (--index >= 0)
                        {
                            springChild.CenterOn(luckDrawPages[index].WndObject.transform);
                        }
                    }
                    break;
                case "Button_close":
                    {
                        Hide();
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnDispose()
        {
            // Each page is disposed along with the window.
            luckDrawPages.ForEach(item => item.Dispose());
            base.OnDispose();
        }


        public void FreeLuckDraw(int pageIndex, EDoLuckDraw type)
        {
            // pageIndex selects one of the pages built in OnOpen, so it must be 0 to 4 and the
            // window must already have been opened.
            ItemLuckDraw page = luckDrawPages[pageIndex];
            page.FreeDoLuckDraw(type);
        }

        private void CreateLuckDrawPages()
        {
            for (int i = 0; i < LUCK_DRAW_PAGE_COUNT; i++)
            {
                List<LOTTERY> lotteries = new List<LOTTERY>();
                string[] colloctions = lotteryList[i];
                for (int j = 0; j < colloctions.Length; j++)
                {
                    LOTTERY le = DataContainer<string, LOTTERY>.Instance[colloctions[j]];
                    lotteries.Add(le);
                }
                // The name Item_<i> is what OnCenter splits on the underscore to recover the page
                // index.
                ItemLuckDraw itemLuckDraw = new ItemLuckDraw(this, luckDrawGrid.gameObject, "Item_" + i, lotteries);
                itemLuckDraw.Index = i;
                // Uses the middle of the three keys, so page 2 gets lottery_8.
                itemLuckDraw.CurrentPlayVedioLottery = colloctions[1];
                luckDrawPages.Add(itemLuckDraw);
            }

            // Reset and reposition run after all pages are added, so the grid lays them out
            // together and the scroll starts at its first position.
            luckDrawScrollView.ResetPosition();
            luckDrawGrid.Reposition();
        }

        private void OnCenter(GameObject item)
        {
            string[] items = item.name.Split('_');
            // Item_3 splits into Item and 3, giving index 3. Any centered child must follow this
            // name pattern.
            index = int.Parse(items[1]);
            ShowPoint();
            UpdatePageBtnStatus();
        }

        private void ShowPoint()
        {
            // Dots update only when a dot exists for the index; otherwise they keep their previous
            // state.
            if (points.Count > index)
            {
                int index = 0;
                foreach (var item in points)
                {
                    // The local counter walks the dots while this.index is the page field, so only
                    // the dot at the current page's position stays active. With index 2, dot 2
                    // shows and the rest hide.
                    item.gameObject.SetActive(this.index.Equals(index++));
                }
            }
        }

        private void UpdatePageBtnStatus()
        {
            // lotteryList.Count serves as the page count: at index 4 of 5 the next button hides,
            // and at index 0 the previous button hides.
            mButton_Next.gameObject.SetActive(index + 1 < lotteryList.Count);
            mButton_Pre.gameObject.SetActive(index - 1 >= 0);
        }

        public static string GetQualitySpriteName(ITEM_MAP itemMap)
        {
            string sprieteName = WndLuckDraw.quality_default;
            // TypeValue picks which data table holds the quality; types with no quality lookup
            // keep the default frame.
            switch (itemMap.TypeValue)
            {
                case 0://Weapon:
                    {
                        // The weapon, equipment, role and strategic prop lookups all key on
                        // BagItemResID.
                        sprieteName = GetQualitySpriteName(DataContainer<string, WEAPON>.Instance[itemMap.BagItemResID]);
                    }
                    break;
                case 1: //Equipment:
                    {
                        sprieteName = GetQualitySpriteName(DataContainer<string, Equipment>.Instance[itemMap.BagItemResID]);
                    }
                    break;
                case 2://Item:
                    {

                    }
                    break;
                case 3://ROLE:
                    {
                        sprieteName = GetQualitySpriteName(DataContainer<string, ROLE>.Instance[itemMap.BagItemResID]);
                    }
                    break;
                case 4://Piece:
                    {
                        // A piece takes its frame from what it unlocks, looked up by UnlockId. A
                        // trimmed UnlockType of 0 reads the weapon table and 3 reads the role
                        // table. Any other unlock type, or a PieceNum of 0 or less, keeps the
                        // default frame.
                        if (itemMap.PieceNum > 0)
                        {
                            switch (itemMap.UnlockType.Trim())
                            {
                                case "0":
                                    sprieteName = GetQualitySpriteName(DataContainer<string, WEAPON>.Instance[itemMap.UnlockId]);
                                    break;
                                case "3":
                                    sprieteName = GetQualitySpriteName(DataContainer<string, ROLE>.Instance[itemMap.UnlockId]);
                                    break;
                            }
                        }
                    }
                    break;
                case 5://StrategicProp:
                    {
                        sprieteName = GetQualitySpriteName(DataContainer<string, STRATEGIC_PROP>.Instance[itemMap.BagItemResID]);
                    }
                    break;
                case 6://Gold:
                    {
                        // Gold always takes the white frame, with no table lookup.
                        sprieteName = quality_white;
                    }
                    break;
                default:
                    break;

            }
            return sprieteName;
        }

        public static string GetQualitySpriteName(Equipment equipment)
        {
            string sprieteName = WndLuckDraw.quality_default;
            // Equipment, weapon and strategic prop qualities run 0 to 4, from white to orange; any
            // other value keeps the default frame.
            switch (equipment.QualityValue)
            {
                case 0:
                    sprieteName = quality_white;
                    break;
                case 1:
                    sprieteName = quality_green;
                    break;
                case 2:
                    sprieteName = quality_blue;
                    break;
                case 3:
                    sprieteName = quality_purple;
                    break;
                case 4:
                    sprieteName = quality_orange;
                    break;
                default:
                    break;
            }
            return sprieteName;
        }
        public static string GetQualitySpriteName(ROLE role)
        {
            string sprieteName = WndLuckDraw.quality_default;
            // Role quality is shifted by one against the other tables: role quality 1 is white and
            // 5 is orange, while equipment quality 1 is green. A role quality of 0 keeps the
            // default frame.
            switch (role.QualityValue)
            {
                case 1:
                    sprieteName = quality_white;
                    break;
                case 2:
                    sprieteName = quality_green;
                    break;
                case 3:
                    sprieteName = quality_blue;
                    break;
                case 4:
                    sprieteName = quality_purple;
                    break;
                case 5:
                    sprieteName = quality_orange;
                    break;
            }
            return sprieteName;
        }
        public static string GetQualitySpriteName(WEAPON weapon)
        {
            string sprieteName = WndLuckDraw.quality_default;
            switch (weapon.QualityValue)
            {
                case 0:
                    sprieteName = quality_white;
                    break;
                case 1:
                    sprieteName = quality_green;
                    break;
                case 2:
                    sprieteName = quality_blue;
                    break;
                case 3:
                    sprieteName = quality_purple;
                    break;
                case 4:
                    sprieteName = quality_orange;
                    break;
            }
            return sprieteName;
        }

        public static string GetQualitySpriteName(STRATEGIC_PROP strategicProp)
        {
            string sprieteName = WndLuckDraw.quality_default;
            switch (strategicProp.QualityValue)
            {
                case 0:
                    sprieteName = quality_white;
                    break;
                case 1:
                    sprieteName = quality_green;
                    break;
                case 2:
                    sprieteName = quality_blue;
                    break;
                case 3:
                    sprieteName = quality_purple;
                    break;
                case 4:
                    sprieteName = quality_orange;
                    break;
            }
            return sprieteName;
        }
    }
}
