/*
 * The endless-mode window. On open it binds its widgets and a looping drag list. On show it
 * displays the current player model, loadout, fight point and remaining entry count. The Fight
 * button starts the recorded endless level. The ranking panel is filled only by UpdateRank, which
 * writes the player's own entry and rebuilds the row items from EndlessRankManager's player list.
 * RankingItemsDragChange is assigned as the drag list's item-change handler and refills a row from
 * the player at a given data index. Rows are destroyed on hide and close, so the list stays empty
 * after each hide until UpdateRank runs again.
 */
using System.Collections.Generic;

using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 无尽模式窗口
    /// </summary>
    public sealed class WndEndless : Window<WndEndless>
    {
        #region 窗口UI物体对象
        //主界面
        private UISprite mSpriteHead;
        private UISprite mSpritePrimary;
        private UISprite mSpriteSecondary;
        private UISprite mSpriteProp;
        private UILabel mLabelFightPoint;
        //排行榜界面
        private UISprite mSpriteRanking;
        private UILabel mLabelRanking;
        private UISprite mSpritePHead;
        private UILabel mLabelPlayerName;
        private UILabel mLabelPlayerWave;
        private UILabel mLabelPlayerFightPoint;
        private UILabel mLabelIntegral;
        //无尽进入次数
        private UILabel mLabelNum;
        //排行列表
        private UILoopDrag mLoopDragRanking;
        #endregion

        /// <summary>
        /// Row items owned by this window. CreateRankingItems fills this list and
        /// DestroyRankingItems empties it.
        /// </summary>
        private List<WindowItem> mRankLists = new List<WindowItem>();

	    public override string PrefabName { get { return "WndEndless"; } }

        protected override bool OnOpen ()
        {
            mSpriteHead = Sprite("Sprite_Head");
            mSpritePrimary = Sprite("Sprite_Primary");
            mSpriteSecondary = Sprite("Sprite_Secondary");
            mSpriteProp = Sprite("Sprite_Prop");
            mLabelFightPoint = Label("Label_FightPoint");

            mSpriteRanking = Sprite("Sprite_Ranking");
            mLabelRanking = Label("Label_Ranking");
            mSpritePHead = Sprite("Sprite_PHead");
            mLabelPlayerName = Label("Label_PlayerName");
            mLabelPlayerWave = Label("Label_PlayerWave");
            mLabelPlayerFightPoint = Label("Label_PlayerFightPoint");
            mLabelIntegral = Label("Label_Integral");

            mLabelNum = Label("Label_Num");

            mLoopDragRanking = LoopDrag("LoopDrag_Ranking");
            // Assigned here in OnOpen, ahead of any UpdateRank call, so the handler is in place
            // before Init hands the rows to the control.
            mLoopDragRanking.onItemDragChange = RankingItemsDragChange;

	        return true;
	    }

	    protected override bool OnClose ()
	    {
            // DestroyRankingItems clears the list, so running it after OnHide has already done so
            // only iterates an empty list.
            DestroyRankingItems();
	        return true;
	    }

        protected override bool OnShow()
        {
            // The model is shown under the key "WndEndlessPlayer", and OnHide hides that same key,
            // so the two strings must match.
            Singleton<ModelViewer>.Instance.ShowCurPlayer("WndEndlessPlayer", true);

            SetPlayerAssemblyInfo();
            SetPlayerFightPointInfo();

            SetEndlessCount();

            return true;
        }

        protected override bool OnHide()
        {
            Singleton<ModelViewer>.Instance.Hide("WndEndlessPlayer"); 

            DestroyRankingItems();
           
            return true;
        }

        // 事件函数列表
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Fight":
                    StartFight();
                    break;
                default:
                    break;
            }
        }
        #region 按钮的回调
        private void StartFight()
        {
            // The level comes from CareerManager's endless record. It is stored in
            // Data.Global.LevelName and then passed to StartLevel with the fight-start callback.
            Data.Global.LevelName = Singleton<CareerManager>.Instance.EndlessLevelRecord.level;
            Singleton<SettleAccountManager>.Instance.StartLevel(Data.Global.LevelName, Data.Global.StartFightCallback);
        }
        #endregion

        #region 玩家主界面的UI的更新
        private void SetPlayerAssemblyInfo()
        {
            mSpriteHead.spriteName = Data.Global.Player.AvatarIcon;
            mSpritePrimary.spriteName = Data.Global.PriWeapon.BagIcon;
            mSpriteSecondary.spriteName = Data.Global.SecWeapon.BagIcon;
            // The strategic prop is optional. Without one, its slot is hidden rather than left
            // showing an earlier icon.
            if(Data.Global.StrategicProp != null)
            {
                mSpriteProp.gameObject.SetActive(true);
                mSpriteProp.spriteName = Data.Global.StrategicProp.BagIcon;
            }
            else
            {
                mSpriteProp.gameObject.SetActive(false);
            }
        }

        private void SetPlayerFightPointInfo()
        {
            mLabelFightPoint.text = Singleton<AccountDataManager>.Instance.FightPoint.ToString();
        }

        private void SetEndlessCount()
        {
            mLabelNum.text = Singleton<AccountDataManager>.Instance.RemainEndlessCount.ToString();
        }
        #endregion

        #region 角色排行榜的UI的更新
        /// <summary>
        /// 设置玩家的排行榜信息
        /// </summary>
        /// <param name="playerss"></param>
        private void SetPlayerRankingInfo( PlayerSnapshot playerss )
        {
            // Fills the window's own ranking row with the same layout as ItemEndlessRanking, but
            // without the null check or background striping, so it expects a non-null snapshot.
            mSpritePHead.spriteName = playerss.avatarIcon;
            mLabelPlayerName.text = playerss.name;
            mLabelPlayerWave.text = playerss.maxWave.ToString();
            mLabelPlayerFightPoint.text = playerss.fightPoint.ToString();
            mLabelIntegral.text = playerss.score.ToString();
            // The top three ranks show sprite "ui_wj_ph_" plus the rank, e.g. rank 1 gives
            // "ui_wj_ph_1". Higher ranks show the formatted number.
            if(playerss.ranking <= 3)
            {
                mLabelRanking.gameObject.SetActive(false);
                mSpriteRanking.gameObject.SetActive(true);
                mSpriteRanking.spriteName = "ui_wj_ph_" + playerss.ranking;
            }
            else
            {
                mLabelRanking.gameObject.SetActive(true);
                mSpriteRanking.gameObject.SetActive(false);

				mLabelRanking.text =UIHelper.SetStaticFigure(playerss.ranking, "MN");
            }
        }

        /// <summary>
        ///  创建角色的排行榜信息列表
        /// </summary>
        private void CreateRankingItems( List<PlayerSnapshot> Players )
        {
            // Always builds mDisplayCount + 1 rows, whatever the player count. For example, with
            // mDisplayCount 5 and 3 players, rows 0 to 2 get players and rows 3 to 5 start hidden
            // through a null snapshot.
            for ( int i = 0; i < mLoopDragRanking.mDisplayCount + 1; ++i)
            {
                ItemEndlessRanking item;
                if ( i >= Players.Count)
                {
                    item = new ItemEndlessRanking(this, mLoopDragRanking.gameObject, null);
                }
                else
                {
                    item = new ItemEndlessRanking(this, mLoopDragRanking.gameObject, null, Players[i]);
                }
                mRankLists.Add(item);
            }

            // The control receives every row built above, together with the real number of players
            // rather than the row count.
            mLoopDragRanking.Init(mRankLists, Players.Count);
        }
        /// <summary>
        /// 销毁角色排行榜的信息列表
        /// </summary>
        private void DestroyRankingItems()
        {
            foreach (WindowItem item in mRankLists)
            {
                item.Destroy();
            }

            // Clearing the list after destroying the items keeps later calls from destroying the
            // same items again.
            mRankLists.Clear();
        }

        private void RankingItemsDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemEndlessRanking itemranking = item as ItemEndlessRanking;
            // Rows that are not ItemEndlessRanking are ignored.
            if (itemranking == null) 
            {
                return;
            }
            // dataIndex indexes EndlessRankManager's Players list directly, so it must be a valid
            // index into that list.
            itemranking.SetPlayerRankingInfo(Singleton<EndlessRankManager>.Instance.Players[dataIndex]);
        }
        #endregion

        /// <summary>
        /// 刷新排行榜
        /// </summary>
        public void UpdateRank()
        {
            // The own entry is written first, then all rows are replaced. Destroying before
            // creating keeps mRankLists from growing across refreshes.
            SetPlayerRankingInfo(Singleton<EndlessRankManager>.Instance.Self);
            DestroyRankingItems();
            CreateRankingItems(Singleton<EndlessRankManager>.Instance.Players);
        }
    }
}
