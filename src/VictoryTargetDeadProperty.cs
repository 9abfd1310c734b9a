/*
 * Stores which unit type and ID a game-result condition targets, exposes both to the editor
 * through attributes, and round-trips them through JSON under the keys "TargetType" and "TargetID"
 * after the base class's fields.
 */
using System;

using LitJson;

namespace BeldeVia
{
    public class VictoryTargetDeadProperty : GameResultProperty
    {
        [EditorProperty("判断胜利的目标类型", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType TargetType
        {
            set 
            { 
                mTargetType = value;
            }

            get { return mTargetType; }
        }

        [EditorProperty("判断胜利的目标ID", EditorPropertyType.EEPT_String, Description = "判断所有的目标类型则不写")]
        public string TargetID
        {
            set 
            { 
                mTargetID = value;
            }

            get { return mTargetID; }
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // The type is stored by enum name, so the ToString output written by Serialize parses
            // back; a string that is not an EUnitType name makes Enum.Parse throw.
            mTargetType = (Unit.EUnitType)Enum.Parse(typeof(Unit.EUnitType), Helper.GetStringByJson(jd["TargetType"]));
            mTargetID = Helper.GetStringByJson(jd["TargetID"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "TargetType", mTargetType.ToString());
            Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
            return writer;
        }

        private string mTargetID;
        /// <summary>
        /// Monster is the target type until the setter or Deserialize replaces it.
        /// </summary>
        private Unit.EUnitType mTargetType = Unit.EUnitType.EUT_Monster;
    }
}
