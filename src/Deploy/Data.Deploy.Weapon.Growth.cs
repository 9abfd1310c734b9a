/*
 * Defines protobuf-net message contracts for two weapon tables: rows keyed by Level and rows keyed
 * by StarLevel. Each table has three types: a row type, an array wrapper that holds its rows in
 * the repeated field at tag 1, and a small message whose dataPath field defaults to a fixed
 * resource path. Within each row, the identifying fields are required, while optional numeric
 * fields default to zero. Every type keeps an extension object so that fields these contracts
 * don't know are kept across a read and write.
 */
namespace BeldeVia.Deploy
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using ProtoBuf;

  #region WEAPON_GROWTH_LV
  [Serializable, ProtoContract(Name=@"WEAPON_GROWTH_LV")]
  public class WEAPON_GROWTH_LV : IExtensible
  {
    /// <summary>
    /// protobuf-net uses this parameterless constructor to create instances while deserializing, so
    /// the field initializers below run before any decoded value is assigned.
    /// </summary>
    public WEAPON_GROWTH_LV(){}
    
    private uint _ID;
    /// <summary>
    /// Fields are identified on the wire by tag number, not by property name. Renaming is harmless,
    /// but changing or reusing a tag misreads existing data. TwosComplement writes the uint as a
    /// plain varint, so a value such as 5 takes one byte. IsRequired = true means the field is
    /// written even when it is 0.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    public uint ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private string _WeaponID;
    /// <summary>
    /// Tag 2 carries the weapon key as a string, while the numeric ID sits at tag 1.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name=@"WeaponID", DataFormat = DataFormat.Default)]
    public string WeaponID
    {
      get { return _WeaponID; }
      set { _WeaponID = value; }
    }
    private uint _Level;
    [ProtoMember(3, IsRequired = true, Name=@"Level", DataFormat = DataFormat.TwosComplement)]
    public uint Level
    {
      get { return _Level; }
      set { _Level = value; }
    }
    private uint _Gold;
    [ProtoMember(4, IsRequired = true, Name=@"Gold", DataFormat = DataFormat.TwosComplement)]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }
    private uint _Exp;
    [ProtoMember(5, IsRequired = true, Name=@"Exp", DataFormat = DataFormat.TwosComplement)]
    public uint Exp
    {
      get { return _Exp; }
      set { _Exp = value; }
    }
    private uint _FightPoint;
    [ProtoMember(6, IsRequired = true, Name=@"FightPoint", DataFormat = DataFormat.TwosComplement)]
    public uint FightPoint
    {
      get { return _FightPoint; }
      set { _FightPoint = value; }
    }
    private uint _MaxMagazineNum;
    [ProtoMember(7, IsRequired = true, Name=@"MaxMagazineNum", DataFormat = DataFormat.TwosComplement)]
    public uint MaxMagazineNum
    {
      get { return _MaxMagazineNum; }
      set { _MaxMagazineNum = value; }
    }
    private uint _PhysicalAttack;
    [ProtoMember(8, IsRequired = true, Name=@"PhysicalAttack", DataFormat = DataFormat.TwosComplement)]
    public uint PhysicalAttack
    {
      get { return _PhysicalAttack; }
      set { _PhysicalAttack = value; }
    }
    private uint _IceAttack = default(uint);
    /// <summary>
    /// With IsRequired = false and DefaultValue 0, protobuf-net omits the field when its value is
    /// 0. On read, an absent field keeps the 0 set by the initializer, so a row whose IceAttack is
    /// 0 adds no bytes.
    /// </summary>
    [DefaultValue(default(uint))]
    [ProtoMember(9, IsRequired = false, Name=@"IceAttack", DataFormat = DataFormat.TwosComplement)]
    public uint IceAttack
    {
      get { return _IceAttack; }
      set { _IceAttack = value; }
    }
    private uint _IceBuff = default(uint);
    [DefaultValue(default(uint))]
    [ProtoMember(10, IsRequired = false, Name=@"IceBuff", DataFormat = DataFormat.TwosComplement)]
    public uint IceBuff
    {
      get { return _IceBuff; }
      set { _IceBuff = value; }
    }
    private uint _FireAttack = default(uint);
    [DefaultValue(default(uint))]
    [ProtoMember(11, IsRequired = false, Name=@"FireAttack", DataFormat = DataFormat.TwosComplement)]
    public uint FireAttack
    {
      get { return _FireAttack; }
      set { _FireAttack = value; }
    }
    private uint _FireBuff = default(uint);
    [DefaultValue(default(uint))]
    [ProtoMember(12, IsRequired = false, Name=@"FireBuff", DataFormat = DataFormat.TwosComplement)]
    public uint FireBuff
    {
      get { return _FireBuff; }
      set { _FireBuff = value; }
    }
    private uint _ThunderAttack = default(uint);
    [DefaultValue(default(uint))]
    [ProtoMember(13, IsRequired = false, Name=@"ThunderAttack", DataFormat = DataFormat.TwosComplement)]
    public uint ThunderAttack
    {
      get { return _ThunderAttack; }
      set { _ThunderAttack = value; }
    }
    private uint _ThunderBuff = default(uint);
    [DefaultValue(default(uint))]
    [ProtoMember(14, IsRequired = false, Name=@"ThunderBuff", DataFormat = DataFormat.TwosComplement)]
    public uint ThunderBuff
    {
      get { return _ThunderBuff; }
      set { _ThunderBuff = value; }
    }
    /// <summary>
    /// Stores fields from the stream whose tags match nothing declared here, so they are written
    /// back out on the next serialization. The store is created only when createIfMissing is true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [Serializable, ProtoContract(Name=@"WEAPON_GROWTH_LV_ARRAY")]
  public class WEAPON_GROWTH_LV_ARRAY : IExtensible
  {
    public WEAPON_GROWTH_LV_ARRAY(){}
    
    /// <summary>
    /// The list is readonly and exposed through a getter only, so protobuf-net appends decoded rows
    /// into this same instance. Deserializing into an existing object therefore adds to whatever
    /// rows it already holds rather than replacing them.
    /// </summary>
    private readonly List<WEAPON_GROWTH_LV> _items = new List<WEAPON_GROWTH_LV>();
    /// <summary>
    /// Each row is written as its own length-delimited entry under tag 1. An empty list writes
    /// nothing and reads back as an empty list, never null.
    /// </summary>
    [ProtoMember(1, Name=@"items", DataFormat = DataFormat.Default)]
    public List<WEAPON_GROWTH_LV> items
    {
      get { return _items; }
      
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [Serializable, ProtoContract(Name=@"WEAPON_GROWTH_LV_ARRAY_DATAPATH")]
  public class WEAPON_GROWTH_LV_ARRAY_DATAPATH : IExtensible
  {
    public WEAPON_GROWTH_LV_ARRAY_DATAPATH(){}
    
    private string _dataPath = "gamedata/deploy/deploy_weapon_growth_lv";
    /// <summary>
    /// When dataPath equals this default it is omitted on write, so a reader gets the path from its
    /// own initializer. Editing this string therefore changes the path seen for every stored
    /// message that kept the default.
    /// </summary>
    [DefaultValue("gamedata/deploy/deploy_weapon_growth_lv")]
    [ProtoMember(1, IsRequired = false, Name=@"dataPath", DataFormat = DataFormat.Default)]
    public string dataPath
    {
      get { return _dataPath; }
      set { _dataPath = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }


  #endregion
  #region WEAPON_GROWTH_STAR
  [Serializable, ProtoContract(Name=@"WEAPON_GROWTH_STAR")]
  public class WEAPON_GROWTH_STAR : IExtensible
  {
    public WEAPON_GROWTH_STAR(){}
    
    private uint _ID;
    /// <summary>
    /// Same tag and encoding rules as the level row: required fields are written even when 0, and
    /// tags must stay fixed to read existing data.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"ID", DataFormat = DataFormat.TwosComplement)]
    public uint ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    private string _WeaponID;
    [ProtoMember(2, IsRequired = true, Name=@"WeaponID", DataFormat = DataFormat.Default)]
    public string WeaponID
    {
      get { return _WeaponID; }
      set { _WeaponID = value; }
    }
    private uint _StarLevel;
    [ProtoMember(3, IsRequired = true, Name=@"StarLevel", DataFormat = DataFormat.TwosComplement)]
    public uint StarLevel
    {
      get { return _StarLevel; }
      set { _StarLevel = value; }
    }
    private string _Prefab;
    /// <summary>
    /// Prefab is a required string field at tag 4, written on every serialization of the row.
    /// </summary>
    [ProtoMember(4, IsRequired = true, Name=@"Prefab", DataFormat = DataFormat.Default)]
    public string Prefab
    {
      get { return _Prefab; }
      set { _Prefab = value; }
    }
    private uint _FightPoint;
    [ProtoMember(5, IsRequired = true, Name=@"FightPoint", DataFormat = DataFormat.TwosComplement)]
    public uint FightPoint
    {
      get { return _FightPoint; }
      set { _FightPoint = value; }
    }
    private uint _Weight;
    [ProtoMember(6, IsRequired = true, Name=@"Weight", DataFormat = DataFormat.TwosComplement)]
    public uint Weight
    {
      get { return _Weight; }
      set { _Weight = value; }
    }
    private uint _Gold = default(uint);
    /// <summary>
    /// Unlike Gold in the level row, this Gold is optional, so a zero cost is left off the wire and
    /// reads back as 0.
    /// </summary>
    [DefaultValue(default(uint))]
    [ProtoMember(7, IsRequired = false, Name=@"Gold", DataFormat = DataFormat.TwosComplement)]
    public uint Gold
    {
      get { return _Gold; }
      set { _Gold = value; }
    }
    
    /// <summary>
    /// This repeated field at tag 8 has no setter, so decoded MaterialItem entries are appended to
    /// this list. A row with no materials reads back as an empty list.
    /// </summary>
    private readonly List<MaterialItem> _MaterialToNext = new List<MaterialItem>();
    [ProtoMember(8, Name=@"MaterialToNext", DataFormat = DataFormat.Default)]
    public List<MaterialItem> MaterialToNext
    {
      get { return _MaterialToNext; }
      
    }
  
    private uint _CurrentLevelLimit;
    /// <summary>
    /// Tags 9 and 10 are required, so both limits are written even when 0. On the wire they follow
    /// tag 8 by number, whatever the declaration order.
    /// </summary>
    [ProtoMember(9, IsRequired = true, Name=@"CurrentLevelLimit", DataFormat = DataFormat.TwosComplement)]
    public uint CurrentLevelLimit
    {
      get { return _CurrentLevelLimit; }
      set { _CurrentLevelLimit = value; }
    }
    private uint _CurrentSuperLevelLimit;
    [ProtoMember(10, IsRequired = true, Name=@"CurrentSuperLevelLimit", DataFormat = DataFormat.TwosComplement)]
    public uint CurrentSuperLevelLimit
    {
      get { return _CurrentSuperLevelLimit; }
      set { _CurrentSuperLevelLimit = value; }
    }
    
    /// <summary>
    /// Strings are written one entry per element under tag 11; each element is appended on read.
    /// </summary>
    private readonly List<string> _BuffList = new List<string>();
    [ProtoMember(11, Name=@"BuffList", DataFormat = DataFormat.Default)]
    public List<string> BuffList
    {
      get { return _BuffList; }
      
    }
  
    
    /// <summary>
    /// BuffInfo is a separate repeated field at tag 12; nothing in this type ties its length or
    /// order to BuffList.
    /// </summary>
    private readonly List<string> _BuffInfo = new List<string>();
    [ProtoMember(12, Name=@"BuffInfo", DataFormat = DataFormat.Default)]
    public List<string> BuffInfo
    {
      get { return _BuffInfo; }
      
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [Serializable, ProtoContract(Name=@"WEAPON_GROWTH_STAR_ARRAY")]
  public class WEAPON_GROWTH_STAR_ARRAY : IExtensible
  {
    public WEAPON_GROWTH_STAR_ARRAY(){}
    
    /// <summary>
    /// As with the level array, rows decoded under tag 1 are appended to this readonly list instead
    /// of replacing it.
    /// </summary>
    private readonly List<WEAPON_GROWTH_STAR> _items = new List<WEAPON_GROWTH_STAR>();
    [ProtoMember(1, Name=@"items", DataFormat = DataFormat.Default)]
    public List<WEAPON_GROWTH_STAR> items
    {
      get { return _items; }
      
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [Serializable, ProtoContract(Name=@"WEAPON_GROWTH_STAR_ARRAY_DATAPATH")]
  public class WEAPON_GROWTH_STAR_ARRAY_DATAPATH : IExtensible
  {
    public WEAPON_GROWTH_STAR_ARRAY_DATAPATH(){}
    
    private string _dataPath = "gamedata/deploy/deploy_weapon_growth_star";
    /// <summary>
    /// This default works the same way as the level-table path: it is omitted on write when
    /// unchanged and supplied by the initializer on read.
    /// </summary>
    [DefaultValue("gamedata/deploy/deploy_weapon_growth_star")]
    [ProtoMember(1, IsRequired = false, Name=@"dataPath", DataFormat = DataFormat.Default)]
    public string dataPath
    {
      get { return _dataPath; }
      set { _dataPath = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }


  #endregion
}
