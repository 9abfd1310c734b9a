/*
 * Builds list rows that each show three role slots from a shared string list, and lets a click on
 * a slot ask the owning TestWnd to delete that entry. TestItem maps its row number to three
 * consecutive data indexes and hands each value to a TestItemGrid. Each TestItemGrid looks up its
 * widgets by index suffix and hides itself when its value is null or empty. SetTestItem rebinds
 * the same row object to another row number as the list scrolls or shrinks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class TestItem : WindowItem
    {
        /// <summary>
        /// Each row has exactly three slots; the index arithmetic here and in TestWnd uses the same
        /// width of three.
        /// </summary>
        TestItemGrid[] mGrids = new TestItemGrid[3];

        public override string PrefabName
        {
            get
            {
                return "TestItem";
            }
        }



        public TestItem(WindowBase owner, GameObject parent, string rename, int startIndex, List<string> data) :
            base(owner, parent, rename)
        {
            for (int i = 0; i < 3; ++i)
            {
                // Row startIndex covers data indexes startIndex*3 through startIndex*3+2, so slot
                // 1 of row 2 reads index 7. An index past the end of the list gives null, which
                // hides that slot.
                int index = startIndex * 3 + i;

                mGrids[i] = new TestItemGrid(this, index >= data.Count ? null : data[index], i);
            }

        }

        protected override void OnClicked(GameObject go)
        {
            // Slot buttons are told apart by their GameObject names, whose suffix is the slot
            // number within the row.
            switch (go.name)
            {
                case "Sprite_Bequip_0":
                    Delete(0);
                    break;
                case "Sprite_Bequip_1":
                    Delete(1);
                    break;
                case "Sprite_Bequip_2":
                    Delete(2);
                    break;
                default:
                    break;
            }
        }
        public void SetTestItem( List<string> data, int startIndex)
        {
            for (int i = 0; i < 3; ++i)
            {
                int index = startIndex * 3 + i;

                mGrids[i].SetGrid( index >= data.Count ? null : data[index] );
            }
        }




        public TestWnd testwnd
        {
            get { return mParentWindow as TestWnd; }
        }
        private void Delete(int X)
        {
            // The row number is read back from this item's GameObject name, because a recycled
            // item can show any row. The slot and row numbers are then passed to DeleteGrid as x
            // and y.
            int Y = UILoopDrag.GetItemSerialNum(WndObject.name);
            testwnd.DeleteGrid(X, Y);
        }
    }

    public class TestItemGrid
    {

        TestItem mOwner = null;

        //ID
        string mID = null;
        //父级
        UIWidget mWidgetObj = null;
        //Button
        UISprite mSpriteButton = null;
        //按钮的碰撞器
        BoxCollider mColliderButton = null;
        //星级
        UISprite mStarLevel = null;
        //品阶底
        UISprite mAttributeBg = null;
        //零件类型
        UILabel mWT = null;
        //零件等级
        UILabel mLevel = null;
        UISprite mRoleIcon = null;

        /// <summary>
        /// Widgets are found by name with the slot index appended, so index 1 looks up
        /// Sprite_Bequip_1, Label_Level_1 and so on.
        /// </summary>
        public TestItemGrid(TestItem owner, string id, int index)
        {
            mID = id;
            mOwner = owner;
            mWidgetObj = mOwner.UWidget("Widget_grid_" + index);
            mSpriteButton = mOwner.Sprite("Sprite_Bequip_" + index);
            mColliderButton = mSpriteButton.gameObject.GetComponent<BoxCollider>();
            mStarLevel = mOwner.Sprite("Sprite_Star_" + index);
            mAttributeBg = mOwner.Sprite("Sprite_AttributeBg_" + index);
            mWT = mOwner.Label("Label_WT_" + index);
            mLevel = mOwner.Label("Label_Level_" + index);
            mRoleIcon = mOwner.Sprite("Sprite_RoleIcon_" + index);
            // An empty slot is only hidden here; the constructor never reactivates the widget, and
            // SetGrid does that when needed.
            if (string.IsNullOrEmpty(id))
            {
                mWidgetObj.gameObject.SetActive(false);
            }
            else
            {
                // The role icon sprite name is the id appended to ui_zp_js_, so id 3 selects
                // ui_zp_js_3.
                mRoleIcon.spriteName = "ui_zp_js_" + id;
            }
        }


        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }


        public UIWidget WidgetObj
        {
            get { return mWidgetObj; }
            set { mWidgetObj = value; }
        }
        public UISprite SpriteButton
        {
            get { return mSpriteButton; }
            set { mSpriteButton = value; }
        }
        public BoxCollider ColliderButton
        {
            get { return mColliderButton; }
            set { mColliderButton = value; }
        }
        public UISprite StarLevel
        {
            get { return mStarLevel; }
            set { mStarLevel = value; }
        }

        public UISprite AttributeBg
        {
            get { return mAttributeBg; }
            set { mAttributeBg = value; }
        }
        public UILabel WT
        {
            get { return mWT; }
            set { mWT = value; }
        }
        public UILabel Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        public UISprite RoleIcon
        {
            get { return mRoleIcon; }
            set { mRoleIcon = value; }
        }



        /// <summary>
        /// Reactivates the slot whenever it gets a value, because a recycled row may have been
        /// hidden while it showed a shorter range.
        /// </summary>
        public void SetGrid(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                mWidgetObj.gameObject.SetActive(false);
            }
            else
            {
                mWidgetObj.gameObject.SetActive(true);
                mRoleIcon.spriteName = "ui_zp_js_" + id;
            }
        }

    }
}
