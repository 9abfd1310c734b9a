/*
 * Plays a scripted dialogue one line at a time, in a left or right speaker panel that slides in
 * with a TweenPosition. SetDialogueInfo supplies the line list. ShowDialogue then turns off combat
 * prop effects, pauses level updates, shows the window and calls Talk. When a line's forward slide
 * ends, clicks are enabled; a click plays the slide in reverse, and when that ends the step
 * advances and either Talk runs again or the phase ends. Lines carry ShowTime 0 for talk before
 * the level and 1 for talk after it. Ending the first phase calls BeginTalkFinished, which turns
 * effects and spawning back on; ending the second calls TalkFinished, which runs the caller's
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndDialogue : Window<WndDialogue>
    {
        /// <summary>
         /// prefab name
         /// </summary>
        public override string PrefabName
        {
            get { return "WndDialogue"; }
        }

        UIWidget mWidget_Left;
        UITexture mTexture_LeftRole;
        UILabel mLabel_LeftRoleName;
        UILabel mLabel_LeftRoleTalk;
        TweenPosition mTP_Left;

        UIWidget mWidget_Right;
        UITexture mTexture_RightRole;
        UILabel mLabel_RightRoleName;
        UILabel mLabel_RightRoleTalk;
        TweenPosition mTP_Right;
    
        /// <summary>
        /// Must be set before ShowDialogue, which reads its Count without a null check.
        /// </summary>
        List<Deploy.DialogueInfo> mDialogueList = null;  //已经过滤过的对话数据
        /// <summary>
        /// Index into mDialogueList. It is kept between ShowDialogue calls, so talk after the level
        /// picks up where talk before it stopped. Only OnClose resets it.
        /// </summary>
        int mCurDialogueStep = 0;                        //当前对话进度

        bool mCanClick = false;                         //是否可以点击
        /// <summary>
        /// Set by Talk. It is true only when the following line exists and has the same ShowTime as
        /// the current one.
        /// </summary>
        bool mHaveNextTalk = false;                     //是否有下一条对话
        bool mIsGameBegin = true;                       //是否是关卡开始（对应于前置 后置对话）
        bool mBeginTalkFinish = false;                  //前置对话播放完毕
        /// <summary>
        /// ShowTime of the line shown last. The end of a phase reads it to choose which finish
        /// handler to run.
        /// </summary>
        uint mCurShowTime = 0;                          //当前播放的对话类型(前置 1代表后置)

        bool mTalkFinish = false;                       //对话播放完毕
        public bool BeginTalkFinish { get { return mBeginTalkFinish; } }
        public bool TalkFinish { get { return mTalkFinish; } }

        System.Action mFinishTalkAction = null;

        /// <summary>
        /// when window is loaded.
        /// </summary>
        protected override bool OnOpen()
        {
            mWidget_Left = UWidget("Widget_Left");
            mTexture_LeftRole = GetUITexture("Texture_LeftRole");
            mLabel_LeftRoleName = Label("Label_LeftRoleName");
            mLabel_LeftRoleTalk = Label("Label_LeftRoleTalk");
            mTP_Left = mWidget_Left.GetComponent<TweenPosition>();

            mWidget_Right = UWidget("Widget_Right");
            mTexture_RightRole = GetUITexture("Texture_RightRole");
            mLabel_RightRoleName = Label("Label_RightRoleName");
            mLabel_RightRoleTalk = Label("Label_RightRoleTalk");
            mTP_Right = mWidget_Right.GetComponent<TweenPosition>();

            return true;
        }

        protected override bool OnClose()
        {
            mWidget_Left = null;
            mTexture_LeftRole = null;
            mLabel_LeftRoleName = null;
            mLabel_LeftRoleTalk = null;
            mTP_Left = null;

            mWidget_Right = null;
            mTexture_RightRole = null;
            mLabel_RightRoleName = null;
            mLabel_RightRoleTalk = null;
            mTP_Right = null;

            mDialogueList = null;
            mCurDialogueStep = 0;

            mCanClick = false;
            mHaveNextTalk = false;
            mIsGameBegin = true;
            mBeginTalkFinish = false;
            mCurShowTime = 0;

            mTalkFinish = false;

            return true;
        }

        protected override void OnTweenFinished(GameObject go, UITweener tween)
        {
            // Only position tweens are handled. The sign of amountPerDelta shows the direction:
            // positive after PlayForward, negative after PlayReverse.
            if(tween is TweenPosition)
            {
                if(tween.amountPerDelta > 0)     //播放完位移动画
                {
                    mCanClick = true;
                }
                else if(tween.amountPerDelta < 0)    //播放完反向位移动画
                {
                    // The step advances only once the panel has slid out, so the next line never
                    // starts while the previous one is still visible.
                    mCurDialogueStep++;
                    if(mHaveNextTalk)
                    {
                        Talk();

                    }
                    else
                    {
                        // The phase that just ended is the ShowTime of the last line shown.
                        if (mCurShowTime == 0)
                        {
                            BeginTalkFinished();
                        }
                        else if (mCurShowTime == 1)
                        {
                            TalkFinished();
                        }
                        Hide();
                    }

                }
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Click":
                    // Clicks are ignored until a forward slide has finished at least once.
                    if(mCanClick)
                    {
                        // SetTalkInfo activates at most one panel, so only one of these branches
                        // can match.
                        if (mWidget_Left.isActiveAndEnabled)
                        {
                            mTP_Left.PlayReverse();
                        }
                        else if(mWidget_Right.isActiveAndEnabled)
                        {
                            mTP_Right.PlayReverse();
                        }
                    }
                    break;
            }
        }

        public void SetDialogueInfo(List<Deploy.DialogueInfo> list)
        {
            mDialogueList = list;
        }

        /// <summary>
        /// beginGame true plays the ShowTime 0 lines and false plays the ShowTime 1 lines. The
        /// action is run later by TalkFinished.
        /// </summary>
        public void ShowDialogue(bool beginGame, System.Action action = null)
        {
            mIsGameBegin = beginGame;
            mFinishTalkAction = action;

            Window<WndCombat>.Instance.PropEffect.Active = false;
            Singleton<LevelManager>.Instance.SetCanUpdate(false);

            Show();
            Talk();

            // With an empty list, Talk has already run TalkFinished and Hide, because Count 0 <=
            // step 0. This then also marks talk before the level as done and resumes level
            // updates.
            if (mDialogueList.Count == 0)
            {
                BeginTalkFinished();
                Singleton<LevelManager>.Instance.SetCanUpdate(true);
            }
        }

        private void Talk()
        {
            // Past the end of the list the whole script is done, and this is treated as the end of
            // talk after the level.
            if(mDialogueList.Count <= mCurDialogueStep)
            {
                TalkFinished();
                Hide();
                return;
            }
            //当前要播的对话
            Deploy.DialogueInfo curDialogueInfo = mDialogueList[mCurDialogueStep];
            // A line meant for before the level, reached while playing talk after the level,
            // returns without showing anything or moving the step.
            if (curDialogueInfo.ShowTime == 0 && !mIsGameBegin)
            {
                return;
            }
            // A line meant for after the level, reached at the start of the level, means no talk
            // before the level is left, so that phase ends at once.
            if (curDialogueInfo.ShowTime == 1 && mIsGameBegin)
            {
                BeginTalkFinished();
                Hide();
                return;
            }

            //当前要播对话的下一个
            Deploy.DialogueInfo nextDialogueInfo = null;

            SetTalkInfo(curDialogueInfo);
            if (mDialogueList.Count > (mCurDialogueStep + 1))
            {
                nextDialogueInfo = mDialogueList[mCurDialogueStep + 1];
            }
            else
            {
                mHaveNextTalk = false;
            }

            if (nextDialogueInfo == null)
            {
                return;
            }
            if (curDialogueInfo.ShowTime != nextDialogueInfo.ShowTime)
            {
                mHaveNextTalk = false;
            }
            else
            {
                mHaveNextTalk = true;
            }
        }

        private void SetTalkInfo(Deploy.DialogueInfo di)
        {
            mWidget_Left.gameObject.SetActive(false);
            mWidget_Right.gameObject.SetActive(false);

            // ShowType 0 uses the left panel and 1 uses the right. Any other value leaves both
            // panels hidden and plays no tween.
            if(di.ShowType == 0)
            {
                mTexture_LeftRole.mainTexture = Singleton<ResourceManager>.Instance.LoadObject(di.RoleTexture, typeof(Texture)) as Texture;
                // The speaker name comes from the same localization key for every line. Only the
                // texture and the talk text come from the line data.
                mLabel_LeftRoleName.text = Localization.Get("1200001");
                mLabel_LeftRoleTalk.text = TurnTextValue(Localization.Get(di.TalkValue));

                mWidget_Left.gameObject.SetActive(true);
                mTP_Left.PlayForward();
            }
            else if(di.ShowType == 1)
            {
                mTexture_RightRole.mainTexture = Singleton<ResourceManager>.Instance.LoadObject(di.RoleTexture, typeof(Texture)) as Texture;
                mLabel_RightRoleName.text = Localization.Get("1200001");
                mLabel_RightRoleTalk.text = TurnTextValue(Localization.Get(di.TalkValue));

                mWidget_Right.gameObject.SetActive(true);
                mTP_Right.PlayForward();
            }

            // Recorded here so OnTweenFinished knows which phase the displayed line belongs to.
            mCurShowTime = di.ShowTime;
        }

        private void BeginTalkFinished()
        {
            mBeginTalkFinish = true;
            Window<WndCombat>.Instance.PropEffect.Active = true;
            // WndReady is shown only if an instance already exists.
            if (Window<WndReady>.Exist)
            {
                Window<WndReady>.Instance.Show();
            }
            Singleton<SpawnerManager>.Instance.SetCanUpdate(true);
        }

        private void TalkFinished()
        {
            mTalkFinish = true;
            if (mFinishTalkAction != null)
            {
                mFinishTalkAction();
            }
        }

        //转化文本内容
        private string TurnTextValue(string str)
        {
            // Angle brackets become square brackets, $name$ becomes the player name, and both
            // ASCII and full-width semicolons become commas. For example, "<b>$name$;go</b>" with
            // the player name Hero becomes "[b]Hero,go[/b]".
            string returnStr = str.Replace('<', '[');
            returnStr = returnStr.Replace('>', ']');
            returnStr = returnStr.Replace("$name$", Singleton<GameDataManager>.Instance.PlayerName);
            returnStr = returnStr.Replace(';', ',');
            returnStr = returnStr.Replace('；', ',');
            return returnStr;
        }
    }
}
