/*
 * Implements a kill-count victory: the level is won once LevelManager's kill count reaches
 * TotalKill. Update refreshes the next-fight arrow and a goal line showing kills against the
 * total, and sets victory when the count is reached. ShowFightPointInfo and HideFightPointInfo
 * turn spawner updating off and on. ShowTip and CloseTip show a remaining-kills prompt at fixed
 * milestones and clear it three seconds later if it is still the shown text.
 */
using BeldeVia.Data;
using UnityEngine;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class VictoryOfTuSha : GameResult
    {
        private VictoryOfTuShaProperty mCurProperty;
        private int mCurKill;
        private bool alreadyshow;

        public VictoryOfTuSha(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            this.mCurProperty = property as VictoryOfTuShaProperty;
            ShowLevelTarget();
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
                return false;

            ShowNextFightPointUI();
            ShowLevelTarget();

            // Uses >= so several kills landing in one frame still trigger victory.
            if (LevelManager.Instance.CurKills >= mCurProperty.TotalKill)
            {
                CurGameResult = EGameResultType.EGRT_Victory;
                GameVictory();
            }


            return true;
        }

        public override void OnDispose()
        {
            mCurKill = 0;
            base.OnDispose();
        }

        public override void ShowFightPointInfo()
        {
            // SpawnerManager stops updating while fight point info is shown. HideFightPointInfo
            // turns it back on, so the two calls must be paired or spawning stays paused.
            SpawnerManager.Instance.SetCanUpdate(false);
        }

        public override void HideFightPointInfo()
        {
            SpawnerManager.Instance.SetCanUpdate(true);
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
            {
                Window<WndCombat>.Instance.HideNextFightPlace();
            }
        }

        public override void ShowLevelTarget()
        {
            if (Window<WndCombat>.Exist)
            {
                string TipOfLeft = string.Empty;
                // For example, with TotalKill 30 and 26 kills, 4 remain, so the count is wrapped
                // in the [ff0000]...[-] colour markup. The line reads as the description followed
                // by 26/30. With 20 kills, 10 remain and the plain number is shown.
                if (mCurProperty.TotalKill - LevelManager.Instance.CurKills <= 5)
                {
                    TipOfLeft = string.Format("[ff0000]{0}[-]", LevelManager.Instance.CurKills);
                }
                else
                {
                    TipOfLeft = LevelManager.Instance.CurKills.ToString();
                }
                string desc = string.Format("{0}  {1}/{2}", Localization.Get(DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString), TipOfLeft, mCurProperty.TotalKill);
                Window<WndCombat>.Instance.SetLevelTarget(Localization.Get("1260002"), desc);
            }
        }

        public void CloseTip(params System.Object[] param)
        {
            // param[0] is the prompt text handed to AddTimer. The prompt is cleared only if the
            // label still shows that exact text, so a newer prompt set in the meantime stays in
            // place.
            string args = param[0].ToString();
            if (args.Equals(Window<WndCombat>.Instance.LabelMessage.text))        //判读是否是当前击杀数禁的提示
            {
                Window<WndCombat>.Instance.SetPromptMessage(string.Empty);
            }
        }

        public void ShowTip()                                      //开始倒计时提示
        {
            // A halfway prompt applies only to totals of 40 or more. With TotalKill 50 it fires at
            // (int)25.0 = 25 kills, showing 25 remaining; with 41 it fires at (int)20.5 = 20
            // kills, showing 21.
            if (mCurProperty.TotalKill >= 40 && LevelManager.Instance.CurKills == (int)(mCurProperty.TotalKill * 0.5f))
            {
                Window<WndCombat>.Instance.SetPromptMessage(string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                // The same text is passed as the timer argument so that CloseTip, after 3 seconds,
                // can compare it with the label.
                TimerManager.Instance.AddTimer(3f, false, 0, CloseTip, string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
            }
            // Further prompts appear at exactly 10, 5, 3 and 1 remaining. Update does not call
            // ShowTip, and calling it twice at the same count repeats the prompt and adds a second
            // timer.
            switch (mCurProperty.TotalKill - LevelManager.Instance.CurKills)
            {
                case 1:
                    Window<WndCombat>.Instance.SetPromptMessage(string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    TimerManager.Instance.AddTimer(3f, false, 0, CloseTip, string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    break;
                case 3:
                    Window<WndCombat>.Instance.SetPromptMessage(string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    TimerManager.Instance.AddTimer(3f, false, 0, CloseTip, string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    break;
                case 5:
                    Window<WndCombat>.Instance.SetPromptMessage(string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    TimerManager.Instance.AddTimer(3f, false, 0, CloseTip, string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    break;
                case 10:
                    Window<WndCombat>.Instance.SetPromptMessage(string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    TimerManager.Instance.AddTimer(3f, false, 0, CloseTip, string.Format(Localization.Get("1420003") + "：{0}", (mCurProperty.TotalKill - LevelManager.Instance.CurKills)));
                    break;
            }
        }
    }
}
