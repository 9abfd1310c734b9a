/*
 * Displays one task row with its icon, description, reward, level and progress, or a receive
 * button once the goal is met. The constructor binds child objects by name. SetItemTask fills them
 * from a TaskDataEntity and remembers that entity. When the receive button is clicked, OnClicked
 * calls Reward on the stored entity and then refreshes the endless-ready and main windows if they
 * are open. A click does nothing until SetItemTask has stored an entity.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemTask : WindowItem
    {

        GameObject mBackground;
        UISprite mSpriteTaskIcon;
        UILabel mLabelTaskDegree;
        UILabel mLabelTaskLevel;
        UILabel mLabelAward;
        UILabel mLabelDescribe;
        UIProgressBar mProgressBar;
        GameObject mProgressNode;
        GameObject mReceiveNode;
        UIWidget mWidgetInfo_1;
        UIWidget mWidgetInfo_2;
        /// <summary>
        /// Assigned only by SetItemTask, and only for a task below its max level; OnClicked ignores
        /// clicks while it is null.
        /// </summary>
        TaskDataEntity mEntity;
        public ItemTask(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {

            mBackground = Helper.Find(mWndObject.transform, "Background", false).gameObject;
            mProgressNode = Helper.Find(mWndObject.transform, "ProgressNode", true).gameObject;
            mReceiveNode = Button("Button_Receive").gameObject;

            mSpriteTaskIcon = Sprite("Sprite_TaskIcon");
            mLabelTaskDegree = Label("Label_TaskDegree");
            mLabelTaskLevel = Label("Label_TaskLevel");
            mLabelAward = Label("Label_Award");
            mLabelDescribe = Label("Label_Describe");
            mProgressBar = Progressbar("ProgressBar_Progress");
            mWidgetInfo_1 = UWidget("Widget_Info#1");
            mWidgetInfo_2 = UWidget("Widget_Info#2");
        }

        public override string PrefabName
        {
            get
            {
                return "ItemTask";
            }
        }



        protected override void OnClicked(GameObject go)
        {
            // Compare returning 0 means the clicked object's name is exactly "Button_Receive";
            // clicks on any other child are ignored.
            if (string.Compare(go.name, "Button_Receive") == 0 && mEntity != null)
            {
                mEntity.Reward();

                // These refreshes run after Reward so that any open window shows the updated task
                // and player data; windows that do not exist are skipped.
                if (Window<WndEndlessReady>.Exist)
                {
                    Window<WndEndlessReady>.Instance.RefreshTask();
                }

                if (Window<WndMain>.Exist)
                {
                    Window<WndMain>.Instance.RefreshPlayerData();
                }
            }
        }

        public void SetItemTask(TaskDataEntity entity, bool showBack = true, bool enableRewardButton = true)
        {
            // At max level the row swaps to the second info widget and returns early, leaving the
            // labels, background and stored entity as they were.
            if (entity.CurrentLevel == entity.MaxLevel)
            {
                mWidgetInfo_1.gameObject.SetActive(false);
                mWidgetInfo_2.gameObject.SetActive(true);
                return;
            }
            mWidgetInfo_1.gameObject.SetActive(true);
            mWidgetInfo_2.gameObject.SetActive(false);
            mEntity = entity;
            if (showBack)
            {
                mBackground.SetActive(true);
            }
            else
            {
                mBackground.SetActive(false);
            }
            mSpriteTaskIcon.spriteName = entity.Icon;
            // Each "$" in the localized description is replaced by the completion value, so
            // "Collect $ coins" with a value of 50 reads "Collect 50 coins".
            mLabelDescribe.text = Localization.Get(entity.TaskDescribe).Replace("$", entity.CompletionValue.ToString());
            mLabelAward.text = "X" + entity.Award.ToString();


            // The receive button needs both a reached goal and enableRewardButton, so with the
            // flag false a completed task still shows its progress.
            if (entity.CurrentDegree >= entity.CompletionValue && enableRewardButton)
            {
                mProgressNode.SetActive(false);
                mReceiveNode.SetActive(true);
            }
            else
            {
                mProgressNode.SetActive(true);
                mReceiveNode.SetActive(false);
                // The level is shown one-based, so CurrentLevel 0 displays as "lV:1".
                mLabelTaskLevel.text = "lV:" + (entity.CurrentLevel + 1u);
                mLabelTaskDegree.text = entity.CurrentDegree + "/" + entity.CompletionValue;
                // Both values are cast to float so the fill is fractional, so degree 30 of 120
                // gives 0.25.
                mProgressBar.value = (float)entity.CurrentDegree / (float)entity.CompletionValue;
            }

        }

    }
}
