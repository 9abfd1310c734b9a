using System.Collections.Generic;
using com.game.Public.Message;
using com.game.module.Effect;
using com.game.manager;
using com.game;

namespace BeldeVia
{
    public class WndEquipUpSuccess : Window<WndEquipUpSuccess>
    {
        private UISprite mSpriteup1;
        private UISprite mSpriteup2;
        private UISprite mSpriteup3;
        private UISprite mSpriteup4;
        
        private UILabel mlabeltext1;
        private UILabel mlabeltext2;
        private UILabel mlabeltext3;
        private UILabel mlabeltext4;
        
        private UIWidget mWidgetSuccess;

        /// <summary>
        /// Number of the last filled row. SetShowInfo increments it before each buff, so the first
        /// buff goes to row 2 and row 1 stays for the level.
        /// </summary>
        private int index = 1;

        
        
        public WndEquipUpSuccess()
        {
          
        }

        #region override function
        public override string PrefabName
        {
            get
            {
                return "WndEquipUpSuccess";
            }

        }
        /// <summary>
        /// Looks up the four sprite and label rows by name, then clears them with Init. Init
        /// touches no widget, so mWidgetSuccess can be fetched afterwards.
        /// </summary>
        protected override bool OnOpen()
        {
            mSpriteup1 = Sprite("Sprite_Up1");
            mSpriteup2 = Sprite("Sprite_Up2");
            mSpriteup3 = Sprite("Sprite_Up3");
            mSpriteup4 = Sprite("Sprite_Up4");
            
            mlabeltext1 = Label("Label_text1");
            mlabeltext2 = Label("Label_text2");
            mlabeltext3 = Label("Label_text3");
            mlabeltext4 = Label("Label_text4");
            
            Init();
            mWidgetSuccess = UWidget("Widget_Upsuccess");
            return true;
        }

        /// <summary>
        /// Init clears every label and hides rows 2 to 4 here, so SetShowInfo has to run after the
        /// window is shown or its text is wiped.
        /// </summary>
        protected override bool OnShow()
        {
            Init();
            ShowUpSuccess();
            return base.OnShow();
        }
        #endregion
        #region private method
        /// <summary>
        /// Row 1's sprite is left visible because it always carries the level line.
        /// </summary>
        private void Init()
        {
            index = 1;
            mlabeltext1.text = string.Empty;
            mlabeltext2.text = string.Empty;
            mlabeltext3.text = string.Empty;
            mlabeltext4.text = string.Empty;

            mSpriteup2.alpha = 0;
            mSpriteup3.alpha = 0;
            mSpriteup4.alpha = 0;
        }


        /// <summary>
        /// Rewinds the fade to its first frame each time, so a repeated upgrade replays the full
        /// effect.
        /// </summary>
        public void ShowUpSuccess()
        {
            mWidgetSuccess.gameObject.SetActive(true);
            mWidgetSuccess.alpha = 1;
            mWidgetSuccess.GetComponent<TweenAlpha>().ResetToBeginning();
            mWidgetSuccess.GetComponent<TweenAlpha>().PlayForward();
        }

        public void SetShowInfo(List<string> buffs, uint level)
        {
            // Level 5 gives the localized title, a full-width colon, then 5.
            mlabeltext1.text = string.Format("{0}：{1}", Localization.Get("1020025"), level);

            // Rows are found by name. With two buffs, index goes to 2 then 3, lighting
            // Sprite_Up2/Label_text2 and then Sprite_Up3/Label_text3.
            foreach (var s in buffs)
            {
                index++;
                BuffDataEntity buff = new BuffDataEntity(s);
                Sprite(string.Format("Sprite_Up{0}", index)).alpha = 1;
                Label(string.Format("Label_text{0}", index)).text = Localization.Get(buff.Name);
            }
        }
        #endregion
    }
}
