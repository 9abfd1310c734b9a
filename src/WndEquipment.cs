/*
 * Runs the equipment screen: five star tiers of equip slots in an upper scroll view that pages
 * horizontally, and a lower backpack grid that lists only items of the tier being viewed. OnOpen
 * binds the widgets, reads base stats and the shared equip and backpack data from GameDataManager,
 * and rebuilds the slot items from curEquiped. OnShow rebuilds the backpack list and the stat
 * labels. Equipping goes through CreateEquipmentInSlot, which records the item, creates its slot
 * view, updates occupancy, counters, stat bonuses and fight point, then saves to PlayerPrefs and
 * reports achievement progress. CurStarIndex is changed by both the arrow buttons and drag
 * snapping, and it decides which tier the backpack grid shows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

namespace BeldeVia
{
    public class WndEquipment : Window<WndEquipment>
    {
        public override string PrefabName
        {
            get
            {
                return "WndEquipment";
            }
        }

        /// <summary>
        /// Backpack thumbnails for the current star tier only. CreateEquipmentItem rebuilds this
        /// list, ClearEquipmentItem and ClearData destroy it, and after SortEquipmentItem its order
        /// matches the sibling order in the grid.
        /// </summary>
        private List<ItemEquipment> mEquipmentItems = new List<ItemEquipment>();

        public List<ItemEquipment> EquipmentItems
        {
            get
            {
                return mEquipmentItems;
            }
            set
            {
                mEquipmentItems = value;
            }
        }
        /// <summary>
        /// Maps star tier (1-5) to a list of (slot index p, equipment) pairs. OnOpen and OnShow
        /// assign GameDataManager's dictionary here, so adding to it also changes that shared
        /// object. SaveCurEquiped turns it into a string.
        /// </summary>
        private Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>> curEquiped = new Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>>();
        
        /// <summary>
        /// The setter only swaps the working dictionary. No slot items or labels are rebuilt from
        /// the new value.
        /// </summary>
        public Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>> CurEquiped
        {
            get
            {
                return curEquiped;
            }
            set
            {
                curEquiped = value;
            }
        }
        
        private UIScrollView mScrollViewEquipment;//装备栏滚动列表
        private UIGrid mGridBeEquip;//上方装备栏
        private UIScrollView mScrollViewEquipmentList;//背包列表
        private UIGrid mGridEquipment;//下方背包

        /// <summary>
        /// One page dot per star tier. UpDataIndex sets every dot to ui_zb_dian2 and then marks the
        /// current tier's dot with ui_zb_dian1.
        /// </summary>
        private UISprite index1;//下标1
        private UISprite index2;//下标2
        private UISprite index3;//下标3
        private UISprite index4;//下标4
        private UISprite index5;//下标5

        /// <summary>
        /// Read from PlayerPrefs key "WaitPassLevelIDIndex" (default 1) in OnOpen, then compared
        /// with the UnlockEquip thresholds in UnlockEquipmentbb.
        /// </summary>
        private int CurLevelnum;

        //解锁星级
        private UILabel mStar1top;
        private UILabel mStar2top;
        private UILabel mStar3top;
        private UILabel mStar4top;
        private UILabel mStar5top;

        //当前最大解锁星级
        private int mCurMaxStarIndex; 

        /// <summary>
        /// Highest star tier unlocked for CurLevelnum. UnlockEquipmentbb writes it as a value from
        /// 1 to 5.
        /// </summary>
        public int CurMaxStarIndex
        {
            get { return mCurMaxStarIndex; }
            set { mCurMaxStarIndex = value; }
        }

        /// <summary>
        /// SpringEquipedPanel hides the left arrow on tier 1 and the right arrow on tier 5.
        /// </summary>
        private UnityEngine.BoxCollider mButtonLeft;//左箭头
        private UnityEngine.BoxCollider mButtonRight;//右箭头

        //当前页面装备栏穿的星级
        private int CurStarIndex = 1;

        /// <summary>
        /// Number of items equipped per star tier. CreateEquipmentInSlot adds one on every call,
        /// both when restoring and when equipping new items. Only ClearData empties it.
        /// </summary>
        private Dictionary<int, int> mStarEquipCountDic = new Dictionary<int, int>();

        public Dictionary<int, int> StarEquipCountDic
        {
            get
            {
                return mStarEquipCountDic;
            }
            set
            {
                mStarEquipCountDic = value;
            }
        }

        private UILabel mPlayerName;//名字

        public UILabel PlayerName
        {
            get { return mPlayerName; }
            set { mPlayerName = value; }
        }

        private UILabel mPower;//战力

        public UILabel Power
        {
            get { return mPower; }
            set { mPower = value; }
        }

        private UILabel mLife;//生命

        public UILabel Life
        {
            get { return mLife; }
            set { mLife = value; }
        }

        private UILabel mForce;//力量

        public UILabel Force
        {
            get { return mForce; }
            set { mForce = value; }
        }

        private UILabel mPhysicalResistance;//物抗

        public UILabel PhysicalResistance
        {
            get { return mPhysicalResistance; }
            set { mPhysicalResistance = value; }
        }

        private UILabel mAttack;//攻击

        public UILabel Attack
        {
            get { return mAttack; }
            set { mAttack = value; }
        }

        private UILabel mMoveSpeed;//移速

        public UILabel MoveSpeed
        {
            get { return mMoveSpeed; }
            set { mMoveSpeed = value; }
        }

        private UISprite mPlyerIcon;//头像

        public UISprite PlyerIcon
        {
            get { return mPlyerIcon; }
            set { mPlyerIcon = value; }
        }

        private UILabel mTips; //提示

        public UILabel Tips
        {
            get { return mTips; }
            set { mTips = value; }
        }

        private UILabel mtip;  //左下角提示

        public UILabel Mtip
        {
            get { return mtip; }
            set { mtip = value; }
        }

        public UIGrid GridEquipment
        {
            get { return mGridEquipment; }
            set { mGridEquipment = value; }
        }

        public UIScrollView ScrollViewEquipmentList
        {
            get { return mScrollViewEquipmentList; }
            set { mScrollViewEquipmentList = value; }
        }

        public UIGrid GridBeEquip
        {
            get { return mGridBeEquip; }
            set { mGridBeEquip = value; }
        }

        public UIScrollView ScrollViewEquipment
        {
            get { return mScrollViewEquipment; }
        }

        private List<ItemBeEquip> mBeEquipItems = new List<ItemBeEquip>();

        public List<ItemBeEquip> BeEquipItems
        {
            get { return mBeEquipItems; }
        }

        /// <summary>
        /// Backpack amounts keyed "ID|EquipLvID". CreateEquipmentItem splits this format on '|' to
        /// build entities.
        /// </summary>
        private Dictionary<string, int> equipmentBackpack = new Dictionary<string, int>();
        /// <summary>
        /// Equipped counts, keyed "ID|EquipLvID" in the same format as the backpack.
        /// setEquipedCount maintains them.
        /// </summary>
        private Dictionary<string, int> EquipedCount = new Dictionary<string, int>();
        /// <summary>
        /// Entities behind the thumbnails now in the backpack grid. It is filled and cleared
        /// together with mEquipmentItems.
        /// </summary>
        private List<EquipmentDataEntity> bagEquipList = new List<EquipmentDataEntity>();

        /// <summary>
        /// Base stats read from GameDataManager in OnOpen. The labels show them before the green
        /// "+bonus" part.
        /// </summary>
        private uint fightpoint;//战力
        private uint life;//生命
        private uint force;//力量
        private uint physicalresistance;//物抗
        private uint attack;//攻击
        private uint movespeed;//移速

        /// <summary>
        /// Bonus totals from equipped items' buffs. UpdataAttribute adds to them on equip and
        /// subtracts on unequip. addforce collects critical-rate buffs, to match force being read
        /// from CriticalRate.
        /// </summary>
        private int addfightpoint;
        private int addlife;
        private int addforce;
        private int addphysicalresistance;
        private int addattack;
        private int addmovespeed;

        private string playername;

        /// <summary>
        /// Slot occupancy per star tier and slot index. Entries appear only when setHasEquip is
        /// called, and HasEquip reads a missing entry as false.
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> hasEquip = new Dictionary<int, Dictionary<int, bool>>();//false 没  true 有
        /// <summary>
        /// Children 0-4 of Grid_BeEquip, one per star tier. Each one's own children are the slots,
        /// addressed by index p in CreateEquipmentInSlot.
        /// </summary>
        private GameObject mStarOneEquip;
        private GameObject mStarTwoEquip;
        private GameObject mStarThreeEquip;
        private GameObject mStarFourEquip;
        private GameObject mStarFiveEquip;

        /// <summary>
        /// Widgets are bound before anything reads them, and Grid_BeEquip must have at least five
        /// children in tier order or GetChild throws. Bonuses and EquipmentFightPoint are zeroed
        /// before CreateEquipedItem replays every equipped item. setStartoptext runs before
        /// UnlockEquipmentbb so the unlocked tiers' labels overwrite the templated ones.
        /// </summary>
        protected override bool OnOpen()
        {
            hasEquip.Clear();
            CurLevelnum = PlayerPrefs.GetInt("WaitPassLevelIDIndex", 1);
            mGridBeEquip = Grid("Grid_BeEquip");
            mGridEquipment = Grid("Grid_Equipment");
            mScrollViewEquipment = ScrollView("ScrollView_Equipment");
            // When a drag on the tier scroll view ends, EquipedOnDragFinished snaps it to a tier
            // page. The backpack list has its own handler for drag end.
            mScrollViewEquipment.onDragFinished = EquipedOnDragFinished;
            mScrollViewEquipmentList = ScrollView("ScrollView_EquipmentList");
            mScrollViewEquipmentList.onDragFinished = EquipListOnDragFinished;
            fightpoint = Singleton<GameDataManager>.Instance.PlayerFightPoint;
            mPlayerName = Label("Label_Name");
            mPower = Label("Label_Power");
            mLife = Label("Label_Life");
            mForce = Label("Label_Force");
            mPhysicalResistance = Label("Label_PhysicalResistance");
            mAttack = Label("Label_Attack");
            mMoveSpeed = Label("Label_MoveSpeed");
            mTips = Label("Label_Tips");
            mtip = Label("Label_tip");
            mPlyerIcon = Sprite("Sprite_PlayerIcon");

            index1 = Sprite("Sprite_index#1");
            index2 = Sprite("Sprite_index#2");
            index3 = Sprite("Sprite_index#3");
            index4 = Sprite("Sprite_index#4");
            index5 = Sprite("Sprite_index#5");


            mStar1top = Label("Label_Top1");
            mStar2top = Label("Label_Top2");
            mStar3top = Label("Label_Top3");
            mStar4top = Label("Label_Top4");
            mStar5top = Label("Label_Top5");

            mButtonLeft = Button("Button_Left");
            mButtonRight = Button("Button_Right");

            // Zeroed because CreateEquipedItem → CreateEquipmentInSlot → UpdataAttribute adds each
            // equipped item's FightPoint back. For example, items worth 120 and 80 leave it at
            // 200.
            Singleton<GameDataManager>.Instance.EquipmentFightPoint = 0;

            mStarOneEquip = mGridBeEquip.GetChild(0).gameObject;
            mStarTwoEquip = mGridBeEquip.GetChild(1).gameObject;
            mStarThreeEquip = mGridBeEquip.GetChild(2).gameObject;
            mStarFourEquip = mGridBeEquip.GetChild(3).gameObject;
            mStarFiveEquip = mGridBeEquip.GetChild(4).gameObject;

            playername = PlayerPrefs.GetString("PlayerName", "Player123");
            mPlayerName.text = playername;
            mPlyerIcon.spriteName = Singleton<GameDataManager>.Instance.CurRole.Icon;
            // This uses the fightpoint read above. Each replayed item then raises fightpoint and
            // rewrites this label in UpdataAttribute.
            mPower.text = string.Format("[FFC62EFF]" + Localization.Get("1350007") + ": {0}[-]", fightpoint);

            fightpoint = Singleton<GameDataManager>.Instance.PlayerFightPoint;
            life = Singleton<GameDataManager>.Instance.CurRole.MaxHp;
            // The force stat shows the role's critical rate, and UpdataAttribute puts
            // EAT_CriticalRate buffs into addforce to match.
            force = Singleton<GameDataManager>.Instance.CurRole.CriticalRate;
            // The base physical resistance is fixed at 0, so this label shows only the buff bonus
            // on top of it.
            physicalresistance = 0;
            attack = Singleton<GameDataManager>.Instance.CurWeapon.PhysicalAttack;
            movespeed = Singleton<GameDataManager>.Instance.CurRole.MoveSpeed; 

            // Reset so that replaying the equipped items does not stack on totals left from an
            // earlier open.
            addfightpoint = 0;
            addlife = 0;
            addforce = 0;
            addphysicalresistance = 0;
            addattack = 0;
            addmovespeed = 0;
            //初始化背包,以及已装备空五个

            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;
            // Same reference as GameDataManager.CurEquiped. New equips made in this window go
            // straight into the shared dictionary.
            curEquiped = Singleton<GameDataManager>.Instance.CurEquiped;
            setStartoptext();
            UnlockEquipmentbb();
            // Uses the default inCurequips = true, so restoring does not add entries to
            // curEquiped, call AddEquipment or save. That also means curEquiped is not changed
            // while CreateEquipedItem enumerates it, which would otherwise throw.
            CreateEquipedItem();
            return true;
        }

        /// <summary>
        /// Each show starts on tier 1. Only addattack is zeroed and recomputed by
        /// UpdataAttackAttribute, because attack buffs count only when their WeaponID matches the
        /// current CurWeaponID. The other bonus totals keep their accumulated values.
        /// </summary>
        protected override bool OnShow()
        {
            CurStarIndex = 1;
            mPlyerIcon.spriteName = Singleton<GameDataManager>.Instance.CurRole.Icon;
            addattack = 0;
            equipmentBackpack = Singleton<GameDataManager>.Instance.EquipmentBackpack;
            curEquiped = Singleton<GameDataManager>.Instance.CurEquiped;
            UnlockEquipmentbb();
            CreateEquipmentItem();
            UpdataAttackAttribute();
            CreatePlayerInfo();
            // Moves the tier view to page 1 and sets the arrows. The page dots are left as they
            // are.
            SpringEquipedPanel(CurStarIndex);
            GridEquipment.Reposition();
            // Hides WndMain's award widget while this window is shown. OnHide shows it again.
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(false);
            return true;
        }

        /// <summary>
        /// Disposes the wrappers of both the backpack items and the slot items before the base
        /// class dispose runs.
        /// </summary>
        protected override void OnDispose()
        {
            mEquipmentItems.ForEach(item =>
            {
                item.Dispose();
            });

            mBeEquipItems.ForEach(item =>
            {
                item.Dispose();
            });

            base.OnDispose();
        }

        /// <summary>
        /// 按键降序排序
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private Dictionary<string, int> SortBackpack(Dictionary<string, int> dic)
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            var sortDicDesc = dic.OrderByDescending(objdic => objdic.Key);
            foreach (KeyValuePair<string, int> Key in sortDicDesc)
            {
                dict.Add(Key.Key, Key.Value);
            }

            return dict;
        }

        /// <summary>
        /// Replays every entry of curEquiped into its tier's slot. Tiers outside 1-5 are skipped.
        /// Each case differs only in the star number passed on. The labels are refreshed once more
        /// at the end.
        /// </summary>
        private void CreateEquipedItem()
        {
            foreach (KeyValuePair<int, List<KeyValuePair<int, EquipmentDataEntity>>> keyValuePair in curEquiped)
            {
                switch (keyValuePair.Key)
                {
                    case 1:
                        foreach (var item in keyValuePair.Value)
                        {
                            CreateEquipmentInSlot(1, item.Key, item.Value);
                        }
                        break;
                    case 2:
                        foreach (var item in keyValuePair.Value)
                        {
                            CreateEquipmentInSlot(2, item.Key, item.Value);
                        }
                        break;
                    case 3:
                        foreach (var item in keyValuePair.Value)
                        {
                            CreateEquipmentInSlot(3, item.Key, item.Value);
                        }
                        break;
                    case 4:
                        foreach (var item in keyValuePair.Value)
                        {
                            CreateEquipmentInSlot(4, item.Key, item.Value);
                        }
                        break;
                    case 5:
                        foreach (var item in keyValuePair.Value)
                        {
                            CreateEquipmentInSlot(5, item.Key, item.Value);
                        }
                        break;
                    default:
                        break;
                }
            }
            CreatePlayerInfo();
        }

        /// <summary>
        /// Places equipment entity in slot p of tier star. Pass inCurequips = false for a new
        /// equip, so the item is also recorded in curEquiped, sent to AddEquipment with -1, saved
        /// and pushed to WndMain. Pass true for an item already recorded, which only rebuilds the
        /// view and the counters.
        /// </summary>
        public void CreateEquipmentInSlot(int star, int p, EquipmentDataEntity equipmentDataEntity, bool inCurequips = true)
        {
            if (!inCurequips)
            {
                //先记录当前穿的装备
                if (curEquiped.ContainsKey(star))
                {
                    // An existing tier list gets a fresh EquipmentDataEntity built from ID,
                    // EquipLvID and Amount. A new tier stores the passed entity itself.
                    var kvc = new KeyValuePair<int, EquipmentDataEntity>(p, new EquipmentDataEntity(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, equipmentDataEntity.Amount));
                    curEquiped[star].Add(kvc);
                }
                else
                {
                    var kvc = new KeyValuePair<int, EquipmentDataEntity>(p, equipmentDataEntity);
                    var kvList = new List<KeyValuePair<int, EquipmentDataEntity>>
                    {
                        kvc
                    };
                    curEquiped.Add(star, kvList);
                }
            }

            //因为穿了装备，所以该星级的数量要+1
            if (mStarEquipCountDic.ContainsKey(star))
            {
                mStarEquipCountDic[star]++;
            }
            else
            {
                mStarEquipCountDic.Add(star, 1);
            }


            // Only a new equip takes one of this ID and level through AddEquipment.
            if (!inCurequips)
            {
                Singleton<GameDataManager>.Instance.AddEquipment(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, -1);
            }
            // Picks the tier object; p must be below that tier's slot count or GetChild throws. A
            // star outside 1-5 creates no slot item, but the count above and the stat update below
            // still run.
            switch (star)
            {
                case 1:
                    ItemBeEquip ibe1 = new ItemBeEquip(this, mStarOneEquip.transform.GetChild(p).gameObject, null);
                    ibe1.setBeEquipmentInfo(equipmentDataEntity, p);
                    mBeEquipItems.Add(ibe1);
                    setHasEquip(star, p, true);
                    setEquipedCount(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, 1);
                    break;
                case 2:
                    ItemBeEquip ibe2 = new ItemBeEquip(this, mStarTwoEquip.transform.GetChild(p).gameObject, null);
                    ibe2.setBeEquipmentInfo(equipmentDataEntity, p);
                    mBeEquipItems.Add(ibe2);
                    setHasEquip(star, p, true);
                    setEquipedCount(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, 1);
                    break;
                case 3:
                    ItemBeEquip ibe3 = new ItemBeEquip(this, mStarThreeEquip.transform.GetChild(p).gameObject, null);
                    ibe3.setBeEquipmentInfo(equipmentDataEntity, p);
                    mBeEquipItems.Add(ibe3);
                    setHasEquip(star, p, true);
                    setEquipedCount(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, 1);
                    break;
                case 4:
                    ItemBeEquip ibe4 = new ItemBeEquip(this, mStarFourEquip.transform.GetChild(p).gameObject, null);
                    ibe4.setBeEquipmentInfo(equipmentDataEntity, p);
                    mBeEquipItems.Add(ibe4);
                    setHasEquip(star, p, true);
                    setEquipedCount(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, 1);
                    break;
                case 5:
                    ItemBeEquip ibe5 = new ItemBeEquip(this, mStarFiveEquip.transform.GetChild(p).gameObject, null);
                    ibe5.setBeEquipmentInfo(equipmentDataEntity, p);
                    mBeEquipItems.Add(ibe5);
                    setHasEquip(star, p, true);
                    setEquipedCount(equipmentDataEntity.ID, equipmentDataEntity.EquipLvID, 1);
                    break;
                default:
                    break;
            }

            // Adds this item's buffs and fight point, then redraws the stat labels.
            UpdataAttribute(equipmentDataEntity, true);
            CreatePlayerInfo();

            // Persists the changed curEquiped and refreshes the fight point shown by WndMain, but
            // only for new equips.
            if (!inCurequips)
            {
                SaveCurEquiped(curEquiped);
                Window<WndMain>.Instance.SetPlayerFightPoint();
            }
            //变为写成1到5星成就
            string LevelAchievementID = (star + 11).ToString();
            string EquipAchievementID = (star + 16).ToString();

            List<KeyValuePair<int, EquipmentDataEntity>> kv;

            // Counts this tier's items with QualityValue 3 and 4 and reports each count. For
            // example, tier 2 holding qualities 3, 3 and 4 reports ("13", 2) and ("18", 1). This
            // also runs when restoring.
            if (curEquiped.TryGetValue(star, out kv))
            {
                int stair = 0, quartet = 0;
                for (int i = 0; i < kv.Count; i++)
                {
                    if (kv[i].Value.QualityValue == 3)
                    {
                        stair += 1;
                    }
                    if (kv[i].Value.QualityValue == 4)
                    {
                        quartet += 1;
                    }
                }
                Singleton<GameDataManager>.Instance.UnLockGoogleAchievement(LevelAchievementID, stair);
                Singleton<GameDataManager>.Instance.UnLockGoogleAchievement(EquipAchievementID, quartet);
            }
        }

        /// <summary>
        /// 根据装备增加属性布尔值
        /// </summary>
        /// <param name="ed"></param>
        /// <param name="doequip">doequip=true表示装备操作，反之则为卸下操作</param>
        public void UpdataAttribute(EquipmentDataEntity ed, bool doequip)
        {
            foreach (string Key in ed.BuffList)
            {
                BuffDataEntity bdata = new BuffDataEntity(Key);
                var nKey = (Unit.EAttributeType)(int)bdata.TargetVariable;
                switch (nKey)
                {
                    // The four attack kinds share one total, and they count only for the weapon
                    // whose ID matches CurWeaponID.
                    case Unit.EAttributeType.EAT_PhysicalAttack:
                    case Unit.EAttributeType.EAT_IceAttack:
                    case Unit.EAttributeType.EAT_FireAttack:
                    case Unit.EAttributeType.EAT_ThunderAttack:
                        {
                            if (bdata.WeaponID == Singleton<GameDataManager>.Instance.CurWeaponID)//只升级当前武器属性
                            {
                                if (doequip == true)
                                {
                                    addattack += bdata.AddValue;
                                }
                                else
                                {
                                    addattack -= bdata.AddValue;
                                }
                            }
                        }
                        break;
                    case Unit.EAttributeType.EAT_MoveSpeed:
                        {
                            if (doequip == true)
                            {
                                addmovespeed += bdata.AddValue;
                            }
                            else
                            {
                                addmovespeed -= bdata.AddValue;
                            }
                        }
                        break;
                    case Unit.EAttributeType.EAT_PhysicalResistance:
                        {
                            if (doequip == true)
                            {
                                addphysicalresistance += bdata.AddValue;
                            }
                            else
                            {
                                addphysicalresistance -= bdata.AddValue;
                            }
                        }
                        break;
                    case Unit.EAttributeType.EAT_CriticalRate:
                        {
                            if (doequip == true)
                            {
                                addforce += bdata.AddValue;
                            }
                            else
                            {
                                addforce -= bdata.AddValue;
                            }
                        }
                        break;
                    case Unit.EAttributeType.EAT_MaxHP:
                        {
                            if (doequip == true)
                            {
                                addlife += bdata.AddValue;
                            }
                            else
                            {
                                addlife -= bdata.AddValue;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            if (doequip == true)
            {
                fightpoint = fightpoint + ed.FightPoint;
                Singleton<GameDataManager>.Instance.EquipmentFightPoint = Singleton<GameDataManager>.Instance.EquipmentFightPoint + ed.FightPoint;
            }
            else
            {
                fightpoint = fightpoint - ed.FightPoint;
                Singleton<GameDataManager>.Instance.EquipmentFightPoint = Singleton<GameDataManager>.Instance.EquipmentFightPoint - ed.FightPoint;
            }
            // Rewrites the power label with the same gold NGUI colour tag that OnOpen uses.
            mPower.text = string.Format("[FFC62EFF]{0}: {1}[-]", Localization.Get("1350007"), fightpoint);
        }

        /// <summary>
        /// Adds the attack-type buffs of every slot item that match the current weapon to
        /// addattack. The caller must zero addattack first, as OnShow does, or the totals double.
        /// </summary>
        private void UpdataAttackAttribute()
        {
            foreach (ItemBeEquip item in BeEquipItems)
            {
                foreach (string Key in item.MEquipmentDataEntity.BuffList)
                {
                    BuffDataEntity bdata = new BuffDataEntity(Key);
                    var nKey = (Unit.EAttributeType)(int)bdata.TargetVariable;
                    switch (nKey)
                    {
                        case Unit.EAttributeType.EAT_PhysicalAttack:
                        case Unit.EAttributeType.EAT_IceAttack:
                        case Unit.EAttributeType.EAT_FireAttack:
                        case Unit.EAttributeType.EAT_ThunderAttack:
                            {
                                if (bdata.WeaponID == Singleton<GameDataManager>.Instance.CurWeaponID)//只升级当前武器属性
                                {
                                    addattack = (int)(addattack + bdata.AddValue);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes every (tier, slot, ID, level) entry as "tier|slot|ID|EquipLvID" followed by a
        /// comma, including the last one. For example, tier 2, slot 3, ID "A", level 5 gives
        /// "2|3|A|5,", and an empty dictionary gives "". The string goes to PlayerPrefs key
        /// "CurEqiupeds", and the dictionary is handed to GameDataManager.CurEquiped.
        /// </summary>
        public void SaveCurEquiped(Dictionary<int, List<KeyValuePair<int, EquipmentDataEntity>>> curEquiped)
        {
            StringBuilder strings = new StringBuilder();
            foreach (KeyValuePair<int, List<KeyValuePair<int, EquipmentDataEntity>>> Key in curEquiped)
            {
                foreach (KeyValuePair<int, EquipmentDataEntity> item in Key.Value)
                {
                    strings.Append(Key.Key.ToString() + "|" + item.Key.ToString() + "|" + item.Value.ID + "|" + item.Value.EquipLvID.ToString());
                    strings.Append(",");
                }
            }
            PlayerPrefs.SetString("CurEqiupeds", strings.ToString());
            Singleton<GameDataManager>.Instance.CurEquiped = curEquiped;
        }

        /// <summary>
        /// Keys on "id|lv". A key already present grows by num, and a key seen for the first time
        /// is added with count 1.
        /// </summary>
        private void setEquipedCount(string id, uint lv, int num)
        {
            string key = id + "|" + lv.ToString();
            if (EquipedCount.ContainsKey(key))
            {
                EquipedCount[key] = EquipedCount[key] + num;
            }
            else
            {
                EquipedCount.Add(key, 1);
            }
        }
        /// <summary>
        /// 设置该槽位是否被占的bool值
        /// </summary>
        /// <param name="star">star级数</param>
        /// <param name="p">第几个槽</param>
        /// <param name="hasequip">true为被占</param>
        public void setHasEquip(int star, int p, bool hasequip)
        {
            if (hasEquip.ContainsKey(star))
            {
                if (hasEquip[star].ContainsKey(p))
                {
                    hasEquip[star][p] = hasequip;
                }
                else
                {
                    hasEquip[star].Add(p, hasequip);
                }
            }
            else
            {
                Dictionary<int, bool> bkv = new Dictionary<int, bool>();
                bkv.Add(p, hasequip);
                hasEquip.Add(star, bkv);
            }
        }

        /// <summary>
        /// Returns false for an unknown tier or slot, so slots that were never set read as free.
        /// </summary>
        public bool HasEquip(int star, int p)
        {
            if (hasEquip.ContainsKey(star))
            {
                if (hasEquip[star].ContainsKey(p))
                {
                    return hasEquip[star][p];
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 创建背包列表中当前星级的装备缩略图
        /// </summary>
        private void CreateEquipmentItem()
        {
            ClearEquipmentItem();
            foreach (KeyValuePair<string, int> kv in equipmentBackpack)
            {
                string[] split = kv.Key.Split(new char[] { '|' });
                EquipmentDataEntity ed = new EquipmentDataEntity(split[0], uint.Parse(split[1]), kv.Value);
                if (ed.StarLevel == CurStarIndex)
                {
                    bagEquipList.Add(ed);
                    ItemEquipment item = new ItemEquipment(this, GridEquipment.gameObject, null);
                    item.setEquipmentInfo(ed, kv.Value);
                    mEquipmentItems.Add(item);
                    GridEquipment.AddChild(item.WndObject.transform);
                }
            }
            SortEquipmentItem();
            GridEquipment.Reposition();
        }

        /// <summary>
        /// 重排序
        /// </summary>
        public void SortEquipmentItem()
        {
            mEquipmentItems.Sort(new EquipmentItemComparer());
            for (int i = 0; i < mEquipmentItems.Count; i++)
            {
                mEquipmentItems[i].WndObject.transform.SetSiblingIndex(i);
            }
        }
        private class EquipmentItemComparer : IComparer<ItemEquipment>
        {
            public EquipmentItemComparer()
            {

            }
            /// <summary>
            /// Returns y minus x. For example, x = 300 and y = 500 give 200, so x is placed after
            /// y.
            /// </summary>
            int IComparer<ItemEquipment>.Compare(ItemEquipment x, ItemEquipment y)
            {
                return (int)(y.Entity.FightPoint - x.Entity.FightPoint);
            }
        }

        /// <summary>
        /// Saves the current equips first, because ClearData then clears the counters and destroys
        /// the item views. Widget references are released, and OnOpen binds them again.
        /// </summary>
        protected override bool OnClose()
        {
            SaveCurEquiped(curEquiped);
            ClearData();
            mGridBeEquip = null;
            mGridEquipment = null;
            mScrollViewEquipment = null;
            mScrollViewEquipmentList = null;
            mPlayerName = null;
            mPower = null;
            mLife = null;
            mForce = null;
            mPhysicalResistance = null;
            mAttack = null;
            mMoveSpeed = null;
            mTips = null;
            mtip = null;
            mPlyerIcon = null;
            return true;
        }

        protected override bool OnHide()
        {
            Window<WndMain>.Instance.Widget_Award.gameObject.SetActive(true);
            return base.OnHide();
        }


        /// <summary>
        /// Every lock sprite is sent to TeachManeger under the single name "Sprite_Lock", and the
        /// click is dropped if that name is not enabled. The arrow branches keep CurStarIndex
        /// between 1 and 5 and refresh the view in a fixed order: page and arrows, then dots, then
        /// the backpack list.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            string gName = go.name;
            if (go.name.StartsWith("Sprite_Lock"))
            {
                gName = "Sprite_Lock";
            }
            if (Singleton<TeachManeger>.Instance.ButtonIsEnabled(gName, null)) { } else { return; }
            if (go.name == "Button_Close")
            {
                Hide();
            }
            else if (go.name.StartsWith("Sprite_Lock"))
            {
                ShowWarning(Localization.Get("1350025"));
            }
            else if (go.name == "Button_Left")
            {
                // From tier 2 it moves to tier 1. On tier 1 nothing happens.
                if (CurStarIndex >= 2)
                {
                    CurStarIndex--;
                    SpringEquipedPanel(CurStarIndex);
                    UpDataIndex(CurStarIndex);
                    CreateEquipmentItem();
                }
            }
            else if (go.name == "Button_Right")
            {
                // From tier 4 it moves to tier 5. On tier 5 nothing happens.
                if (CurStarIndex <= 4)
                {
                    CurStarIndex++;
                    SpringEquipedPanel(CurStarIndex);
                    UpDataIndex(CurStarIndex);
                    CreateEquipmentItem();
                }
            }
        }
        /// <summary>
        /// Destroys both sets of item views and clears every per-open record, so the next OnOpen
        /// rebuilds from curEquiped with counters starting at zero.
        /// </summary>
        private void ClearData()
        {
            foreach (var item in mEquipmentItems)
            {
                item.Destroy();
            }
            mEquipmentItems.Clear();
            foreach (var item in mBeEquipItems)
            {
                item.Destroy();
            }
            mBeEquipItems.Clear();
            EquipedCount.Clear();
            bagEquipList.Clear();
            mStarEquipCountDic.Clear();
            hasEquip.Clear();
        }

        /// <summary>
        /// Clears the backpack side only. Slot items, counters and occupancy stay as they are.
        /// </summary>
        private void ClearEquipmentItem()
        {
            foreach (var item in mEquipmentItems)
            {
                item.Destroy();
            }
            GridEquipment.Reposition();
            mEquipmentItems.Clear();
            bagEquipList.Clear();
        }

        public void OpenBuyPrompt(bool succeed, bool isDiamondCost, uint cost = 0)
        {
        }


        /// <summary>
        /// 根据当前关卡数解锁界面对应装备星级
        /// </summary>
        private void UnlockEquipmentbb()
        {
            if (CurLevelnum < int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[1]))
            {
                mCurMaxStarIndex = 1;
                mStar1top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350014")));
            }
            else if (CurLevelnum >= int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[1]) && CurLevelnum < int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[2]))
            {
                UnlockEquipmentByStar(2);
                mCurMaxStarIndex = 2;
            }
            else if (CurLevelnum >= int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[2]) && CurLevelnum < int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[3]))
            {
                UnlockEquipmentByStar(2);
                UnlockEquipmentByStar(3);
                mCurMaxStarIndex = 3;
            }
            else if (CurLevelnum >= int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[3]) && CurLevelnum < int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[4]))
            {
                UnlockEquipmentByStar(2);
                UnlockEquipmentByStar(3);
                UnlockEquipmentByStar(4);
                mCurMaxStarIndex = 4;
            }
            else if (CurLevelnum >= int.Parse(Singleton<GameDataManager>.Instance.UnlockEquip[4]))
            {
                UnlockEquipmentByStar(2);
                UnlockEquipmentByStar(3);
                UnlockEquipmentByStar(4);
                UnlockEquipmentByStar(5);
                mCurMaxStarIndex = 5;
            }
        }

        /// <summary>
        /// Sets the unlocked text on labels 1 through Star, then hides every descendant of tier
        /// Star's object whose name starts with "Sprite_Lock". Star must be at least 1 or GetChild
        /// throws.
        /// </summary>
        private void UnlockEquipmentByStar(int Star)
        {
            switch (Star)
            {
                case 2:
                    mStar1top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350014")));
                    mStar2top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350015")));
                    break;
                case 3:
                    mStar1top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350014")));
                    mStar2top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350015")));
                    mStar3top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350016")));
                    break;
                case 4:
                    mStar1top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350014")));
                    mStar2top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350015")));
                    mStar3top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350016")));
                    mStar4top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350017")));
                    break;
                case 5:
                    mStar1top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350014")));
                    mStar2top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350015")));
                    mStar3top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350016")));
                    mStar4top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350017")));
                    mStar5top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350018")));
                    break;
                default:
                    break;
            }
            //将父物体下的子物体全部找出来，是锁的全关
            foreach (UnityEngine.Transform item in mGridBeEquip.transform.GetChild(Star - 1).GetComponentsInChildren<UnityEngine.Transform>())
            {
                if (item.name.StartsWith("Sprite_Lock"))
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Fills each tier label with the "1350019" text, with '$' replaced by UnlockEquip[0..4] in
        /// order. UnlockEquip needs at least five entries.
        /// </summary>
        private void setStartoptext()
        {
            mStar1top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350019").Replace("$", Singleton<GameDataManager>.Instance.UnlockEquip[0])));
            mStar2top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350019").Replace("$", Singleton<GameDataManager>.Instance.UnlockEquip[1])));
            mStar3top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350019").Replace("$", Singleton<GameDataManager>.Instance.UnlockEquip[2])));
            mStar4top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350019").Replace("$", Singleton<GameDataManager>.Instance.UnlockEquip[3])));
            mStar5top.text = string.Format("[F5C603FF]{0}[-]", (Localization.Get("1350019").Replace("$", Singleton<GameDataManager>.Instance.UnlockEquip[4])));
        }

        /// <summary>
        /// Each label shows the base value in gold and then "+bonus" in green using NGUI colour
        /// tags. For example, life 500 and addlife 120 show 500 followed by a green "+120".
        /// </summary>
        public void CreatePlayerInfo()
        {
            mLife.text = string.Format("[FFC62EFF]" + Localization.Get("1350008") + "：[-]{0}[2BDF13FF]+{1}[-]", life, addlife);
            mForce.text = string.Format("[FFC62EFF]" + Localization.Get("1350009") + "：[-]{0}[2BDF13FF]+{1}[-]", force, addforce);
            mPhysicalResistance.text = string.Format("[FFC62EFF]" + Localization.Get("1350010") + "：[-]{0}[2BDF13FF]+{1}[-]", physicalresistance, addphysicalresistance);
            mAttack.text = string.Format("[FFC62EFF]" + Localization.Get("1350011") + "：[-]{0}[2BDF13FF]+{1}[-]", attack, addattack);
            mMoveSpeed.text = string.Format("[FFC62EFF]" + Localization.Get("1350012") + "：[-]{0}[2BDF13FF]+{1}[-]", movespeed, addmovespeed);
        }


        /// <summary>
        /// 滚动开始
        /// </summary>
        private void EquipListOnDragStart()
        {
        }

        /// <summary>
        /// 滚动结束
        /// </summary>
        private void EquipListOnDragFinished()
        {
            if ((!ScrollViewEquipmentList.shouldMoveVertically) && (mScrollViewEquipmentList.dragEffect == UIScrollView.DragEffect.MomentumAndSpring))
            {
                SpringPanel.Begin(ScrollViewEquipmentList.gameObject, new Vector3(0, 111, 0), 8);
            }
        }

        /// <summary>
        /// Snaps to the nearest tier page. Pages are 235 units apart, with cut points at x = -130,
        /// -370, -600 and -840. For example, x = -400 picks tier 3 and springs to -470. The dots
        /// and the backpack list are then rebuilt for that tier.
        /// </summary>
        private void EquipedOnDragFinished()
        {
            Vector3 mVector3 = Vector3.zero;
            if (ScrollViewEquipment.transform.localPosition.x >= -130)
            {
                CurStarIndex = 1;
                mVector3 = new Vector3(0, 0, 0);
            }
            if (ScrollViewEquipment.transform.localPosition.x < -130)
            {
                if (ScrollViewEquipment.transform.localPosition.x >= -370)
                {
                    CurStarIndex = 2;
                    mVector3 = new Vector3(-235, 0, 0);
                }
            }

            if (ScrollViewEquipment.transform.localPosition.x < -370)
            {
                if (ScrollViewEquipment.transform.localPosition.x >= -600)
                {
                    CurStarIndex = 3;
                    mVector3 = new Vector3(-235 * 2, 0, 0);
                }
            }
            if (ScrollViewEquipment.transform.localPosition.x < -600)
            {
                if (ScrollViewEquipment.transform.localPosition.x >= -840)
                {
                    CurStarIndex = 4;
                    mVector3 = new Vector3(-235 * 3, 0, 0);
                }
            }
            if (ScrollViewEquipment.transform.localPosition.x < -840)
            {
                CurStarIndex = 5;
                mVector3 = new Vector3(-235 * 4, 0, 0);
            }
            SpringPanel.Begin(ScrollViewEquipment.gameObject, mVector3, 8);

            UpDataIndex(CurStarIndex);

            CreateEquipmentItem();
        }

        /// <summary>
        /// The page for tier index sits at x = -235 × (index - 1), so tier 3 springs to -470 with
        /// the same strength 8 the drag snap uses.
        /// </summary>
        private void SpringEquipedPanel(int index)
        {                       
            if (index == 1)
            {
                mButtonLeft.gameObject.SetActive(false);
                mButtonRight.gameObject.SetActive(true);
            }
            else if (index == 5)
            {
                mButtonLeft.gameObject.SetActive(true);
                mButtonRight.gameObject.SetActive(false);
            }
            else
            {
                mButtonLeft.gameObject.SetActive(true);
                mButtonRight.gameObject.SetActive(true);
            }
            Vector3 mVector3 = new Vector3(-(235) * (index - 1), 0, 0);
            SpringPanel.Begin(ScrollViewEquipment.gameObject, mVector3, 8);
        }

        /// <summary>
        /// An index outside 1-5 leaves every dot at ui_zb_dian2.
        /// </summary>
        private void UpDataIndex(int index)
        {
            index1.spriteName = "ui_zb_dian2";
            index2.spriteName = "ui_zb_dian2";
            index3.spriteName = "ui_zb_dian2";
            index4.spriteName = "ui_zb_dian2";
            index5.spriteName = "ui_zb_dian2";
            switch (index)
            {
                case 1:
                    index1.spriteName = "ui_zb_dian1";
                    break;
                case 2:
                    index2.spriteName = "ui_zb_dian1";
                    break;
                case 3:
                    index3.spriteName = "ui_zb_dian1";
                    break;
                case 4:
                    index4.spriteName = "ui_zb_dian1";
                    break;
                case 5:
                    index5.spriteName = "ui_zb_dian1";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows s in red at full alpha, then restarts the label's TweenAlpha from the start, so
        /// each new warning plays its fade again. The label must carry a TweenAlpha component.
        /// </summary>
        public void ShowWarning(string s)
        {
            mtip.text ="[DF2C2CFF]"+ s+"[-]";
            mtip.alpha = 1;
            mtip.transform.GetComponent<TweenAlpha>().ResetToBeginning();
            mtip.transform.GetComponent<TweenAlpha>().PlayForward();
        }

    }
}
