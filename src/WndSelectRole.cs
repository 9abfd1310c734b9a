/*
 * Role selection window that switches between two roles and requests the start of play. OnOpen
 * finds the scene background renderer by object name, loads both background textures and binds the
 * sprites, with the first role's sprite shown. Each role button sends a SelectRole message
 * carrying its ID, then restyles the info and name sprites and swaps the background texture. The
 * start button sends EnterPlay.
 */
using UnityEngine;
namespace BeldeVia
{
	/// <summary>
	/// 选择角色窗口
	/// </summary>
	public sealed class WndSelectRole : Window<WndSelectRole> {

		private UISprite mSelectRole01;
		private UISprite mSelectRole02;
		private UISprite mSelectRoleInfo;
		private Texture mBg_Boy;
		private Texture mBg_Girl;
		private Renderer mSceneBgRender;
		private UISprite mRoleName;

		public WndSelectRole(){
		}

		public override string PrefabName {
			get {
				return "WndSelectRole";
			}
		}

		protected override bool OnOpen()
		{
			// Found in the scene by name rather than among the window's children. Its material's
			// main texture is replaced on each role click.
			mSceneBgRender = GameObject.Find ("Beijing").GetComponent<Renderer>();	//背景
			mBg_Boy =Singleton<ResourceManager>.Instance.LoadAsset<Texture>("texture/bg_b") ;
			mBg_Girl =Singleton<ResourceManager>.Instance.LoadAsset<Texture>("texture/bg_g");

			mSelectRole01 = Sprite ("Sprite_Select_Role_01");
			mSelectRole02 = Sprite ("Sprite_Select_Role_02");
			mSelectRole01.gameObject.SetActive (true);
			mSelectRole02.gameObject.SetActive (false);
			mSelectRoleInfo = Sprite ("Sprite_Role_Info");

			mRoleName = Sprite("Sprite_RoleName");
			return true;
		}

		protected override bool OnClose ()
		{
			mSceneBgRender = null;
			mBg_Boy = null;
			mBg_Girl = null;
			mSelectRole01 = null;
			mSelectRole02 = null;
			mSelectRoleInfo = null;
			mRoleName = null;
			return true;
		}

		/// <summary>
		/// Both role cases send the ID before updating visuals. Role "1" pairs with the bg_b
		/// texture and "SelectRole_bg_1"; role "2" pairs with bg_g and "SelectRole_bg_2".
		/// </summary>
		protected override void OnClicked (GameObject go)
		{
			switch (go.name) {
			case "Button_SelectRoleStart":
                Message msg = new Message("EnterPlay");
				Singleton<MsgManager>.Instance.SendMessage(msg);
				break;
			case "Button_SelectMan":
				SelectRole("1");
				mSelectRole01.gameObject.SetActive (true);
				mSelectRole02.gameObject.SetActive (false);
				mSelectRoleInfo.spriteName = "SelectRole_bg_1";	
				mSceneBgRender.material.mainTexture = mBg_Boy;
				mRoleName.spriteName = "SelectRole_aiketa";
				break;
			case "Button_SelectWoman":
				SelectRole("2");
				mSelectRole01.gameObject.SetActive (false);
				mSelectRole02.gameObject.SetActive (true);
				mSelectRoleInfo.spriteName = "SelectRole_bg_2";
				mSceneBgRender.material.mainTexture = mBg_Girl;
				mRoleName.spriteName = "SelectRole_blmj";
				break;
			case "Button_Role_03":
				break;
			}
		}

		/// <summary>
		/// The ID travels as a string argument named "ID" on the message, not as a number.
		/// </summary>
		private void SelectRole(string resID)
		{
			Message msg = new Message("SelectRole");
			msg.AddArg("ID", resID);
			Singleton<MsgManager>.Instance.SendMessage (msg);
		}
	}
}
