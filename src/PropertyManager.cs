/*
 * Each property table is loaded once, on its first lookup, into a dictionary keyed by ID, and
 * actions are loaded into a map of groups. Reflection turns the nested JSON of actions into
 * objects. ReadAction fills an attack's own fields first, then its emit data, then picks the
 * entity class from the EntityType just read. Create builds that class by name, and Fill sets its
 * public members from the JSON keys, using Convert for each scalar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// The combat properties of players, monsters and weapons and the unit actions, read on first
    /// use from the JSON files under GameData/Property/ (PlayerProperty, MonsterProperty and
    /// WeaponProperty: arrays of objects; Action: { group: [ action, ... ] }).
    /// </summary>
    public sealed class PropertyManager : Singleton<PropertyManager>
    {
        /// <summary>
        /// A path inside a Resources folder, without a file extension, as Resources.Load expects.
        /// </summary>
        const string PropertyPath = "GameData/Property/";

        Dictionary<string, PlayerProperty> mPlayers;
        Dictionary<string, MonsterProperty> mMonsters;
        Dictionary<string, WeaponProperty> mWeapons;
        Dictionary<string, Dictionary<string, Data.Action>> mActionHash;

        /// <summary>
        /// Entity types listed here get a new object of the named class; any other type keeps the
        /// attack's existing EntityProperty and has the JSON filled into it.
        /// </summary>
        static readonly Dictionary<EEntityType, string> EntityClassNames = new Dictionary<EEntityType, string>
        {
            { EEntityType.EET_Physical, "PhysicalEntityProperty" },
            { EEntityType.EET_PhysicalExplosion, "PhysiclaExplosionEnityProperty" },
            { EEntityType.EET_Trigger, "TriggerEntityProperty" },
            { EEntityType.EET_TriggerScope, "TriggerScopeProperty" },
            { EEntityType.EET_CleekAttack, "CleekEntityProperty" },
            { EEntityType.EET_Bounce, "BounceEntityProperty" },
        };

        /// <summary>
        /// Only events listed here get EventData; any other event type keeps none, even when the
        /// JSON has some.
        /// </summary>
        static readonly Dictionary<EEventType, string> EventClassNames = new Dictionary<EEventType, string>
        {
            { EEventType.EET_PlayEffect, "EventPlayEffect" },
            { EEventType.EET_PlaySound, "EventPlaySound" },
        };

        /// <summary>group → action name → action.</summary>
        public Dictionary<string, Dictionary<string, Data.Action>> ActionHash
        {
            get
            {
                if (mActionHash == null)
                {
                    // Runs once: LoadActions sets the map before reading, so a missing file leaves
                    // it empty rather than null, and the load is not retried.
                    LoadActions();
                }
                return mActionHash;
            }
        }

        /// <summary>A missing id gets a plain property named by it (and a warning).</summary>
        public PlayerProperty GetPlayerProperty(string id)
        {
            if (mPlayers == null)
            {
                // A missing or empty file leaves an empty table, so every id then falls back to
                // the plain property below.
                mPlayers = Load("PlayerProperty", jd => { PlayerProperty p = new PlayerProperty(); p.Deserialize(jd); return p; }, p => p.ID);
            }
            PlayerProperty property;
            if (id == null || !mPlayers.TryGetValue(id, out property))
            {
                Debug.LogWarning("No player property " + id);
                // The fallback is not stored, so each call for that id builds a new object and
                // warns again; its Prefab is the id itself.
                property = new PlayerProperty();
                property.ID = id;
                property.Prefab = id;
            }
            return property;
        }

        public MonsterProperty GetMonsterProperty(string id)
        {
            if (mMonsters == null)
            {
                mMonsters = Load("MonsterProperty", jd => { MonsterProperty p = new MonsterProperty(); p.Deserialize(jd); return p; }, p => p.ID);
            }
            MonsterProperty property;
            if (id == null || !mMonsters.TryGetValue(id, out property))
            {
                Debug.LogWarning("No monster property " + id);
                property = new MonsterProperty();
                property.ID = id;
                property.Prefab = id;
            }
            return property;
        }

        public WeaponProperty GetWeaponProperty(string id)
        {
            if (mWeapons == null)
            {
                mWeapons = Load("WeaponProperty", jd => { WeaponProperty p = new WeaponProperty(); p.Deserialize(jd); return p; }, p => p.ID);
            }
            WeaponProperty property;
            if (id == null || !mWeapons.TryGetValue(id, out property))
            {
                Debug.LogWarning("No weapon property " + id);
                property = new WeaponProperty();
                property.ID = id;
                property.Prefab = id;
            }
            return property;
        }

        static JsonData ReadJson(string name)
        {
            TextAsset asset = Resources.Load<TextAsset>(PropertyPath + name);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                // Returns null both for a missing asset and for empty text, so callers treat the
                // two alike.
                return null;
            }
            return JsonMapper.ToObject(asset.text);
        }

        static Dictionary<string, T> Load<T>(string name, Func<JsonData, T> read, Func<T, string> key)
        {
            Dictionary<string, T> items = new Dictionary<string, T>();
            JsonData jd = ReadJson(name);
            // A top-level JSON object, or anything other than an array, yields an empty table.
            if (jd != null && jd.IsArray)
            {
                for (int i = 0; i < jd.Count; i++)
                {
                    T item = read(jd[i]);
                    // The indexer is used rather than Add, so a later entry with the same ID
                    // replaces the earlier one.
                    items[key(item)] = item;
                }
            }
            return items;
        }

        void LoadActions()
        {
            mActionHash = new Dictionary<string, Dictionary<string, Data.Action>>();
            JsonData jd = ReadJson("Action");
            if (jd == null || !jd.IsObject)
            {
                return;
            }
            foreach (string group in jd.Keys)
            {
                Dictionary<string, Data.Action> actions = new Dictionary<string, Data.Action>();
                JsonData list = jd[group];
                for (int i = 0; i < list.Count; i++)
                {
                    Data.Action action = ReadAction(list[i]);
                    // When actions in a group share a name, the last one wins.
                    actions[action.Name] = action;
                }
                mActionHash[group] = actions;
            }
        }

        static Data.Action ReadAction(JsonData jd)
        {
            Data.Action action = new Data.Action();
            // Unlike the lists below, Name is read without a ContainsKey check.
            action.Name = jd["Name"].ToString();
            if (jd.ContainsKey("EventList"))
            {
                JsonData events = jd["EventList"];
                for (int i = 0; i < events.Count; i++)
                {
                    Data.ActionEvent ev = new Data.ActionEvent();
                    // Parsed with Enum.Parse, so the JSON holds the member name, or its number as
                    // text.
                    ev.EventType = (EEventType)Enum.Parse(typeof(EEventType), events[i]["EventType"].ToString());
                    string className;
                    if (EventClassNames.TryGetValue(ev.EventType, out className) && events[i].ContainsKey("EventData"))
                    {
                        ev.EventData = Create(className, events[i]["EventData"]);
                    }
                    action.EventList.Add(ev);
                }
            }
            if (jd.ContainsKey("AttackList"))
            {
                JsonData attacks = jd["AttackList"];
                for (int i = 0; i < attacks.Count; i++)
                {
                    Data.AttackProperty attack = new Data.AttackProperty();
                    // The two nested objects are skipped here and read separately; filling first
                    // sets EntityType from the JSON, if present, before the class lookup below
                    // reads it.
                    Fill(attack, attacks[i], "EntityProperty", "EmitProperty");
                    if (attacks[i].ContainsKey("EmitProperty"))
                    {
                        // Filled into the EmitProperty object the attack already holds, not into a
                        // new one.
                        Fill(attack.EmitProperty, attacks[i]["EmitProperty"]);
                    }
                    string className;
                    if (EntityClassNames.TryGetValue(attack.EntityType, out className))
                    {
                        // Without an EntityProperty key the class is still made, with default
                        // values.
                        Data.EntityProperty entity = Create(className, attacks[i].ContainsKey("EntityProperty") ? attacks[i]["EntityProperty"] : null) as Data.EntityProperty;
                        // When the class is not found or is not an EntityProperty, the attack
                        // keeps the one it had.
                        if (entity != null)
                        {
                            attack.EntityProperty = entity;
                        }
                    }
                    else if (attacks[i].ContainsKey("EntityProperty"))
                    {
                        Fill(attack.EntityProperty, attacks[i]["EntityProperty"]);
                    }
                    action.AttackList.Add(attack);
                }
            }
            return action;
        }

        /// <summary>Makes an object of the named BeldeVia class and fills it from the JSON.</summary>
        static object Create(string className, JsonData jd)
        {
            // Looked up only in the assembly that holds PropertyManager, under the BeldeVia
            // namespace; Activator needs the type to have a public parameterless constructor.
            Type type = typeof(PropertyManager).Assembly.GetType("BeldeVia." + className);
            if (type == null)
            {
                Debug.LogWarning("No class " + className);
                return null;
            }
            object obj = Activator.CreateInstance(type);
            if (jd != null)
            {
                Fill(obj, jd);
            }
            return obj;
        }

        /// <summary>Sets the public members named by the JSON keys (strings, numbers, enums, string lists).</summary>
        static void Fill(object obj, JsonData jd, params string[] skip)
        {
            if (jd == null || !jd.IsObject)
            {
                return;
            }
            Type type = obj.GetType();
            foreach (string key in jd.Keys)
            {
                // Keys the caller reads separately are left alone.
                if (Array.IndexOf(skip, key) >= 0)
                {
                    continue;
                }
                PropertyInfo property = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                // A property with the key's name wins; the field is only looked up when no
                // property has that name, and keys matching neither are skipped.
                FieldInfo field = property == null ? type.GetField(key, BindingFlags.Public | BindingFlags.Instance) : null;
                Type memberType = property != null ? property.PropertyType : field != null ? field.FieldType : null;
                if (memberType == null)
                {
                    continue;
                }
                JsonData value = jd[key];
                if (value.IsArray && typeof(IList).IsAssignableFrom(memberType))
                {
                    // JSON arrays are appended to the list the object already holds, adding to any
                    // elements it had; a null list is skipped.
                    IList list = (IList)(property != null ? property.GetValue(obj, null) : field.GetValue(obj));
                    if (list == null)
                    {
                        continue;
                    }
                    for (int i = 0; i < value.Count; i++)
                    {
                        // Every element is added as its text, which suits lists of strings.
                        list.Add(value[i].ToString());
                    }
                    continue;
                }
                object converted = Convert(value, memberType);
                // A read-only property is converted but not set, since the field lookup was
                // skipped for it.
                if (property != null && property.CanWrite)
                {
                    property.SetValue(obj, converted, null);
                }
                else if (field != null)
                {
                    field.SetValue(obj, converted);
                }
            }
        }

        static object Convert(JsonData value, Type type)
        {
            // Every scalar goes through its JSON text, so a number such as 2 reaches the target
            // type as the string "2".
            string text = value.ToString();
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(bool))
            {
                // A JSON boolean is used as it is; text counts as true only when it is "1" or
                // "true" in any letter case, so "yes" gives false.
                return value.IsBoolean ? (bool)value : text == "1" || text.ToLower() == "true";
            }
            // Invariant culture keeps "1.5" meaning one and a half under any locale; text the type
            // cannot parse throws.
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
