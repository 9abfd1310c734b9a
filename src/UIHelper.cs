using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using VALLANIA;

namespace BeldeVia
{
    /// <summary>
    /// Shared window chores: time and number formatting, count-up labels of the result windows,
    /// drop icon rows, and the window messages of the online hub.
    /// </summary>
    public static class UIHelper
    {
        public enum ECountWndState
        {
            EWS_Nothing,
            EWS_FightTime,
            EWS_ExpAndGold,
        }

        public const string DropItemPrefabName = "ItemDropShow";

        // Drop icons built per result window.
        const int mDropShowCount = 6;

        // Seconds a time count takes; gold, score and exp counts take about this many ticks.
        const float mTimeCountSeconds = 1f;
        const uint mCountTicks = 30;

        #region Formatting

        /// <summary>
        /// Seconds as "hh:mm:ss"; negative counts as 0.
        /// </summary>
        public static string FormatTime(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>
        /// A number in the art font: each digit becomes the font's symbol prefix + digit, e.g.
        /// 25 with "MN" gives "MN2MN5".
        /// </summary>
        public static string SetStaticFigure(uint number, string prefix)
        {
            string digits = number.ToString();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < digits.Length; ++i)
            {
                sb.Append(prefix).Append(digits[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// One sprite for all four states of the button.
        /// </summary>
        public static void SetButtonSprite(UIButton button, string spriteName)
        {
            if (button == null)
            {
                return;
            }
            button.normalSprite = spriteName;
            button.hoverSprite = spriteName;
            button.pressedSprite = spriteName;
            button.disabledSprite = spriteName;
        }

        /// <summary>
        /// Plays the tween from its start in the direction given.
        /// </summary>
        public static void ActionTween(UITweener tween, bool forward = true)
        {
            if (tween == null)
            {
                return;
            }
            tween.Play(forward);
            tween.ResetToBeginning();
        }

        /// <summary>
        /// Turns the touch rotation of the shown model on or off (the main city handles it).
        /// </summary>
        public static void ActionModelArcBall(bool action)
        {
            Message msg = new Message("ActionUnitArcBar");
            msg.AddArg("Action", action);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        #endregion

        #region Counts of the result windows

        /// <summary>
        /// Minutes and seconds of "mm:ss" (or "hh:mm:ss") into two labels, each after its color.
        /// </summary>
        public static void SetUITime(UILabel minutes, UILabel seconds, string time, string colorM, string colorS)
        {
            string[] parts = (time ?? string.Empty).Split(':');
            string m = parts.Length >= 2 ? parts[parts.Length - 2] : "00";
            string s = parts[parts.Length - 1];
            if (minutes != null)
            {
                minutes.text = colorM + m;
            }
            if (seconds != null)
            {
                seconds.text = colorS + s;
            }
        }

        /// <summary>
        /// One tick of a time count-up from cur to max, shown as minutes and seconds; returns
        /// the new value, exactly max at the end. time is cur as the caller formats it; the new
        /// value is shown in the same "mm:ss" form.
        /// </summary>
        public static float SetUITimeCount(UILabel minutes, UILabel seconds, string time, float tick, float max, float cur)
        {
            float next = max;
            if (max > 0f && cur < max)
            {
                next = cur + Mathf.Max(max * tick / mTimeCountSeconds, tick);
                if (next >= max)
                {
                    next = max;
                }
            }
            int whole = (int)next;
            SetUITime(minutes, seconds, string.Format("{0:D2}:{1:D2}", whole / 60, whole % 60), string.Empty, string.Empty);
            return next;
        }

        public static uint SetUIGoldCount(UILabel label, uint cur, uint max)
        {
            return CountUp(label, cur, max);
        }

        public static uint SetUIScoreCount(UILabel label, uint cur, uint max)
        {
            return CountUp(label, cur, max);
        }

        static uint CountUp(UILabel label, uint cur, uint max)
        {
            uint next = max;
            if (cur < max)
            {
                uint step = Math.Max(1u, max / mCountTicks);
                next = max - cur > step ? cur + step : max;
            }
            if (label != null)
            {
                label.text = next.ToString();
            }
            return next;
        }

        /// <summary>
        /// One tick of the exp gain: the remaining exp cur counts down to 0 while the bar and the
        /// level show the account as it was before the remainder was added. Returns the new
        /// remainder.
        /// </summary>
        public static uint SetUIExpAndLvCount(UIProgressBar bar, UILabel level, uint cur, uint max)
        {
            uint step = Math.Max(1u, max / mCountTicks);
            uint next = cur > step ? cur - step : 0;

            AccountDataManager account = Singleton<AccountDataManager>.Instance;
            long shown = (long)account.Exp - next;
            long low = account.ExpToPreLevel;
            long high = account.ExpToNextLevel;
            uint shownLevel = account.Level;
            float value = 0f;
            if (shown < low)
            {
                // Still below the level reached with this gain.
                shownLevel = shownLevel > 1 ? shownLevel - 1 : shownLevel;
                value = 1f;
            }
            else if (high > low)
            {
                value = Mathf.Clamp01((float)(shown - low) / (high - low));
            }
            if (bar != null)
            {
                bar.value = value;
            }
            if (level != null)
            {
                level.text = "Lv." + shownLevel;
            }
            return next;
        }

        /// <summary>
        /// Sums the experience and gold among the cleared level's drops.
        /// </summary>
        public static void GetClearLevelExpAndGold(List<ItemMapCell> items, out uint exp, out uint gold)
        {
            exp = 0;
            gold = 0;
            if (items == null)
            {
                return;
            }
            for (int i = 0; i < items.Count; ++i)
            {
                if (items[i].type == DataType.PlayerExp)
                {
                    exp += (uint)items[i].number;
                }
                else if (items[i].type == DataType.Gold)
                {
                    gold += (uint)items[i].number;
                }
            }
        }

        #endregion

        #region Drop icons

        /// <summary>
        /// Builds the hidden drop icons of a result window in its grid.
        /// </summary>
        public static void CreateShowDropItem(string rename, List<ItemDropShow> items, WindowBase owner, UIGrid grid)
        {
            DestroyShowDropItem(items);
            for (int i = 0; i < mDropShowCount; ++i)
            {
                items.Add(new ItemDropShow(owner, grid.gameObject, rename + "#" + i));
            }
        }

        /// <summary>
        /// Shows one icon per drop, hides the rest and lays the grid out.
        /// </summary>
        public static void SetShowDropItem(List<ItemDropShow> items, List<LevelHelper.UIIcons> icons, UIGrid grid)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                if (icons != null && i < icons.Count)
                {
                    items[i].SetItemDropShow(true, icons[i].quality, icons[i].icon);
                }
                else
                {
                    items[i].SetItemDropShow(false);
                }
            }
            if (grid != null)
            {
                grid.Reposition();
            }
        }

        public static void DestroyShowDropItem(List<ItemDropShow> items)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                items[i].Destroy();
            }
            items.Clear();
        }

        #endregion

        #region Window messages

        /// <summary>
        /// Opens (or shows) the window named wnd, handing it data through its Show(data) when it
        /// has one, and covers the window it was opened from until the return.
        /// </summary>
        public static void SendUIMsgOpenWnd(string wnd, object data = null, string from = null)
        {
            WindowBase target = GetWindow(wnd);
            if (target == null)
            {
                return;
            }

            WindowBase source = GetWindow(from);
            if (source != null && source.WndObject != null)
            {
                // Covered without OnHide; the return shows it again as it was.
                source.WndObject.SetActive(false);
            }

            MethodInfo showData = null;
            if (data != null)
            {
                foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == "Show" && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(data))
                    {
                        showData = m;
                        break;
                    }
                }
            }
            if (showData != null)
            {
                showData.Invoke(target, new object[] { data });
            }
            else
            {
                Call(target, "Show");
            }

