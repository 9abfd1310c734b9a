/*
 * Builds a two-muzzle weapon: the right emitter is found on the weapon's own object, and a second
 * instance of the attribute prefab is parented under the owner's left gun bone to supply the left
 * emitter. Bind and UnBind show and hide that left copy after the base call, and disposal destroys
 * it before base cleanup.
 */
namespace BeldeVia
{
    using UnityEngine;

    public class DoubleGun : Weapon
    {
        Transform mLeftEmitter;
        Transform mRightEmitter;
        GameObject mLeftObject;

        public DoubleGun(Unit owner, string id) : base(owner, id)
        {
            mRightEmitter = Helper.Find(UObject.transform, "dummy_gun", false);

            GameObject prefab = Singleton<ResourceManager>.Instance.LoadGameObject(mAttrib.Prefab) as GameObject;
            mLeftObject = Object.Instantiate<GameObject>(prefab); 
            // The left copy hangs from the owner's "Root_L_Gun" transform, so it follows that
            // bone.
            Transform left = Helper.Find(mOwner.UObject, "Root_L_Gun", false);
            Helper.AddChild(mLeftObject, left.gameObject);
            mLeftEmitter = Helper.Find(mLeftObject.transform, "dummy_gun", false);
        }

        protected override void OnDispose()
        {
            if (mLeftEmitter != null)
            {
                // Fields are nulled after destruction, so a repeated dispose skips these steps.
                Object.Destroy(mLeftEmitter.parent.gameObject);
                mLeftEmitter = null;
            }
            if (mLeftObject != null)
            {
                Object.Destroy(mLeftObject);
                mLeftObject = null;
            }
            base.OnDispose();
        }
        
        public override void Bind()
        {
            base.Bind();
            mLeftObject.SetActive(true);
        }

        public override void UnBind()
        {
            base.UnBind();
            mLeftObject.SetActive(false);
        }
    }
}
