using UnityEngine;

namespace BeldeVia
{
	/// <summary>
	/// 技能指示器单位（与镜头方向保持一致的箭头）
	/// </summary>
	public class USkillScopeUnitCameraForward : MonoBehaviour {
		/// <summary>
		/// transform
		/// </summary>
		Transform mT ;
		/// <summary>
		/// 临时方向变量，用于oritation同步镜头的y轴方向
		/// </summary>
		Vector3 mDir;
		/// <summary>
		/// 是否已初始化
		/// </summary>
		bool isInit = false ;
		/// <summary>
		/// init is public and guarded so a caller may run it before Start without it running twice.
		/// </summary>
		void Start () {
			init();
		}
		/// <summary>
		/// 初始化
		/// </summary>
		public void init(){
			if( !isInit ){
				isInit = true ;
				mT = transform ;
				mDir = new Vector3 () ;
			}
		}

		public void Update () {
			// Skipped while the camera manager has no camera, leaving the last applied heading.
			if( Singleton<CameraManager>.Instance.Camera )
			{
				// Only yaw is copied; x and z of mDir stay zero, so the arrow stays flat on the
				// ground.
				mDir.y = Singleton<CameraManager>.Instance.Camera.rotation.eulerAngles.y ;
				mT.rotation = Quaternion.Euler(mDir) ;
			}

		}

	}

}
