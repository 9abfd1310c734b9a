/*
 * Holds the configuration for the occupy-for-some-time victory condition. It stores the prefab
 * name of the occupied object, the occupant's unit type and ID, the radius and duration that count
 * as occupying, and whether UI is shown. Each value is an editor property. Each is read from and
 * written to JSON under a key named after its field, after the base GameResultProperty fields, and
 * Deserialize and Serialize list the keys in the same order.
 */
using LitJson;

namespace BeldeVia
{
    /// <summary>
    /// 被占领一段时间的胜利条件配置
    /// </summary>
    public class VictoryOccupySomeTimeProperty : GameResultProperty
    {
        private string mObjectPrefab;
        /// <summary>
        /// 被占领部分prefab名称
        /// </summary>
        [EditorProperty("被占领模型", EditorPropertyType.EEPT_GameObjectToString)]
        public string ObjectPrefab
        {
            get { return mObjectPrefab; }
            set { mObjectPrefab = value; }
        }

        private Unit.EUnitType mTargetType;
        /// <summary>
        /// 占领者类型
        /// </summary>
        [EditorProperty("占领者类型", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType TargetType
        {
            get { return mTargetType; }
            set { mTargetType = value; }
        }

        /// <summary>
        /// GetOccupant compares this ID only for player and monster target types; the local-player
        /// type ignores it.
        /// </summary>
        private string mTargetID;
        /// <summary>
        /// 占领者ID
        /// </summary>
        [EditorProperty("占领者ID", EditorPropertyType.EEPT_String, Description="所有目标类型则不写")]
        public string TargetID
        {
            get { return mTargetID; }
            set { mTargetID = value; }
        }

        private float mOccupyRadius;
        /// <summary>
        /// 占领半径
        /// </summary>
        [EditorProperty("占领判断半径", EditorPropertyType.EEPT_Float)]
        public float OccupyRadius
        {
            get { return mOccupyRadius; }
            set { mOccupyRadius = value; }
        }

        /// <summary>
        /// The editor label marks this value as milliseconds, and it is stored as a whole number.
        /// </summary>
        private int mOccupyTime;
        /// <summary>
        ///  占领时间
        /// </summary>
        [EditorProperty("占领判断时间(ms)", EditorPropertyType.EEPT_Int)]
        public int OccupyTime
        {
            get { return mOccupyTime; }
            set { mOccupyTime = value; }
        }

        private bool mUIShow;
        /// <summary>
        /// 是否有UI显示
        /// </summary>
        [EditorProperty("是否有UI表现", EditorPropertyType.EEPT_Bool)]
        public bool UIShow
        {
            get { return mUIShow; }
            set { mUIShow = value; }
        }       

        public VictoryOccupySomeTimeProperty()
        {
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);

            mObjectPrefab = Helper.GetStringByJson(jd["ObjectPrefab"]);           
            // TargetType is stored as the enum member's name and parsed back with Enum.Parse.
            // Parse throws if the string is not a Unit.EUnitType name, so renaming an enum member
            // stops stored configs that use the old name from loading.
            mTargetType = (Unit.EUnitType)System.Enum.Parse(typeof(Unit.EUnitType), Helper.GetStringByJson(jd["TargetType"]));
            mTargetID = Helper.GetStringByJson(jd["TargetID"]);
            mOccupyRadius = Helper.GetFloatByJson(jd["OccupyRadius"]);
            mOccupyTime = Helper.GetIntByJson(jd["OccupyTime"]);
            mUIShow = Helper.GetBooleanByJson(jd["UIShow"]);
            
        }

        public override LitJson.JsonWriter Serialize(LitJson.JsonWriter writer)
        {
            base.Serialize(writer);

            Helper.WriterJsonValue(ref writer, "ObjectPrefab", mObjectPrefab);
            // Written as the member name so it round-trips through the Enum.Parse call in
            // Deserialize.
            Helper.WriterJsonValue(ref writer, "TargetType", mTargetType.ToString());
            Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
            Helper.WriterJsonValue(ref writer, "OccupyRadius", mOccupyRadius);
            Helper.WriterJsonValue(ref writer, "OccupyTime", mOccupyTime);
            Helper.WriterJsonValue(ref writer, "UIShow", mUIShow);
            
            return writer;
        }
    }
}
