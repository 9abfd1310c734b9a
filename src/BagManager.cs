/*
 * Keeps the player's bag as a dictionary of items keyed by bag ID. SetData fills it, and server
 * update messages keep it current; their handlers are registered in Init and removed in Release.
 * Typed, sorted lists such as roles, weapons, props and materials are built from that dictionary
 * the first time they are read. Invalidate drops those lists, so they are rebuilt after adds and
 * deletes. Level-up, star-up and assemble requests share one pending callback and one bag ID
 * field, which the matching response handler or timeout reports to, so only the most recent
 * request's callback is kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia {

	public sealed class BagManager : Singleton<BagManager>
	{
		public const uint UnusedID = 0;
		
		/// <summary>
		/// Master store keyed by server bag ID; every typed list below is derived from it.
		/// </summary>
		private Dictionary<ulong, IBagItem> _allItems;
		/// <summary>
		/// Views of the store that are built when first read; null means stale, and the next
		/// property read rebuilds the list.
		/// </summary>
		private List<IBagItem> _allList;
		private List<IBagItem> _roles;
		private List<IBagItem> _weapons;
		private List<IBagItem> _priWeapons;
		private List<IBagItem> _secWeapons;
		private List<IBagItem> _strategicProps;
		private List<IBagItem> _props;
		private List<IBagItem> _equipments;
		private List<IBagItem> _materials;
		
		/// <summary>
		/// Callback and bag ID for the outstanding strengthen or assemble request. Each level-up or
		/// star-up call overwrites both, assemble overwrites only the callback, and the response
		/// handlers read them.
		/// </summary>
		private Action<VALLANIA.RETURN_CODE, ulong> _strengthenCallback;
		private ulong _strengthenBagID = UnusedID;

		/// <summary>
		/// Items added by update messages since the cache was last cleared; IsNewItem consumes
		/// entries one at a time.
		/// </summary>
		private List<IBagItem> newItemCache = new List<IBagItem>();


		#region Public Methods
		/// <summary>
		/// 背包数据
		/// </summary>
		/// <param name="pkgInfo">Package info.</param>
		public void SetData(VALLANIA.DT_PKG_INFO pkgInfo)
		{
			CurMaxGridNum = pkgInfo.curMaxGridNum;

			// Group indexes are fixed slots in the package info: 0 weapons, 5 strategic props, 4
			// materials, 2 props, 3 roles. Group 1 is not read. A repeated bag ID (a reconnect sends the
			// bag again) replaces the entry.
			foreach (var item in pkgInfo.groups[0].items) {
				AllItems[item.id] = new WeaponDataEntity(item);
			}

			foreach (var item in pkgInfo.groups[5].items) {
				AllItems[item.id] = new StrategicPropDataEntity(item);
			}

			foreach (var item in pkgInfo.groups[4].items) {
				AllItems[item.id] = new MaterialDataEntity(item);
			}

			foreach (var item in pkgInfo.groups[2].items) {
				AllItems[item.id] = new PropDataEntity(item);
			}

			foreach (var item in pkgInfo.groups[3].items) {
				AllItems[item.id] = new RoleDataEntity(item);
			}
		}

		/// <summary>
		/// 协议消息初始化
		/// </summary>
		public void Init()
		{
			// Each of these four handlers is removed, with the same delegate, in Release.
			PackageTransceiver.GameServer.RegisterListener(VALLANIA.MsgID.SC_MSG_BAG_UPDATE_ITEM_RSP, typeof(VALLANIA.SC_PKG_BAG_UPDATE_ITEM_RSP), UpdateCallback);
			PackageTransceiver.GameServer.RegisterListener(VALLANIA.MsgID.SC_MSG_ITEM_LVL_UP_RSP, typeof(VALLANIA.SC_PKG_ITEM_LVL_UP_RSP), UpLevelRSP);
			PackageTransceiver.GameServer.RegisterListener(VALLANIA.MsgID.SC_MSG_ITEM_STAR_UP_RSP, typeof(VALLANIA.SC_PKG_ITEM_STAR_UP_RSP), UpStarLevelRSP);
			PackageTransceiver.GameServer.RegisterListener(VALLANIA.MsgID.SC_MSG_ASSEMBLE_RSP, typeof(VALLANIA.SC_PKG_ASSEMBLE_RSP), AssembleRSP);
		}

		/// <summary>
		/// 释放协议
		/// </summary>
		public void Release()
		{
			// Clearing the store alone would leave old lists cached, so the views and new-item
			// marks are dropped too before the listeners are detached.
			AllItems.Clear();
			Invalidate();
			ClearNewItemCache();
			
			PackageTransceiver.GameServer.RemoveListener(VALLANIA.MsgID.SC_MSG_BAG_UPDATE_ITEM_RSP, UpdateCallback);
			PackageTransceiver.GameServer.RemoveListener(VALLANIA.MsgID.SC_MSG_ITEM_LVL_UP_RSP, UpLevelRSP);
			PackageTransceiver.GameServer.RemoveListener(VALLANIA.MsgID.SC_MSG_ITEM_STAR_UP_RSP, UpStarLevelRSP);
			PackageTransceiver.GameServer.RemoveListener(VALLANIA.MsgID.SC_MSG_ASSEMBLE_RSP, AssembleRSP);
		}
		#endregion
		
		
		#region Properties

		public int CurMaxGridNum { get; set; }

		/// <summary>
		/// Counts bag entries, not stacked quantities: a single prop stack of 5 counts as one.
		/// </summary>
		public int CurGridNum { get { return AllItems.Count; } }


		/// <summary>
		/// Created on first access, so SetData and the handlers can write to it without a separate
		/// setup step.
		/// </summary>
		public Dictionary<ulong, IBagItem> AllItems
		{
			get {
				if (_allItems == null) {
					_allItems = new Dictionary<ulong, IBagItem>();
				}
				return _allItems;
			}
			private set { _allItems = value; }
		}

		public List<IBagItem> AllList
		{
			get {
				if (_allList == null) {
					// A snapshot of the values at build time; later adds and deletes show up only
					// after Invalidate clears it.
					_allList = new List<IBagItem>(AllItems.Values);
					BagCompare.Sort(_allList, "type", "equiped", "quality", "star:great", "level:great");
				}
				return _allList;
			}
			private set { _allList = value; }
		}
		
		public List<IBagItem> Roles
		{
			get {
				if (_roles == null) {
					_roles = GetItems(DataType.Role);
					BagCompare.Sort(_roles, "equiped", "quality:great", "star:great", "level:great");
				}
				return _roles;
			}
			private set { _roles = value; }
		}

		public List<IBagItem> Weapons
		{
			get {
				if (_weapons == null) {
					_weapons = new List<IBagItem>();
					// Built from the two sub-lists, so reading Weapons also builds and caches
					// PriWeapons and SecWeapons.
					_weapons.AddRange(PriWeapons);
					_weapons.AddRange(SecWeapons);
					BagCompare.Sort(_weapons, "equiped", "quality:great", "star:great", "level:great");
				}
				return _weapons;
			}
			private set { _weapons = value; }
		}
		
		public List<IBagItem> PriWeapons
		{
			get {
				if (_priWeapons == null) {
					_priWeapons = GetItems(DataType.WeaponPri);
					BagCompare.Sort(_priWeapons, "equiped", "quality:great", "star:great", "level:great");
				}
				return _priWeapons;
			}
			private set { _priWeapons = value; }
		}
		
		public List<IBagItem> SecWeapons
		{
			get {
				if (_secWeapons == null) {
					_secWeapons = GetItems(DataType.WeaponSec);
					BagCompare.Sort(_secWeapons, "equiped", "quality:great", "star:great", "level:great");
				}
				return _secWeapons;
			}
			private set { _secWeapons = null; }
		}
		
		public List<IBagItem> StrategicProps
		{
			get {
				if (_strategicProps == null) {
					_strategicProps = GetItems(DataType.StrategicProp);
					BagCompare.Sort(_strategicProps, "equiped", "quality:great");
				}
				return _strategicProps;
			}
			private set { _strategicProps = null; }
		}
		
		public List<IBagItem> Props
		{
			get {
				if (_props == null) {
					_props = GetItems(DataType.Prop);
					BagCompare.Sort(_props, "equiped", "quality:great", "star:great", "level:great");
				}
				return _props;
			}
			private set { _props = value; }
		}
		
		public List<IBagItem> Equipments
		{
			get {
				if (_equipments == null) {
					_equipments = GetItems(DataType.Equipmnet);
					BagCompare.Sort(_equipments, "equiped", "quality:great", "star:great", "level:great");
				}
				return _equipments;
			}
			private set { _equipments = value; }
		}
		
		public List<IBagItem> Materials
		{
			get {
				if (_materials == null) {
					_materials = GetItems(DataType.Material);
					BagCompare.Sort(_materials, "equiped", "quality:great");
				}
				return _materials;
			}
			private set { _materials = value; }
		}

		/// <summary>
		/// Returns every item whose GetExpOfProvide for targetType is positive, leaving out
		/// anything in excepts or selects; a null list excludes nothing. For example, if items A, B
		/// and C all give exp and selects holds B, the result holds A and C, then sorted by special
		/// provider, exp given, star and level.
		/// </summary>
		public List<IBagItem> GetExpItems(DataType targetType, List<IBagItem> excepts, List<IBagItem> selects)
		{
			List<IBagItem> items = new List<IBagItem>();
			foreach (IBagItem item in AllList) {
				if (item.GetExpOfProvide(targetType) > 0) {
					if (excepts == null || !excepts.Contains(item)) {
						if (selects == null || !selects.Contains(item)) {
							items.Add(item);
						}
					}
				}
			}
			BagCompare.Sort(items, targetType, "specialExpProvider:great", "expOfProvide:great", "star:great", "level:great");
			return items;
		}
		/// <summary>
		/// Keeps only EMT_NVL materials whose ExtraExp.TargetType matches the target: 3 for roles,
		/// 0 for any weapon type. Any other target type returns an empty list.
		/// </summary>
		public List<IBagItem> GetMaterialsWithExtraExp(DataType targetType)
		{
			List<IBagItem> items = new List<IBagItem>();
			foreach (var material in Materials) {
				MaterialDataEntity data = material as MaterialDataEntity;
				if (data.MaterialType == BeldeVia.Deploy.MaterialType.EMT_NVL) {
					switch (targetType) {
					case DataType.Role:
						if (data.ExtraExp.TargetType == 3) {
							items.Add(data);
						}
						break;
					case DataType.WeaponPri:
					case DataType.WeaponSec:
					case DataType.WeaponBase:
						if (data.ExtraExp.TargetType == 0) {
							items.Add(data);
						}
						break;
					default:
						break;
					}
				}
			}
			return items;
		}
		
		private void FlashFillChoose(List<IBagItem> lists)
		{

		}

		/// <summary>
		/// Uses the same filter as GetExpItems, but sorts only by exp given and then type.
		/// </summary>
		public List<IBagItem> GetFlashFillItems(DataType targetType, List<IBagItem> excepts, List<IBagItem> selects)
		{
			List<IBagItem> items = new List<IBagItem>();
			foreach (IBagItem item in AllList) {
				if (item.GetExpOfProvide(targetType) > 0) {
					if (excepts == null || !excepts.Contains(item)) {
						if (selects == null || !selects.Contains(item)) {
							items.Add(item);
						}
					}
				}
			}
			BagCompare.Sort(items, targetType, "expOfProvide:great", "type");
			return items;
		}

		/// <summary>
		/// Setting each property to null makes its getter rebuild from AllItems on the next read;
		/// call this after any change that adds or removes entries.
		/// </summary>
		public void Invalidate()
		{
			Roles = null;
			Weapons = null;
			PriWeapons = null;
			SecWeapons = null;
			StrategicProps = null;
			Props = null;
			Equipments = null;
			Materials = null;
			AllList = null;
		}

		/// <summary>
		/// 通过类型获取道具
		/// </summary>
		/// <returns>The items.</returns>
		/// <param name="type">Type.</param>
		private List<IBagItem> GetItems(DataType type)
		{
			// Scans the whole dictionary on each call and returns the matches unsorted, so the
			// property getters sort them.
			var items = new List<IBagItem>();
			foreach (var kv in AllItems) {
				if (kv.Value.ItemType == type) {
					items.Add(kv.Value);
				}
			}
			return items;
		}

		/// <summary>
		/// 通过道具类型和资源ID获取道具
		/// </summary>
		/// <returns>The items.</returns>
		/// <param name="itemType">Type.</param>
		/// <param name="resID">Res ID.</param>
		public List<IBagItem> GetItemsByResID(DataType itemType, string resID)
		{
			// Walks AllList, so the result follows that list's order, and the call rebuilds the
			// cache if it is stale.
			List<IBagItem> items = new List<IBagItem>();
			foreach (IBagItem item in AllList) {
				if (item.ItemType == itemType && item.ResID == resID) {
					items.Add(item);	
				}	
			}
			return items;
		}
		/// <summary>
		/// Sums CurrentNumber over every stack with this type and resource ID. Two stacks of 3 and
		/// 5 give 8, and no match gives 0.
		/// </summary>
		public uint GetNumber(DataType itemType, string resID)
		{
			uint num = 0;
			foreach (var item in GetItemsByResID(itemType, resID)) {
				num += item.CurrentNumber;
			}
			return num;
		}
		/// <summary>
		/// 协议消息回调
		/// </summary>
		/// <param name="obj">Object.</param>
		private void UpdateCallback(object obj)
		{
			var rsp = obj as VALLANIA.SC_PKG_BAG_UPDATE_ITEM_RSP;
			// Entries are applied in order; flags other than add, delete and update are ignored.
			foreach (var info in rsp.items) {
				switch (info.flag) {
				case VALLANIA.ITEM_UPDATE_FLAG.ITEM_UPDATE_FLAG_ADD:
					AddItem(info);
					Debug.Log("AddItem");
					break;
				case VALLANIA.ITEM_UPDATE_FLAG.ITEM_UPDATE_FLAG_DEL:
					DeleteItem(info);
					Debug.Log("DeleteItem");
					break;
				case VALLANIA.ITEM_UPDATE_FLAG.ITEM_UPDATE_FLAG_UPT:
					ModifyItem(info);
					Debug.Log("ModifyItem");
					break;
				}
			}
			// One BAG_Update message is sent after the whole batch, not one per entry.
			DispatchUpdate();
		}

		private void AddItem(VALLANIA.SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos info)
		{
			// Heroes and weapons carry exp, super level and star; props and materials carry a
			// count; strategic props carry an expiry. An existing ID is overwritten.
			switch (info.type) {
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_HERO:
				AllItems[info.id] = new RoleDataEntity(info.id, info.itemid, info.exp, info.superLv, info.star, true);
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_WEAPON:
				AllItems[info.id] = new WeaponDataEntity(info.id, info.itemid, info.exp, info.superLv, info.star, true);
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_EQUIPMENT:
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_PROP:
				AllItems[info.id] = new PropDataEntity(info.id, info.itemid, info.num);
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_MATERIAL:
				AllItems[info.id] = new MaterialDataEntity(info.id, info.itemid, info.num);
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP:
				AllItems[info.id] = new StrategicPropDataEntity(info.id, info.itemid, info.expiringDate);
				break;
			}
			// Equipment and unknown types store nothing, so there is no new item to record.
			IBagItem added;
			if (AllItems.TryGetValue(info.id, out added)) {
				newItemCache.Add(added);
			}
			Invalidate();
		}

		/// <summary>
		/// Changes the stored object in place and keeps the cached lists, which hold the same
		/// objects and so show the new values.
		/// </summary>
		private void ModifyItem(VALLANIA.SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos info)
		{
			switch (info.type) {
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_HERO:
				// The ID must already be in the store; the dictionary indexer throws otherwise.
				var role = AllItems[info.id] as RoleDataEntity;
				role.ResID = info.itemid;
				role.CurrentExp = info.exp;
				role.CurrentStarLevel = info.star;
				role.CurrentSuperLevel = info.superLv;
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_WEAPON:
				var weapon = AllItems[info.id] as WeaponDataEntity;
				weapon.ResID = info.itemid;
				weapon.CurrentExp = info.exp;
				weapon.CurrentStarLevel = info.star;
				weapon.CurrentSuperLevel = info.superLv;
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_EQUIPMENT:
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_PROP:
				var prop = AllItems[info.id] as PropDataEntity;
				prop.ResID = info.itemid;
				prop.CurrentNumber = info.num;
				break;
			case VALLANIA.ITEM_TYPE.ITEM_TYPE_MATERIAL:
				var material = AllItems[info.id] as MaterialDataEntity;
				material.ResID = info.itemid;
				material.CurrentNumber = info.num;
				break;
			}
		}

		private void DeleteItem(VALLANIA.SC_PKG_BAG_UPDATE_ITEM_RSP.itemInfos info)
		{
			AllItems.Remove(info.id);
			Invalidate();
		}

		/// <summary>
		/// Reports an item as new only once: the first call returns true and removes it from the
		/// cache, and later calls return false.
		/// </summary>
		public bool IsNewItem(IBagItem item)
		{
			bool isNewItem = newItemCache.Contains(item);
			newItemCache.Remove(item);
			return isNewItem;
		}

		public void ClearNewItemCache()
		{
			newItemCache.Clear();
		}


		/// <summary>
		/// 推送升级消息
		/// </summary>
		/// <param name="upItem">Up item.</param>
		/// <param name="useItems">Use items.</param>
		/// <param name="callback">Callback.</param>
		public void PushUpLevelMsg(IBagItem upItem, List<IBagItem> useItems, Action<VALLANIA.RETURN_CODE, ulong> callback)
		{
			// A null item sends nothing and the callback is never called.
			if (upItem == null) {
				return;
			}
			
			// Stored before sending, so the response handler and the timeout report this ID.
			_strengthenBagID = upItem.BagID;
			_strengthenCallback = callback;
			
			var req = new VALLANIA.CS_PKG_ITEM_LVL_UP_REQ();
			req.id = upItem.BagID;

			foreach (var useItem in useItems) {
				// Skips null entries and the item being upgraded, and sends each used item with a
				// count of 1. For upItem 7 and useItems [7, 9, null, 12], the request lists 9 and
				// 12.
				if (useItem != null && useItem.BagID != upItem.BagID) {
					var item = new VALLANIA.DT_BASE_CELL();
					item.id = useItem.BagID;
					item.num = 1;
					req.items.Add(item);
				}
			}
			
			// On timeout the callback gets the timeout's return code and the stored bag ID, read
			// at the moment it fires.
			var timeout = new PackageTransceiver.MsgTimeout(VALLANIA.MsgID.SC_MSG_ITEM_LVL_UP_RSP, 3f, (ret_code) => {
				callback(ret_code, _strengthenBagID);
			}, true, 0.5f);
			
			PackageTransceiver.GameServer.Request(VALLANIA.MsgID.CS_MSG_ITEM_LVL_UP_REQ, req, timeout);
		}

		private void UpLevelRSP(object obj)
		{
			var rsp = obj as VALLANIA.SC_PKG_ITEM_LVL_UP_RSP;
			
			// Reports to whichever callback the latest request stored.
			if (_strengthenCallback != null) {
				_strengthenCallback(rsp.ret, _strengthenBagID);
			}
		}

		/// <summary>
		/// 推送升星消息
		/// </summary>
		/// <param name="upItem">Up item.</param>
		/// <param name="callback">Callback.</param>
		public void PushUpStarLevelMsg(IBagItem upItem, Action<VALLANIA.RETURN_CODE, ulong> callback)
		{
			if (upItem == null) {
				return;
			}
			
			_strengthenBagID = upItem.BagID;
			_strengthenCallback = callback;
			
			var req = new VALLANIA.CS_PKG_ITEM_STAR_UP_REQ();
			req.id = upItem.BagID;

			var timeout = new PackageTransceiver.MsgTimeout(VALLANIA.MsgID.SC_MSG_ITEM_STAR_UP_RSP, 3f, (ret_code) => {
				callback(ret_code, _strengthenBagID);
			}, true, 0.5f);

			PackageTransceiver.GameServer.Request(VALLANIA.MsgID.CS_MSG_ITEM_STAR_UP_REQ, req, timeout);
		}

		private void UpStarLevelRSP(object obj)
		{
			var rsp = obj as VALLANIA.SC_PKG_ITEM_STAR_UP_RSP;
			
			if (_strengthenCallback != null) {
				_strengthenCallback(rsp.ret, _strengthenBagID);
			}
		}

		/// <summary>
		/// 推送合成
		/// </summary>
		/// <param name="material">Material.</param>
		/// <param name="callback">Callback.</param>
		public void PushAssembleMsg(IBagItem material, Action<VALLANIA.RETURN_CODE, ulong> callback)
		{
			MaterialDataEntity data = material as MaterialDataEntity;
			// Only compose-type materials are sent; anything else logs an error and the callback
			// is never called.
			if (data == null || data.MaterialType != BeldeVia.Deploy.MaterialType.EMT_Compose) {
				Debug.LogError("Compose error!");
				return;
			}
			
			// Only the callback is replaced here; the bag ID comes from the response.
			_strengthenCallback = callback;
			
			var req = new VALLANIA.CS_PKG_ASSEMBLE_REQ();
			req.materialBagId = data.BagID;

			var timeout = new PackageTransceiver.MsgTimeout(VALLANIA.MsgID.SC_MSG_ASSEMBLE_RSP, 3f, (ret_code) => {
				// No new bag ID is known when the response never arrives, so 0 (UnusedID) is
				// passed.
				callback(ret_code, 0);
			}, true, 0.5f);

			PackageTransceiver.GameServer.Request(VALLANIA.MsgID.CS_MSG_ASSEMBLE_REQ, req, timeout);
		}

		private void AssembleRSP(object obj)
		{
			var rsp = obj as VALLANIA.SC_PKG_ASSEMBLE_RSP;

			// The new item's bag ID is taken from the response and kept for the callback.
			_strengthenBagID = rsp.bagId;

			if (_strengthenCallback != null) {
				_strengthenCallback(rsp.ret, _strengthenBagID);
			}
		}


		/// <summary>
		/// Broadcasts BAG_Update through MsgManager; UpdateCallback calls this once per update
		/// packet.
		/// </summary>
		public void DispatchUpdate()
		{
			var msg = new BeldeVia.Message("BAG_Update");
			MsgManager.Instance.SendMessage(msg);
		}
		#endregion
	}
}
