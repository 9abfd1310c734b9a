/*
 * Displays a window holding a progress bar; OnOpen looks the bar up by name, so SetBossBlood
 * before opening finds mBloodBar still null.
 */
using UnityEngine;


namespace BeldeVia {

	public sealed class WndBossBlood : Window<WndBossBlood> {
        private UIProgressBar mBloodBar;

		public WndBossBlood () {
			
		}

        /// <summary>
        /// Passes value to the bar unchanged, with no range check here.
        /// </summary>
        public void SetBossBlood(float value) {
            mBloodBar.value = value;
        }

		public override string PrefabName {
			get {
                return "WndBossBlood";
			}
		}

		protected override bool OnOpen () {
            mBloodBar = Progressbar("ProgressBar_BossBlood");
            return true;
		}
	}
}
