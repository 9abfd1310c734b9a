/*
 * Holds the settings shared by every level-result check: an opening delay in seconds and a maximum
 * revive count. They are editable through the EditorProperty attributes and stored as JSON under
 * "DelayTime" and "MaxReliveTimes". Both methods are virtual so a derived property can add its own
 * keys.
 */
using LitJson;

namespace BeldeVia
{
    /// <summary>
    /// 关卡结果检测的属性基类
    /// </summary>
    public class GameResultProperty
    {
        protected float mDelayTime;
        protected int mMaxReliveTimes;

        [EditorProperty("开场延迟(秒)", EditorPropertyType.EEPT_Float)]
        public float DelayTime
        {
            get { return mDelayTime; }
            set { mDelayTime = value; }
        }

        [EditorProperty("最大复活次数", EditorPropertyType.EEPT_Int)]
        public int MaxReliveTimes
        {
            get { return mMaxReliveTimes; }
            set { mMaxReliveTimes = value; }
        }

        public virtual void Deserialize(JsonData jd)
        {
            mDelayTime = Helper.GetFloatByJson(jd["DelayTime"]);
            mMaxReliveTimes = Helper.GetIntByJson(jd["MaxReliveTimes"]);
        }

        public virtual JsonWriter Serialize(JsonWriter writer)
        {
            // Only names and values are written here; the caller opens and closes the JSON object
            // around them.
            Helper.WriterJsonValue(ref writer, "DelayTime", mDelayTime);
            Helper.WriterJsonValue(ref writer, "MaxReliveTimes", mMaxReliveTimes);
            return writer;
        }
    }
}
