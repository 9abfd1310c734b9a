/*
 * A single-muzzle weapon that fires from its object's "dummy_gun" transform.
 */
namespace BeldeVia
{
    public class Gun : Weapon
    {
        public Gun(Unit owner, string id) : base(owner, id)
        {
            mEmitter = Helper.Find(mUObject.transform, "dummy_gun", false);
        }
    }
}
