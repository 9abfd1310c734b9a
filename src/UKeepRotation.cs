using UnityEngine;

namespace BeldeVia
{
	/// <summary>
	/// 保持旋转
	/// </summary>
	public class UKeepRotation : MonoBehaviour {
		/// <summary>
		/// 当前的旋转欧拉角
		/// </summary>
		Quaternion mRotation ;
		/// <summary>
		/// 想要的旋转欧拉角
		/// </summary>
		public Vector3 mRotationEuler = new Vector3() ;
		/// <summary>
		/// The target is converted once here, so editing mRotationEuler after Start has no effect.
		/// </summary>
		void Start(){
			mRotation = Quaternion.Euler(mRotationEuler);
		}
		/// <summary>
		/// Reapplied every frame so parent rotation or animation cannot change the world rotation.
		/// </summary>
		void Update () {
			if( transform.rotation != mRotation ){
				transform.rotation = mRotation ;
			}
		}
	}
}
