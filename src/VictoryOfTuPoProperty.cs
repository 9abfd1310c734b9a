/*
 * Holds the configuration for the TuPo condition: TotalTime, the limit past which VictoryOfTuPo
 * sets the result to lose when the limit is positive. It is stored in JSON under the key TotalTime
 * after the base fields.
 */
using LitJson;


namespace BeldeVia
{
    public class VictoryOfTuPoProperty : GameResultProperty
    {
        private float mTotalTime;

        [EditorProperty("突破胜利的最大时间截点 :", EditorPropertyType.EEPT_Float)]
        public float TotalTime
        {
            get { return mTotalTime; }
            set { mTotalTime = value; }
        }

        public VictoryOfTuPoProperty()
        {
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);

            mTotalTime = Helper.GetFloatByJson(jd["TotalTime"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);

            Helper.WriterJsonValue(ref writer, "TotalTime", mTotalTime);

            return writer;
        }
    }
}
