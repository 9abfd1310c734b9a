/*
 * Gives a window access to one unlock row's description label and the GameObject of its finish
 * label.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemPropDeblock : WindowItem
    {
        private UILabel mLabelDescribe;
        private GameObject mObjFinish;

        public ItemPropDeblock(WindowBase owner, GameObject parent, string rename)
            :base(owner, parent, rename)
        {
            mLabelDescribe = Label("Label_Describe");
            // Only the finish label's GameObject is kept, so callers can show or hide it as a
            // whole.
            mObjFinish = Label("Label_Finish").gameObject;
        }

        public override string PrefabName
        {
            get { return "ItemPropDeblock"; }
        }

        public UILabel LabelDescribe
        {
            get { return mLabelDescribe; }
            set { mLabelDescribe = value; }
        }
        
        public GameObject ObjFinish
        {
            get { return mObjFinish; }
            set { mObjFinish = value; }
        }
    }
}
