/*
 * Returns its GameObject to the "HUD_HeadShot" object pool once a child tween finishes. Awake adds
 * a delegate to every UITweener in the hierarchy that calls OnTweenFinished on a
 * WindowEventListener, and sets that listener's onTweenFinished to OnFinished.
 */
using UnityEngine;

namespace BeldeVia
{
    public class UHeadShot : MonoBehaviour
    {
        private TweenAlpha mTween;

	    public UHeadShot () {}

	    void Awake () {
            UITweener[] tweens = transform.GetComponentsInChildren<UITweener>();

            // Without tweens no listener is attached, so this component never unspawns the object.
            if ( tweens.Length > 0 ) {
                WindowEventListener listener = WindowEventListener.Get( gameObject );
                listener.onTweenFinished = OnFinished;
                
                for (int i = 0; i < tweens.Length; ++i)
                {
                    // Each delegate passes this GameObject and its own tween as the two
                    // parameters.
                    EventDelegate del = new EventDelegate(listener, "OnTweenFinished");
                    del.parameters[0] = new EventDelegate.Parameter(gameObject, "GameObject");
                    del.parameters[1] = new EventDelegate.Parameter(tweens[i], "UITweener");
                    tweens[i].onFinished.Add( del );
					
					tweens[0].ResetToBeginning();
					
                }
            }
		}

        /// <summary>
        /// The arguments are not used: whichever tween finishes, the same object is unspawned.
        /// </summary>
        void OnFinished( GameObject go, UITweener tween )
        {
            TObjectPool pool = Singleton<ObjectPoolManager>.Instance.GetPool( "HUD_HeadShot" );
            pool.Unspawn( gameObject );
        }

	    
    }
}
