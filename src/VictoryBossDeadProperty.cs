/*
 * Holds the configuration for the boss-death victory condition: a single target ID, editable in
 * the level editor and stored in JSON under the key TargetID.
 */
using LitJson;


namespace BeldeVia
{
    public class VictoryBossDeadProperty : GameResultProperty
    {
        private string mTargetID;
        [EditorProperty("判断胜利的目标ID", EditorPropertyType.EEPT_String, Description = "必须填boss的ID")]
        public string TargetID
        {
            get { return mTargetID; }
            set { mTargetID = value; }
        }       

        public VictoryBossDeadProperty()
        {
        }

        public override void Deserialize(JsonData jd)
        {
            // Base fields are read first, then TargetID. Serialize writes them in the same order
            // under the same key, so the two methods must change together.
            base.Deserialize(jd);
            mTargetID = Helper.GetStringByJson(jd["TargetID"]);
        }

        public override LitJson.JsonWriter Serialize(LitJson.JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
            return writer;
        }
    }
}
