/*
 * Implements a survival victory: the level is won once LevelManager's playing time reaches the
 * configured SurvivalTime. Each Update, after the base GameResult.Update lets play continue, it
 * refreshes the next-fight arrow and the goal text and shows a countdown prompt during the last
 * ten seconds. When the time is reached, it shows a final prompt, sets the result to victory and
 * calls GameVictory.
 */
using BeldeVia.Data;
using UnityEngine;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class VictoryOfChallenge : GameResult
    {
        private VictoryOfChallengeProperty mCurProperty;
        private float mCurTime;
        /// <summary>
        /// Holds the last whole-second remainder shown in the countdown. Starting at 10 means a
        /// remainder of exactly 10.0 shows nothing, and the first prompt appears once the remainder
        /// truncates below 10.
        /// </summary>
        private int mresidueTime=10;

        public VictoryOfChallenge(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            this.mCurProperty = property as VictoryOfChallengeProperty;
            ShowLevelTarget();
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
                return false;

            ShowNextFightPointUI();
            ShowLevelTarget();

            // For example, with SurvivalTime 60 and playing time 50.3, the remainder 9.7 truncates
            // to 9. That differs from the stored 10, so the prompt shows 10. It then changes once
            // per whole second, down to 1 when the remainder lies between 0 and 1.
            if (mCurProperty.SurvivalTime - LevelManager.Instance.CurPlayingTime <= 10f
                && (int)(mCurProperty.SurvivalTime - LevelManager.Instance.CurPlayingTime) != mresidueTime)
            {
                mresidueTime = (int)(mCurProperty.SurvivalTime - LevelManager.Instance.CurPlayingTime);
                // The localized text has its $ replaced by the count. Adding 1 rounds the shown
                // number up, so 9.7 seconds left reads as 10.
                Window<WndCombat>.Instance.SetPromptMessage(Localization.Get("1420004").Replace("$", (mresidueTime+1).ToString()));
            }

            // Uses >= so a frame that jumps past the exact time still counts as surviving.
            if (LevelManager.Instance.CurPlayingTime >= mCurProperty.SurvivalTime)
            {
                Window<WndCombat>.Instance.SetPromptMessage(Localization.Get("1420005"));
                CurGameResult = EGameResultType.EGRT_Victory;
                GameVictory();
            }
            return true;

        }

        public override void OnDispose()
        {
            base.OnDispose();
        }

        public override void ShowNextFightPointUI()
        {
            Spawner spawner = SpawnerManager.Instance.GetNextFightSpawner();
            if (Window<WndCombat>.Exist && spawner != null)
            {
                Vector3 start = Camera.main.WorldToScreenPoint(spawner.CurProperty.SpawnProperty.SpawnPosition);
                // A spawner behind the camera projects with mirrored screen x and y, and negating
                // them keeps the arrow pointing toward it.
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
            string desc = DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString;
            Window<WndCombat>.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(desc));
        }
    }
}
