/*
 * Defines a victory condition built around a unit occupying an area for some time, with fields for
 * the occupied object, whether the occupant is inside the radius, the accumulated occupy time and
 * the occupant. Update defers to the base GameResult.Update and returns its outcome. GetOccupant
 * resolves which unit counts as the occupant from the target type and ID in
 * VictoryOccupySomeTimeProperty.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 被占领一段时间的胜利条件
    /// </summary>
    public class VictoryOccupySomeTime : GameResult
    {
        private VictoryOccupySomeTimeProperty mCurProperty;

        private GameObject mOccupyObject;

        private bool mInOccupyRadius;
        
        private float mCurOccupyTime;

        private Unit mOccupant;

        public VictoryOccupySomeTime(ELevelType leveltype, GameResultProperty property) : base(leveltype, property)
        {
            ShowLevelTarget();
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
                return false;

            return true;
        }

        public override void OnDispose()
        {
            base.OnDispose();
        }



        /// <summary>
        /// 根据property获得占领者信息
        /// </summary>
        private Unit GetOccupant()
        {
            foreach (Unit unit in UnitManager.Instance.UnitList)
            {
                // Only units whose type equals the configured TargetType are considered. A
                // matching unit of a type other than the three cases below leaves the switch
                // without returning, and the loop moves on.
                if (unit.UnitType.Equals(mCurProperty.TargetType))
                {
                    switch (unit.UnitType)
                    {
                        case Unit.EUnitType.EUT_LocalPlayer:
                            // For the local-player type, the manager's LocalPlayer is returned as
                            // soon as any unit of that type is found, and no ID is compared.
                            return UnitManager.Instance.LocalPlayer;
                        case Unit.EUnitType.EUT_Player:
                            {
                                Player player = unit as Player;
                                // Players and monsters must also match TargetID. The first match
                                // in UnitList order wins.
                                if (player.Property.ID.Equals(mCurProperty.TargetID))
                                {
                                    return unit;
                                }
                                else
                                    continue;
                            }
                        case Unit.EUnitType.EUT_Monster:
                            {
                                Monster monster = unit as Monster;
                                if (monster.Property.ID.Equals(mCurProperty.TargetID))
                                {
                                    return unit;
                                }
                                else
                                    continue;
                            }
                    }
                }

            }

            // Reached when no unit matches, so callers must handle a null occupant.
            return null;
        }
    }
}
