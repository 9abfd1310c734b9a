/*
 * Holds the kill total for the kill-count victory condition. Deserialize and Serialize both use
 * the JSON key ToatlKill, so stored configs must use that key, and the two methods must change
 * together.
 */
using LitJson;


namespace BeldeVia
{
    public class VictoryOfTuShaProperty : GameResultProperty
    {
        private int mToatlKill;
        [EditorProperty("需要击杀的怪物总数 :", EditorPropertyType.EEPT_Int)]
        public int TotalKill
        {
            get { return mToatlKill; }
            set { mToatlKill = value; }
        }

        public VictoryOfTuShaProperty()
        {
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // VictoryOfTuSha reads this as TotalKill for both the victory check and the goal text.
            mToatlKill = Helper.GetIntByJson(jd["ToatlKill"]);
        }

        public override LitJson.JsonWriter Serialize(LitJson.JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "ToatlKill", mToatlKill);
            return writer;
        }
    }
}
