/*
 * Implements a timed condition named TuPo. The level is lost if TotalTime is positive and the
 * accumulated time passes it, and won only when Victory is called from outside Update. Update adds
 * the level's configured buffs to the local player at the start of play and again after each
 * death, refreshes the next-fight arrow and the goal text, and accumulates frame time. On each new
 * whole second, it calls ShowShanHong, which plays an effect, a dialog and a sound every eleventh
 * second.
 */
using BeldeVia.Data;
using UnityEngine;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class VictoryOfTuPo : GameResult
    {
        private VictoryOfTuPoProperty mCurProperty;

        private float mCurTime;

        private int mCurSecond;

        /// <summary>
        /// Starts true so the first playing frame adds the buffs. It is cleared after they are
        /// added and set again when the local player dies, so the buffs are applied once more when
        /// play resumes.
        /// </summary>
        private bool mCanAddBuff = true;

        public VictoryOfTuPo(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            this.mCurProperty = property as VictoryOfTuPoProperty;
            ShowLevelTarget();
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
            {
                // Runs only on frames where the base update stops early.
                if (CurGameResult == EGameResultType.EGRT_LocalPlayerDead)
                {
                    mCanAddBuff = true;
                }
                return false;
            }

            // IsPlaying holds the buffs back until active play, even on frames where the base
            // update lets the update continue.
            if (mCanAddBuff && IsPlaying)
            {
                // The buff IDs come from the current level's Outline entry, looked up by the level
                // ID's string form.
                foreach (var item in DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].BuffID)
                {
                    UnitManager.Instance.LocalPlayer.AddBuff(item);
                }
                mCanAddBuff = false;
            }
            ShowNextFightPointUI();
            ShowLevelTarget();

            mCurTime += fTick;
            // For example, mCurTime going from 10.98 to 11.01 truncates to 11, which differs from
            // the stored 10, so ShowShanHong runs for second 11. It runs at most once per frame,
            // so a frame longer than a second skips the seconds in between.
            if ((int)mCurTime != mCurSecond)
            {
                mCurSecond = (int)mCurTime;
                ShowShanHong();
            }

            // A TotalTime of 0 or less disables the time limit. mCurTime is the sum of fTick
            // values, so TotalTime is in the same unit.
            if (mCurProperty.TotalTime > 0 && mCurTime > mCurProperty.TotalTime)
                CurGameResult = EGameResultType.EGRT_Lose;
            return true;
        }

        public override void OnDispose()
        {
            mCurTime = 0;
            base.OnDispose();
        }

        private void ShowShanHong()
        {
            // Fires on seconds 11, 22, 33 and so on. Second 0 never triggers it, because
            // mCurSecond starts at 0 and this runs only when the second changes.
            if (mCurSecond % 11 == 0)
            {
                // The effect is attached under the UI root. EffectHitHandler is passed in as its
                // callback and destroys the effect it is given.
                UEffectManager.Instance.PlayEffect("Effect_shanhongxintiao", UIManager.Instance.UIRoot, 1.5f,
                    EffectHitHandler);
                Window<WndCombat>.Instance.ShowDialog();
                AudioManager.Instance.Play("Audio_Heart", 3);
            }
        }

        public void EffectHitHandler(UEffect effect)
        {
            UEffectManager.Instance.DestroyEffect(effect);
        }

        /// <summary>
        /// Update never sets victory itself, so this public method is the only path to winning in
        /// this class.
        /// </summary>
        public void Victory()
        {
            CurGameResult = EGameResultType.EGRT_Victory;
            GameVictory();
        }

        public override void ShowNextFightPointUI()
        {
            Spawner spawner = SpawnerManager.Instance.GetNextFightSpawner();
            if (Window<WndCombat>.Exist && spawner != null)
            {
                Vector3 start = Camera.main.WorldToScreenPoint(spawner.CurProperty.SpawnProperty.SpawnPosition);
                if (start.z < 0)
                {
                    start.x *= -1f;
                    start.y *= -1f;
                }
                start.z = 0;
                Vector3 end = Camera.main.WorldToScreenPoint(UnitManager.Instance.LocalPlayer.Position);
                end.z = 0;

                Window<WndCombat>.Instance.ShowNextFightPlace((start - end).normalized);
            }
        }

        public override void HideNextFightPointUI()
        {
            if (Window<WndCombat>.Exist)
                Window<WndCombat>.Instance.HideNextFightPlace();
        }

        public override void ShowLevelTarget()
        {
            if (Window<WndCombat>.Exist)
            {
                string desc = DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString;
                Window<WndCombat>.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(desc));
            }
        }
    }
}
