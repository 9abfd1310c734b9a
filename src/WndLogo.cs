/*
 * Plays the logo sweep effect on the window when it opens, then sends LogoFinished as soon as any
 * tween on the window finishes.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndLogo : Window<WndLogo>
    {
        public override string PrefabName { get { return "WndLogo"; } }

        protected override bool OnOpen()
        {
            Singleton<UEffectManager>.Instance.PlayEffect("Effect_logosaoguang", mWndObject, true);
            return true;
        }

        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            Message msg = new Message("LogoFinished");
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }
    }
}