            SetMenuState(wnd, from);
        }

        /// <summary>
        /// Goes back from the window from to target: target is shown again (through its own
        /// Return&lt;target&gt; when open and it has one) and from is closed.
        /// </summary>
        public static void SendUIMsgReturnWnd(string target, string from)
        {
            WindowBase wnd = GetWindow(target);
            if (wnd != null)
            {
                MethodInfo ret = wnd.GetType().GetMethod("Return" + target, Type.EmptyTypes);
                if (ret != null && wnd.WndObject != null)
                {
                    ret.Invoke(wnd, null);
                }
                else
                {
                    Call(wnd, "Show");
                }
            }

            WindowBase source = GetWindow(from);
            if (source != null && source != wnd)
            {
                Call(source, "Close");
            }
        }

        /// <summary>
        /// Equip (equip true) sends the slot change to the server and marks the assembly window
        /// on success; a selection only tells the model stage.
        /// </summary>
        public static void SendUIMsgAssmbly(bool equip, AVATAR_ITEM_SLOT slot, ulong bagID, bool showModel)
        {
            Message msg = new Message("UI_Assembly");
            msg.AddArg("Equip", equip);
            msg.AddArg("Slot", slot);
            msg.AddArg("BagID", bagID);
            msg.AddArg("ShowModel", showModel);
            Singleton<MsgManager>.Instance.SendMessage(msg);

            if (!equip)
            {
                return;
            }
            Singleton<CurrentEquip>.Instance.ChangeCommit(bagID, slot);
            WndMainCity.FollowEquip();
            Singleton<CurrentEquip>.Instance.PushChange(ret =>
            {
                if (ret >= 0 && Window<WndAssembly>.Exist)
                {
                    Window<WndAssembly>.Instance.EquipSuccess(slot);
                }
            });
        }

