/*
 * Runs the login window. On open it plays the login music, looks up its widgets by name, fills the
 * name field with a random two-word name and hides the prompt. Clicks are dispatched on the
 * clicked object's name to confirm a name, enter the main city, clear the field or reroll the
 * name. SetWndLogin uses the widget fields that OnOpen assigns, so it needs OnOpen to have run
 * first.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public sealed class WndLogin : Window<WndLogin>
    {
        public override string PrefabName { get { return "WndLogin"; } }

        private UISprite mSpriteBegin;
        private UIWidget mWidgetLogin;
        private UIInput mInputID;
        private UIWidget mWidgetPrompt;
        private UISprite mSpritePrompt;

        protected override bool OnOpen()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Login_BGM", 3);

            mSpriteBegin = Sprite("Sprite_Begin");
            mWidgetLogin = UWidget("Widget_Login");
            mInputID = Input("Input_ID");

            mWidgetPrompt = UWidget("Widget_Prompt");
            mSpritePrompt = Sprite("Sprite_Prompt");

            RandomName();
            mWidgetPrompt.gameObject.SetActive(false);
            
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            Singleton<AudioManager>.Instance.Play("Audio_MainCity_Button", 3);

            switch (go.name)
            {
                case "Button_Login":
                    {
                        string name = mInputID.label.text;

                        // The name is read from the input's label text. If that text is empty or
                        // equals the one fixed literal compared here, nothing is stored and no
                        // message is sent, so the click has no further effect.
                        if (!string.IsNullOrEmpty(name) && name != "输入名字")
                        {
                            Singleton<GameDataManager>.Instance.PlayerName = name;
                            DataStatisticOperator.SetAccount(Singleton<GameDataManager>.Instance.PlayerName);
                            Singleton<TeachManeger>.Instance.SendStepEndMsg();
                            DataStatisticOperator.OnTutorialNew("0", "5");
                        }
                    }
                    break;

                case "Sprite_Begin":
                    {
                        // This sends the same EnterMainCity message as SetWndLogin(false), but
                        // does not set the statistics account first.
                        Message msg = new Message("EnterMainCity");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                    }
                    break;
                case "Button_Ok":
                    mInputID.label.text = string.Empty;
                    mWidgetPrompt.gameObject.SetActive(false);
                    break;
                case "Button_Randname":
                    RandomName();
                    break;
            }
        }

        protected override void OnInputChanged(UIInput input)
        {
            // Any edit hides the prompt sprite, which is a separate object from mWidgetPrompt.
            mSpritePrompt.gameObject.SetActive(false);    
        }

        void RandomName()
        {
            // Unity's integer Random.Range excludes its upper bound, so each key is a number from
            // 1 to 824. For example, 17 and 402 give the keys "17" and "402". The two draws are
            // independent, so both words can be the same.
            int i = Random.Range(1, 825);
            int j = Random.Range(1, 825);
            ResWordLibrary name1 = DataContainer<string, ResWordLibrary>.Instance[i.ToString()];
            ResWordLibrary name2 = DataContainer<string, ResWordLibrary>.Instance[j.ToString()];
            mInputID.label.text = name1.NameEN + name2.NameEN;
            mWidgetPrompt.gameObject.SetActive(false);
        }

        public void SetWndLogin(bool isTeach)
        {
			// Both branches hide the begin sprite. With false, it also hides the login widget and
			// enters the main city under the stored player name. With true, it shows the login
			// widget so a name can be entered.
			if(!isTeach)
			{
				mSpriteBegin.gameObject.SetActive(false);
				mWidgetLogin.gameObject.SetActive(false);
				DataStatisticOperator.SetAccount(Singleton<GameDataManager>.Instance.PlayerName);
                Message msg = new Message("EnterMainCity");
				Singleton<MsgManager>.Instance.SendMessage(msg);
			}
			else
			{
				mSpriteBegin.gameObject.SetActive(false);
				mWidgetLogin.gameObject.SetActive(true);
			}
        }
    }
}
