/*
 * Implements a victory condition that is won once a configured monster is dead. Each frame, Update
 * first defers to the base GameResult.Update. While the result is not yet victory, it resets the
 * result to continue, refreshes the arrow toward the next fight spawner and the level goal text,
 * and passes the monster ID from VictoryBossDeadProperty to TargetIsDead. Once the result reads
 * victory, it calls GameVictory.
 */
namespace BeldeVia
{
    public class VictoryBossDead : GameResult
    {
        private VictoryBossDeadProperty mCurProperty;

        public VictoryBossDead(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            // Update reads TargetID through this field, so the property passed in must be a
            // VictoryBossDeadProperty.
            this.mCurProperty = property as VictoryBossDeadProperty;
            ShowLevelTarget();
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
                return false;

            // Once the result is victory this block is skipped, so the UI refresh and the target
            // check stop running.
            if (CurGameResult != EGameResultType.EGRT_Victory)
            {
                CurGameResult = EGameResultType.EGRT_Continue;
                ShowNextFightPointUI();
                ShowLevelTarget();
                TargetIsDead(Unit.EUnitType.EUT_Monster, mCurProperty.TargetID);
            }

            // This is a separate check rather than an else, so a victory set by an earlier step in
            // this same frame is handled without waiting a frame.
            if (CurGameResult == EGameResultType.EGRT_Victory)
            {
                GameVictory();
            }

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
                UnityEngine.Vector3 start = UnityEngine.Camera.main.WorldToScreenPoint(spawner.CurProperty.SpawnProperty.SpawnPosition);
                // A point behind the camera projects with a negative z and mirrored screen x and
                // y. Negating them keeps the arrow pointing toward the spawner rather than away
                // from it.
                if (start.z < 0)
                {
                    start.x *= -1f;
                    start.y *= -1f;
                }
                start.z = 0;
                UnityEngine.Vector3 end = UnityEngine.Camera.main.WorldToScreenPoint(UnitManager.Instance.LocalPlayer.Position);
                end.z = 0;

                // The arrow direction is the unit vector in screen space from the local player to
                // the next spawner, with depth dropped.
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
            // Looks up the current level's Outline entry by the level ID's string form. Its
            // HUDString is itself a localization key, so it is passed through Localization.Get.
            string desc = DataContainer<string, Deploy.Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString;
            Window<WndCombat>.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(desc));
        }
    }
}
