/*
 * Holds one level's unlock state and play results, and looks up its config entry by level name.
 */
using UnityEngine;

namespace BeldeVia {
	public class LevelRecord {

		public enum State {
			Unlocked,				/// 已解锁
			UnlockedWithoutRecord,	/// 已解锁且无记录
			Locked					/// 已锁定
		}
		
		public State state;
		public string level;
		public uint score;
		public uint star;
		public uint dailyFinishTimes;
		public uint totalFinishTimes;

		public LevelRecord(string level, State state)
		{
			this.state = state;
			this.level = level;
		}
		
		/// <summary>
		/// State is derived here: zero total finishes gives UnlockedWithoutRecord, and any other
		/// count gives Unlocked.
		/// </summary>
		public LevelRecord(string level, uint score, uint star, uint dailyFinishTimes, uint totalFinishTimes)
		{
			if (totalFinishTimes == 0) {
				this.state = State.UnlockedWithoutRecord;
			} else {
				this.state = State.Unlocked;
			}
			
			this.level = level;
			this.score = score;
			this.star = star;
			this.dailyFinishTimes = dailyFinishTimes;
			this.totalFinishTimes = totalFinishTimes;
		}

		/// <summary>
		/// Looked up in the container on every read, with level as the key.
		/// </summary>
		public BeldeVia.Deploy.LEVEL DeployData { get { return DataContainer<string, BeldeVia.Deploy.LEVEL>.Instance[this.level]; } }
	}
}
