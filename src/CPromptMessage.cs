/*
 * Queues combat prompt messages and shows the head in the combat window. Adding displays a message
 * only when the queue was empty, and removing the head displays the next one or clears the text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
	public sealed class CPromptManager : Singleton<CPromptManager>
	{
		private List<CPromptMsg> mCPromptMsgList = new List<CPromptMsg>();


		public List<CPromptMsg> CPromptMsgList { get { return mCPromptMsgList; } }

		public void AddCPMsg(CPromptMsg cpmsg)
		{
			// Index 0 is the displayed message and is never displaced, and the second message is
			// appended without ordering.
			if (mCPromptMsgList.Count < 2)
			{
				if (mCPromptMsgList.Count == 0)
				{
					Window<WndCombat>.Instance.SetPromptMessage(cpmsg.PrompText);
				}

				mCPromptMsgList.Add(cpmsg);
			}
			else
			{
				// From index 1, higher type values go first: adding MonsterKill to [head,
				// ComboNum] inserts at 1. An equal type goes right after the first equal entry.
				for(int i = 1; i < mCPromptMsgList.Count; ++i)
				{
					if (cpmsg >mCPromptMsgList[i])
					{
						mCPromptMsgList.Insert(i, cpmsg);
						return;
					}
					else if (cpmsg == mCPromptMsgList[i])
					{
						mCPromptMsgList.Insert(i + 1, cpmsg);
						return;
					}
				}
				mCPromptMsgList.Add(cpmsg);
			}
		}

		public void DelCPMsg()
		{
			if (mCPromptMsgList.Count == 0)
			{
				return;
			}

			// Removing the head promotes the next message to the display.
			mCPromptMsgList.RemoveAt(0);

			if (mCPromptMsgList.Count != 0)
			{
				Window<WndCombat>.Instance.SetPromptMessage(mCPromptMsgList[0].PrompText);
			}
			else
			{
				Window<WndCombat>.Instance.SetPromptMessage(string.Empty);
			}
		}
	}

	public class CPromptMsg
	{
		public enum EPMType
		{
			EPM_TaskComplete = 0,
			EPM_ComboNum,
			EPM_MonsterKill,
			EPM_PickUpWeapon,
		}

		private EPMType mPromptType;
		private string mPrompText;

		public CPromptMsg(EPMType type, string text)
		{
			mPromptType = type;
			mPrompText = text;
		}

		public string PrompText { get { return mPrompText; } }

		#region override

		public static bool operator >(CPromptMsg cpm1, CPromptMsg cpm2)
		{
			return cpm1.mPromptType > cpm2.mPromptType;
		}

		public static bool operator <(CPromptMsg cpm1, CPromptMsg cpm2)
		{
			return cpm1.mPromptType < cpm2.mPromptType;
		}

		/// <summary>
		/// Equality compares only the type, so messages with different text are equal.
		/// </summary>
		public static bool operator ==(CPromptMsg cpm1, CPromptMsg cpm2)
		{
			return cpm1.mPromptType == cpm2.mPromptType;
		}

		public static bool operator !=(CPromptMsg cpm1, CPromptMsg cpm2)
		{
			return cpm1.mPromptType != cpm2.mPromptType;
		}
		#endregion
	}
}
