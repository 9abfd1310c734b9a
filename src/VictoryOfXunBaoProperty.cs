/*
 * Holds the configuration for the collection victory condition: which item ID counts and how many
 * must be collected. Both are editor properties stored in JSON under CollectionID and CollectNum
 * after the base GameResultProperty fields. Deserialize and Serialize use matching keys in the
 * same order.
 */
using LitJson;


namespace BeldeVia
{
    public class VictoryOfXunBaoProperty : GameResultProperty
    {
        private string mCollectionID;
        /// <summary>
        /// 收集的物品的ID
        /// </summary>
        [EditorProperty("需要收集的物品ID :", EditorPropertyType.EEPT_String)]
        public string CollectionID
        {
            get { return mCollectionID; }
            set { mCollectionID = value; }
        }

        /// <summary>
        /// VictoryOfXunBao compares its running count against this with &gt;=, so reaching the
        /// number exactly is enough.
        /// </summary>
        private int mCollectNum;
        /// <summary>
        /// 需要收集的物品的数量
        /// </summary>
        [EditorProperty("需要收集的物品个数 :", EditorPropertyType.EEPT_Int)]
        public int CollectNum
        {
            get { return mCollectNum; }
            set { mCollectNum = value; }
        }

        public VictoryOfXunBaoProperty()
        {
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // CollectionID is compared with the ID passed to AddCollection by exact string
            // equality.
            mCollectionID = Helper.GetStringByJson(jd["CollectionID"]);
            mCollectNum = Helper.GetIntByJson(jd["CollectNum"]);
        }

        public override LitJson.JsonWriter Serialize(LitJson.JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "CollectionID", mCollectionID);
            Helper.WriterJsonValue(ref writer, "CollectNum", mCollectNum);
            return writer;
        }
    }
}
