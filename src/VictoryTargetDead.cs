/*
 * Implements a victory condition that waits for every spawner to finish and then checks whether a
 * configured target is dead. Until SpawnerManager reports all spawners finished, Update keeps the
 * result at continue, refreshes the next-fight arrow and the goal text, and records the previous
 * spawn point ID. After that, each Update passes the configured target type and ID to
 * TargetIsDead. The goal text shows the level's score in ELT_WuJin levels and the Outline
 * description in all others.
 */
using BeldeVia.Data;
using UnityEngine;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class VictoryTargetDead : GameResult
    {
        private VictoryTargetDeadProperty mCurProperty;

        /// <summary>
        /// Tracks SpawnerManager.CurPointID minus 1 once that value is positive.
        /// </summary>
        private int mCurSpawnPointID;     

        public VictoryTargetDead(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            this.mCurProperty = property as VictoryTargetDeadProperty;
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
                return false;

            // The early return keeps TargetIsDead from running until every spawner is done, so the
            // target dying sooner does not end the level through this path.
            if (!SpawnerManager.Instance.AllSpawnerFinished())
            {
                CurGameResult = EGameResultType.EGRT_Continue;
                ShowNextFightPointUI();
                ShowLevelTarget();
                // For example, when CurPointID becomes 3 the stored ID becomes 2. With CurPointID
                // 1, the value 0 fails the > 0 test and nothing is stored.
                if (SpawnerManager.Instance.CurPointID - 1 > 0 && mCurSpawnPointID != SpawnerManager.Instance.CurPointID - 1)
                {
                    mCurSpawnPointID = SpawnerManager.Instance.CurPointID - 1;
                }
                return true;
            }

            // TargetIsDead receives both the type and the ID from the property, unlike the boss
            // variant, which fixes the type to monster.
            TargetIsDead(mCurProperty.TargetType, mCurProperty.TargetID);      
            return true;
        }

        public override void OnDispose()
        {
            mCurProperty = null;
            
            base.OnDispose();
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
                if (LevelManager.Instance.LevelType == ELevelType.ELT_WuJin)
                {
                    // In ELT_WuJin levels the goal line shows LevelManager.CurIntegral, padded
                    // with leading spaces, instead of the Outline description.
                    Window<WndCombat>.Instance.SetLevelTarget(Localization.Get("1260006"),
                        string.Format("         {0}", LevelManager.Instance.CurIntegral));                    
                }
                else
                {
                    string desc = DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString;
                    Window<WndCombat>.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(desc));
                }
            }
        }        
    }
}
