/*
 * Holds the configuration for the survival victory condition: a single SurvivalTime, stored in
 * JSON under the key SurvivalTime after the base fields.
 */
using LitJson;


namespace BeldeVia
{
    /// <summary>
    /// 挑战胜利刺激
    /// </summary>
    public  class VictoryOfChallengeProperty : GameResultProperty
    {
        /// <summary>
        /// VictoryOfChallenge compares this directly with LevelManager.CurPlayingTime. A value of
        /// 10 or less makes its countdown prompt appear from the first updating frame.
        /// </summary>
        private float mSurvivalTime;
        /// <summary>
        /// 需要挑战的时间(单位:秒)
        /// </summary>
        [EditorProperty("需要生存的时间 :", EditorPropertyType.EEPT_Float)]
        public float SurvivalTime
        {
            get { return mSurvivalTime; }
            set { mSurvivalTime = value; }
        }

        public VictoryOfChallengeProperty()
        {
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            mSurvivalTime = Helper.GetFloatByJson(jd["SurvivalTime"]);
        }

        public override LitJson.JsonWriter Serialize(LitJson.JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "SurvivalTime", mSurvivalTime);
            return writer;
        }

    }
}
