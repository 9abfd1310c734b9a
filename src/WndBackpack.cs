/*
 * Builds and maintains the backpack window's equipment slots. InitBackpack reads the game data
 * manager's equipment backpack. It splits each amount into stacks no larger than the equipment's
 * stack number and creates one ItemBackpack per stack, all parented to allGrid. Tab buttons hide
 * or show slots by their trimmed Type string, and SortItems keeps the list order and the grid's
 * sibling order in step. UpdateEquipment applies gains and losses by filling or draining stacks
 * and recursing on any remainder, while removed slots go to a queue that GenerateBackpackItem
 * reuses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 背包界面
    /// </summary>
    public class WndBackpack : Window<WndBackpack>
    {
        /// <summary>
        ///  背包窗口类型
        /// </summary>
        private enum EBackpackTabType
        {
            None,
            All,
            EquipParts,
            Equip,
        }
        private EBackpackTabType curTabType = EBackpackTabType.None;

        /// <summary>
        /// Every slot currently in the grid, visible or hidden; tab filtering only toggles
        /// visibility, so this list always holds the full backpack.
        /// </summary>
        private List<ItemBackpack> allTabItems = new List<ItemBackpack>();

        /// <summary>
        /// Deactivated slots taken out by RemoveBackpackItem, kept for reuse instead of being
        /// destroyed.
        /// </summary>
        private Queue<ItemBackpack> cacheList = new Queue<ItemBackpack>();

        private UIGrid allGrid;
        private UIGrid equipPartsGrid;
        private UIGrid equipGrid;

        private UIScrollView mScrollView_allGrid;

        public override string PrefabName
        {
            get
            {
                return "WndBackpack";
            }
        }

        protected override bool OnOpen()
        {
            // The widgets must be looked up before InitBackpack, which repositions allGrid and
            // resets this scroll view.
            mScrollView_allGrid = ScrollView("ScrollView_All");
            allGrid = Grid("Grid_All");
            equipPartsGrid = Grid("Grid_Equipparts");
            equipGrid = Grid("Grid_Equip");
            InitBackpack(); 
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            // Each slot is detached from the grid before being destroyed, then the pooled slots
            // are destroyed, and both collections are emptied so a later open rebuilds everything
            // from the data manager.
            foreach (ItemBackpack item in allTabItems)
            {
                if (item.WndObject)
                {
                    allGrid.RemoveChild(item.WndObject.transform);
                    item.Destroy();
                }
            }
            allTabItems.Clear();

            foreach (ItemBackpack item in cacheList)
            {
                if (item.WndObject)
                {
                    item.Destroy();
                }
            }
            cacheList.Clear();
            return base.OnClose();
        }

        protected override bool OnShow()
        {
            SortItems();
            
            // The main window's award widget is hidden while the backpack is shown and reactivated
            // in OnHide.
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
            return base.OnShow();
        }

        protected override bool OnHide()
        {
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            return base.OnHide();
        }

        protected override void OnDispose()
        {
            allTabItems.ForEach(item => item.Dispose());
            base.OnDispose();
        }

        protected override void OnPressed(GameObject go, bool state)
        {
            base.OnPressed(go, state);

            // Dispatch is by the pressed object's name; names not listed here fall through with no
            // effect.
            switch (go.name)
            {
                case "Button_close":
                    Hide();
                    break;
                case "Button_Tab_All":
                    UpdateTabState(EBackpackTabType.All);
                    break;
                case "Button_Tab_Equip":
                    UpdateTabState(EBackpackTabType.Equip);
                    break;
                case "Button_Tab_EquipParts":
                    UpdateTabState(EBackpackTabType.EquipParts);
                    break;
            }
        }

        private void UpdateTabState(EBackpackTabType eBackpackTabType)
        {
            // Type codes compared with the entity's trimmed Type: "0" shows every slot, "1" equip
            // parts, "2" equipment.
            string type = "0";
            if (curTabType == eBackpackTabType)
                return;

            switch (eBackpackTabType)
            {
                case EBackpackTabType.EquipParts:
                    type = "1";
                    break;

                case EBackpackTabType.Equip:
                    type = "2";
                    break;

                default:
                    type = "0";
                    break;
            }

            foreach (ItemBackpack item in allTabItems)
            {
                var itemType = item.Entity.Type.Trim();
                // Example: on the Equip tab a slot whose Type is " 2 " trims to "2" and stays
                // visible, while a "1" slot is hidden.
                item.SetVisible(type == "0" ? true : itemType == type);
            }
            // Smoothing is turned off so the grid snaps to its new layout, then turned back on for
            // later changes.
            allGrid.animateSmoothly = false;
            allGrid.Reposition();
            mScrollView_allGrid.ResetPosition();
            allGrid.animateSmoothly = true;
            
        }

        /// <summary>
        /// 初始化所有的背包物品
        /// </summary>
        public void InitBackpack()
        {
            allTabItems = new List<ItemBackpack>();
            List<EquipmentDataEntity> itemList = new List<EquipmentDataEntity>();
            Dictionary<string, int> eqList = Singleton<GameDataManager>.Instance.EquipmentBackpack;
            foreach (var v in eqList)
            {
                // Keys have the form "id|growthLevelId"; the second part is parsed as a uint, so a
                // key without '|' or with a non-numeric second part throws.
                string[] ids = v.Key.Split(new char[] { '|' });
                EquipmentDataEntity entity = new EquipmentDataEntity(ids[0], uint.Parse(ids[1]), v.Value);
                itemList.Add(entity);
            }

            foreach (var entity in itemList)
            {
                // Example with StackNumber 10: amount 25 gives divPack 2 and cutPack 5, so slots
                // of 10, 10 and 5; amount 20 gives two slots of 10 and no remainder slot; amount 8
                // keeps the original entity as one slot.
                int maxSpack = (int)entity._Equipment.StackNumber;
                if (entity.Amount > maxSpack)
                {
                    int divPack = entity.Amount / maxSpack;
                    int cutPack = entity.Amount % maxSpack;
                    for (int i = 0; i < divPack; i++)
                    {
                        EquipmentDataEntity tempEntity = new EquipmentDataEntity(entity.ID,
                            entity._Equipment_Groth_Lv.ID, maxSpack);
                        GenerateBackpackItem(tempEntity);
                    }

                    if (cutPack != 0)
                    {
                        EquipmentDataEntity tempEntity = new EquipmentDataEntity(entity.ID,
                            entity._Equipment_Groth_Lv.ID, cutPack);
                        GenerateBackpackItem(tempEntity);
                    }
                }
                else
                {
                    GenerateBackpackItem(entity);
                }
            }

            SortItems();

            // Applying the All tab here makes every newly built slot visible.
            UpdateTabState(EBackpackTabType.All);
        }

        private void SortItems()
        {
            // The list is sorted by the keys quality, star, fightPoint and level, in that order.
            // Each transform is then moved to the end in list order, so the sibling order matches
            // the list and Reposition lays the slots out sorted.
            BagCompare.Sort(allTabItems, new string[] { "quality:great",  "star:great", "fightPoint:great", "level:great", });
            foreach (ItemBackpack item in allTabItems)
            {
                item.WndObject.transform.SetAsLastSibling();
            }

            allGrid.animateSmoothly = false;
            allGrid.Reposition();
            mScrollView_allGrid.ResetPosition();
            allGrid.animateSmoothly = true;
        }

        public void UpdateEquipment(string resId, uint equiplvid, int num)
        {
            // This entity has an amount of 1 and is only used to read StackNumber for this id and
            // growth level.
            EquipmentDataEntity tempEntity = new EquipmentDataEntity(resId, equiplvid, 1);

            // 查找第一个小于最大值
            ItemBackpack item_need_change = allTabItems.Find(_item => _item.Entity.ID.Equals(resId) 
                                                                && _item.Entity._Equipment_Groth_Lv.ID == equiplvid &&
                                                                !(_item.ItemAmount == tempEntity.StackNumber));

            // A positive num adds items and a negative num removes them. Zero takes the removal
            // branch, where it leaves the amount unchanged.
            if (num > 0)
            {

                // 没找到 说明背包没有这个物品 , 创建新的 ItemBackpack
                bool newItem = item_need_change == null ? true : false;

                if (newItem)
                {
                    int maxSpack = (int)tempEntity.StackNumber;
                    EquipmentDataEntity tempEntityNumber = new EquipmentDataEntity(resId, equiplvid, num > maxSpack ? maxSpack : num);
                    // A gain with no non-full stack fills a new slot up to the stack size, and any
                    // remainder goes to a recursive call.
                    GenerateBackpackItem(tempEntityNumber);
                    if (num > maxSpack)
                    {
                        UpdateEquipment(resId, equiplvid, num - maxSpack);
                    }
                }else{
                    // Example with StackNumber 10: a slot holding 7 and num 5 give offcounts 3.
                    // The slot is filled to 10 and the call recurses with 2, which finds no
                    // non-full stack and creates a new slot of 2.
                    int offcounts = (int)tempEntity.StackNumber - item_need_change.ItemAmount;

                    if (num > offcounts)
                    {
                        item_need_change.UpdateItemCount(offcounts);
                        UpdateEquipment(resId, equiplvid, num - offcounts);
                    }else{
                        item_need_change.UpdateItemCount(num);
                    }  
                }
            }
            else
            {
                // A removal prefers the first non-full stack and otherwise falls back to the last
                // matching slot.
                bool resultIsExists = true;
                if (item_need_change == null)
                {
                    item_need_change = allTabItems.FindLast(_item=> _item.Entity.ID.Equals(resId) && _item.Entity._Equipment_Groth_Lv.ID == equiplvid);
                }

                int itemAmout = item_need_change.ItemAmount;
                // Example: a slot holding 3 and num -5 gives -2. The slot is drained by 3, it is
                // removed when UpdateItemCount returns false, and the call recurses with -2 on
                // another stack.
                if (itemAmout + num >= 0)
                {
                    resultIsExists = item_need_change.UpdateItemCount(num);
                    if (!resultIsExists)
                    {
                        RemoveBackpackItem(item_need_change);
                    }
                }
                else
                {
                    resultIsExists = item_need_change.UpdateItemCount(-itemAmout);
                    if (!resultIsExists)
                    {
                        RemoveBackpackItem(item_need_change);
                    }
                    UpdateEquipment(resId, equiplvid, itemAmout + num);
                }
            }

            // This runs after every level of recursion, so one call may sort several times.
            SortItems();
        }

        private ItemBackpack GetCacheBackpackItem()
        {
            // Pooled slots are reused first, and a new one is created only when the queue is
            // empty.
            if (cacheList.Count > 0)
                return cacheList.Dequeue();

            ItemBackpack item = new ItemBackpack(this, allGrid.gameObject, null);

            return item;
        }

        private void GenerateBackpackItem(EquipmentDataEntity entity)
        {
            ItemBackpack item = GetCacheBackpackItem();
            item.SetItemData(entity);
            // Pooled slots were deactivated on removal, so each one is reactivated here after its
            // data is set.
            item.WndObject.SetActive(true);
            allTabItems.Add(item);
        }

        private void RemoveBackpackItem(ItemBackpack bpItem)
        {
            // The slot is detached, deactivated, pooled and dropped from the list. Its GameObject
            // survives for reuse and is destroyed only by OnClose.
            allGrid.RemoveChild(bpItem.WndObject.transform);
            bpItem.WndObject.SetActive(false);
            cacheList.Enqueue(bpItem);
            allTabItems.Remove(bpItem);
        }
    }
}
