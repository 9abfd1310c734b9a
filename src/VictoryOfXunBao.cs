/*
 * Implements a collection victory. AddCollection counts items whose ID equals the configured
 * CollectionID. Update sets victory and calls GameVictory once that count reaches CollectNum.
 */
using BeldeVia.Data;
using UnityEngine;
using BeldeVia.Deploy;


namespace BeldeVia
{
    public class VictoryOfXunBao : GameResult
    {
        private VictoryOfXunBaoProperty mCurProperty;
        private int mCurCollectNum;

        public VictoryOfXunBao(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            this.mCurProperty = property as VictoryOfXunBaoProperty;
        }

        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
                return false;

            // A CollectNum of 0 or less wins on the first update that gets past the base check.
            if (mCurCollectNum >= mCurProperty.CollectNum)
            {
                CurGameResult = EGameResultType.EGRT_Victory;
                GameVictory();
            }

            return true;
        }

        public void AddCollection(string id, int num = 1)
        {
            // Other IDs are ignored, and num, which defaults to 1, is added as given. id must not
            // be null, since Equals is called on it.
            if (id.Equals(mCurProperty.CollectionID))
            {
                mCurCollectNum += num;
            }
        }
    }
}
