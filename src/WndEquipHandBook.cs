/*
 * The equipment handbook window lists every equipment config of one star level. ShowHandBook opens
 * the window if it does not yet exist, looks up the grid and scroll view, builds one ItemHandBook
 * per matching config in order of quality from highest to lowest, and then shows the window.
 * OnHide destroys the tiles and clears the list, so the next ShowHandBook after a hide starts with
 * an empty grid.
 */
using BeldeVia.CustomData;
using BeldeVia.CustomData.Equipment;
using BeldeVia.CustomData.Persistbale;
using BeldeVia.Deploy;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 装备图鉴窗口
    /// </summary>
    public class WndEquipHandBook : Window<WndEquipHandBook>
    {
        /// <summary>
        /// The tiles this window owns; OnHide destroys them.
        /// </summary>
        List<ItemHandBook> equipmentWndItems = new List<ItemHandBook>();
        UIGrid gridAll;
        UIScrollView scrollViewAll;

        /// <summary>
        /// 装备专属界面
        /// </summary>
        public override string PrefabName
        {
            get { return "WndEquipHandBook"; }
        }

        protected override bool OnShow()
        {

            return base.OnShow();
        }

        protected override bool OnHide()
        {//删除已经创建出来的物体。
            equipmentWndItems.ForEach(item =>
            {
                item.Destroy();
            });
            equipmentWndItems.Clear();
            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            switch (go.name)
            {
                case "Button_close":
                    Hide();
                    break;
            }
        }

        /// <summary>
        /// 显示指定星级的全部装备图鉴。
        /// </summary>
        /// <param name="starLevel"></param>
        public void ShowHandBook(uint starLevel)
        {
            if (!Window<WndEquipHandBook>.Exist)
            {
                // The window is created hidden (Open(false)) and shown only after the items are
                // built.
                Open(false);
            }
            // The widgets are looked up on every call, because the window object may have just
            // been created.
            gridAll = Grid("Grid_All");
            scrollViewAll = ScrollView("ScrollView_All");
            InitializeItems(starLevel);
            Show();
        }

        /// <summary>
        /// 获取指定星级并按照装备品质排序好的装备列表
        /// </summary>
        /// <returns>装备列表</returns>
        private List<EquipmentDataEntity> GetSortedConfigByStarLevel(uint starLevel)
        {
            List<BeldeVia.Deploy.Equipment> eConfs = new List<BeldeVia.Deploy.Equipment>();//装备配表列表
            Dictionary<string, BeldeVia.Deploy.Equipment> dicConfs = DataContainer<string, BeldeVia.Deploy.Equipment>.Instance.Items;
            foreach (var eConf in dicConfs)
            {
                // The argument is one less than the config StarLevel it matches; for example,
                // ShowHandBook(2) lists configs whose StarLevel is 3.
                if (eConf.Value.StarLevel == starLevel + 1)
                {
                    eConfs.Add(eConf.Value);
                }
            }

            // List.Sort is not stable, so configs of equal quality may come out in any order.
            eConfs.Sort(new EquipmentQualityComparer());//将装备配表按品质排序

            List<EquipmentDataEntity> result = new List<EquipmentDataEntity>();

            eConfs.ForEach(item =>
            {
                // Each entry is built from the config ID and growth index, with the third argument
                // fixed at 1.
                EquipmentDataEntity entity = new EquipmentDataEntity(item.ID, item.LevelGrowthIndex, 1);
                result.Add(entity);
            });
            return result;
        }

        /// <summary>
        /// 初始化图鉴的装备列表
        /// </summary>
        private void InitializeItems(uint starLevel)
        {
            List<EquipmentDataEntity> AllList = GetSortedConfigByStarLevel(starLevel);
            for (int i = 0; i < AllList.Count; i++)
            {
                ItemHandBook item = new ItemHandBook(this, gridAll.gameObject, "ItemHandBook");
                item.SetItemData(AllList[i]);
                item.SetVisible(true);
                equipmentWndItems.Add(item);
            }
            // The scroll position is reset and the grid re-laid out so the newly added tiles line
            // up from the top.
            scrollViewAll.ResetPosition();
            gridAll.Reposition();
        }


        /// <summary>
        /// 装备品相比较器
        /// </summary>
        private class EquipmentQualityComparer : IComparer<BeldeVia.Deploy.Equipment>
        {
            public int Compare(BeldeVia.Deploy.Equipment left, BeldeVia.Deploy.Equipment right)
            {
                // Subtracting left from right puts higher QualityValue first; for example, left 2
                // and right 4 give 2, so left sorts after right.
                return (int)(right.QualityValue - left.QualityValue);
            }
        }
    }
}
