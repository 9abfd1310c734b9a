using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// A named message with keyed arguments, dispatched by MsgManager.
    /// </summary>
    public class Message
    {
        string mName;
        Dictionary<string, object> mArgs = new Dictionary<string, object>();

        public Message(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public void AddArg(string key, object value)
        {
            mArgs[key] = value;
        }

        /// <summary>
        /// Null when the argument was never added.
        /// </summary>
        public object GetArg(string key)
        {
            object value;
            mArgs.TryGetValue(key, out value);
            return value;
        }
    }
}
