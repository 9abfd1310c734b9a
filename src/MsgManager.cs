using System;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// Routes messages by name. SendMessage delivers at once, PostMessage on the next Update.
    /// Handlers may register, unregister or change state while a message is dispatched.
    /// </summary>
    public class MsgManager : Singleton<MsgManager>
    {
        Dictionary<string, List<Action<Message>>> mHandlers = new Dictionary<string, List<Action<Message>>>();
        List<Message> mPosted = new List<Message>();

        public void Register(string name, Action<Message> handler)
        {
            List<Action<Message>> list;
            if (!mHandlers.TryGetValue(name, out list))
            {
                list = new List<Action<Message>>();
                mHandlers.Add(name, list);
            }
            // The same handler twice would run twice; it is kept once.
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public void Unregister(string name, Action<Message> handler)
        {
            List<Action<Message>> list;
            if (mHandlers.TryGetValue(name, out list))
            {
                list.Remove(handler);
            }
        }

        public void SendMessage(Message msg)
        {
            List<Action<Message>> list;
            if (msg == null || !mHandlers.TryGetValue(msg.Name, out list) || list.Count == 0)
            {
                return;
            }

            // A copy, so handlers can change the registrations during the dispatch.
            Action<Message>[] handlers = list.ToArray();
            for (int i = 0; i < handlers.Length; ++i)
            {
                // A handler unregistered by an earlier one is skipped.
                if (list.Contains(handlers[i]))
                {
                    handlers[i](msg);
                }
            }
        }

        public void PostMessage(Message msg)
        {
            if (msg != null)
            {
                mPosted.Add(msg);
            }
        }

        /// <summary>
        /// Delivers the messages posted before this call; those posted meanwhile wait a frame.
        /// </summary>
        public void Update()
        {
            if (mPosted.Count == 0)
            {
                return;
            }
            Message[] posted = mPosted.ToArray();
            mPosted.Clear();
            for (int i = 0; i < posted.Length; ++i)
            {
                SendMessage(posted[i]);
            }
        }
    }
}
