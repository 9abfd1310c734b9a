/*
 * Base check of a level's outcome, run each frame through Update. It waits until a local player
 * exists. On the first such frame outside teach levels, it opens the dialogue window once. It
 * records a LocalPlayerDead result when that player dies, and it hides the next-fight-point UI
 * once no fight spawner is left. Subclasses call TargetIsDead to set a Victory result and override
 * the empty UI hooks. The result starts at Continue and can also be set from outside through
 * CurGameResult.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// 关卡结果检测的基类:没有本地玩家时不检测,本地玩家死亡时报告死亡
    /// </summary>
    public class GameResult
    {
        protected ELevelType mLevelType;
        protected GameResultProperty mProperty;
        private EGameResultType mCurGameResult = EGameResultType.EGRT_Continue;
        /// <summary>
        /// 开场对话只放一次
        /// </summary>
        private bool mBeginTalked;

        public GameResult(ELevelType leveltype, GameResultProperty property)
        {
            mLevelType = leveltype;
            mProperty = property;
        }

        public EGameResultType CurGameResult
        {
            get { return mCurGameResult; }
            set { mCurGameResult = value; }
        }

        protected bool IsPlaying
        {
            get
            {
                LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
                // True only while the result is still Continue and a live local player exists, so
                // it stays false after a victory or a death has been recorded.
                return mCurGameResult == EGameResultType.EGRT_Continue && lp != null && !lp.IsDead;
            }
        }

        public virtual bool Update(float fTick)
        {
            LocalPlayer lp = Singleton<UnitManager>.Instance.LocalPlayer;
            // False means there is no live local player this frame; true means the level goes on.
            if (lp == null)
                return false;

            // 第一次有本地玩家时开始开场对话,对话结束后显示准备倒计时
            if (!mBeginTalked && mLevelType != ELevelType.ELT_Teach && Window<WndDialogue>.Exist)
            {
                // The flag is set before showing, so the dialogue opens at most once; if the
                // window does not exist yet, the check repeats next frame. The list passed is
                // empty.
                mBeginTalked = true;
                Window<WndDialogue>.Instance.SetDialogueInfo(new List<Deploy.DialogueInfo>());
                Window<WndDialogue>.Instance.ShowDialogue(true);
            }

            if (lp.IsDead)
            {
                // This overwrites any earlier result, including a Victory set by a subclass.
                mCurGameResult = EGameResultType.EGRT_LocalPlayerDead;
                return false;
            }

            if (Singleton<SpawnerManager>.Instance.GetNextFightSpawner() == null)
                HideNextFightPointUI();
            return true;
        }

        protected void GameVictory()
        {
            HideNextFightPointUI();
        }

        /// <summary>
        /// 有ID时:该类型该ID的单位在本关死过即胜利;没有ID时:该类型没有活着的单位即胜利
        /// </summary>
        protected void TargetIsDead(Unit.EUnitType type, string id)
        {
            bool dead;
            if (!string.IsNullOrEmpty(id))
            {
                // With an id, the check is whether such a unit has died during the level, even if
                // others of that type still live.
                dead = Singleton<UnitManager>.Instance.HasDead(type, id);
            }
            else
            {
                // Without an id, the default is dead: an empty unit list, or one with no unit of
                // this type, gives Victory at once. Example: two enemies with one alive gives
                // false; both dead gives Victory.
                dead = true;
                foreach (var unit in Singleton<UnitManager>.Instance.UnitList)
                {
                    if (unit.UnitType == type && !unit.IsDead)
                    {
                        dead = false;
                        break;
                    }
                }
            }
            if (dead)
            {
                mCurGameResult = EGameResultType.EGRT_Victory;
                GameVictory();
            }
        }

        public virtual void OnDispose()
        {
            mProperty = null;
        }

        public virtual void ShowNextFightPointUI() { }
        public virtual void HideNextFightPointUI() { }
        public virtual void ShowLevelTarget() { }
        public virtual void ShowFightPointInfo() { }
        public virtual void HideFightPointInfo() { }
    }
}
