/*
 * Victory window that collects tween sets for fifteen sword objects, disabled, when it opens;
 * PlayAnim then enables all of them together.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Data;
using BeldeVia;

namespace BeldeVia
{   
	public class WndVictory : Window<WndVictory>
	{
		List<TweemPRA> mTweemPRAList = new List<TweemPRA>();
		
		public override string PrefabName
		{
			get
			{
				return "WndVictory";
			}
		}
		
		protected override bool OnOpen()
		{	
			// Expects children named SWord#0 through SWord#14, each carrying TweenPosition,
			// TweenScale and TweenAlpha.
			for (int i = 0; i < 15; i++) 
			{
				GameObject swordObj = Helper.Find(mWndObject.transform,"SWord#"+i,false).gameObject;
				TweemPRA tweemPRA = new TweemPRA(swordObj.GetComponent<TweenPosition>(),swordObj.GetComponent<TweenScale>(),swordObj.GetComponent<TweenAlpha>());
				mTweemPRAList.Add(tweemPRA);
			}
			return true;
		}

		protected override bool OnClose()
		{
			// Clearing the list stops a later OnOpen from adding a second set of entries.
			mTweemPRAList.Clear();
			return false;
		}		

		public void PlayAnim()
		{
			foreach(TweemPRA tpr in mTweemPRAList)
			{
				tpr.Enabled(true);
			}
		}		
	}

	/// <summary>
	/// Groups one object's position, scale and alpha tweens so they are switched together; the
	/// constructor starts them disabled.
	/// </summary>
	public class TweemPRA
	{
		TweenPosition mTp;
		TweenScale mTs;	
		TweenAlpha mTa;

		public TweemPRA(TweenPosition tp,TweenScale ts,TweenAlpha ta)
		{
			mTp = tp;
			mTs = ts;
			mTa = ta;
			Enabled(false);
		}

		public void Enabled(bool b)
		{
			mTp.enabled = b;
			mTs.enabled = b;
			mTa.enabled = b;
		}
	}
}