        /// <summary>
        /// Tells the model stage that the assembly details panel opened or closed.
        /// </summary>
        public static void SendUIMsgAssmblyDetailed(bool detailed)
        {
            Message msg = new Message("UI_AssemblyDetailed");
            msg.AddArg("Action", detailed);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// A started level is entered: the hub windows are put away and the play state begins.
        /// </summary>
        public static void SendUIMsgEnterPlay()
        {
            Singleton<MsgManager>.Instance.SendMessage(new Message("EnterPlay"));
            // only the server's start (Global.StartFightCallback) comes here
            WndMainCity.ServerLevel = true;

            WindowBase[] open = WindowBase.OpenWindows.ToArray();
            for (int i = 0; i < open.Length; ++i)
            {
                if (open[i].IsVisible)
                {
                    Call(open[i], "Hide");
                }
            }
            GameManager.Instance.Reset();
            Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Play);
        }

        /// <summary>
        /// The menu bar follows the window opened from it, and remembers where a level-up or
        /// star-up came from for its return.
        /// </summary>
        static void SetMenuState(string wnd, string from)
        {
            if (!Window<WndMenu>.Exist)
            {
                return;
            }
            string returnMsg = (from != null && from.StartsWith("Wnd")) ? "Return" + from.Substring(3) : null;
            switch (wnd)
            {
                case "WndTopUp":
                    Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_TopUp, true, null);
                    break;
                case "WndUpLevel":
                    Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_UpLevel, false, returnMsg);
                    break;
                case "WndUpStar":
                    Window<WndMenu>.Instance.SetMenuState(EMenuState.EMS_UpStar, false, returnMsg);
                    break;
            }
        }

        /// <summary>
        /// Window&lt;T&gt;.Instance of the window class of that name; null (logged) if none.
        /// </summary>
        static WindowBase GetWindow(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type type = typeof(WindowBase).Assembly.GetType(typeof(WindowBase).Namespace + "." + name);
            PropertyInfo instance = type == null ? null
                : type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (instance == null || !typeof(WindowBase).IsAssignableFrom(type))
            {
                Debug.LogWarning("UIHelper: no window " + name);
                return null;
            }
            return instance.GetValue(null, null) as WindowBase;
        }

        static void Call(WindowBase wnd, string method)
        {
            wnd.GetType().GetMethod(method, Type.EmptyTypes).Invoke(wnd, null);
        }

        #endregion
    }
}
