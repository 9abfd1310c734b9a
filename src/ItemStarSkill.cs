/*
 * Shows a star-skill row's star level, its description and a label that switches between two fixed
 * activation texts, set through SetDescribe.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemStarSkill : WindowItem
    {
        private UILabel mLabelDescribe;
        private UILabel mLabelStarLv;
        private UILabel mLabelActive;
        public ItemStarSkill(WindowBase owner, GameObject parent, string rename)
            :base(owner, parent, rename)
        {
            mLabelDescribe = Label("Label_Describe");
            mLabelStarLv = Label("Label_StarLv");
            mLabelActive = Label("Label_Active");
        }

        public override string PrefabName
        {
            get { return "ItemStarSkill"; }
        }


        public void SetDescribe(int starLv,string describe,bool isActive)
        {
            mLabelStarLv.text = starLv.ToString();
            mLabelDescribe.text = describe;
            // Only the status text changes here; the other two labels take the given values as
            // they are.
            if (isActive)
            {
                mLabelActive.text = "已激活";
            }
            else
            {
                mLabelActive.text = "未激活";
            }
        }
    }
}
