using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// One config table, loaded on first use. A table is the triple TRow, TRow_ARRAY (field
    /// `items`) and TRow_ARRAY_DATAPATH (field `dataPath`, the resource path of its protobuf file),
    /// all in TRow's namespace. Each row is keyed by its `ID` member, whose type must be TKey.
    /// </summary>
    public sealed class DataContainer<TKey, TRow> where TRow : class
    {
        private static DataContainer<TKey, TRow> mInstance = null;

        public static DataContainer<TKey, TRow> Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DataContainer<TKey, TRow>();
                    mInstance.Load();
                }
                return mInstance;
            }
        }

        private Dictionary<TKey, TRow> mItems = new Dictionary<TKey, TRow>();
        private List<TKey> mIDs = new List<TKey>();

        /// <summary>
        /// Rows by key. Indexing a missing key here throws; the indexer of the container returns
        /// null instead.
        /// </summary>
        public Dictionary<TKey, TRow> Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// Keys in file order.
        /// </summary>
        public List<TKey> IDs
        {
            get { return mIDs; }
        }

        public TRow this[TKey key]
        {
            get
            {
                TRow row;
                if (key != null && mItems.TryGetValue(key, out row))
                {
                    return row;
                }
                return null;
            }
        }

        private void Load()
        {
            Type rowType = typeof(TRow);
            Type arrayType = rowType.Assembly.GetType(rowType.FullName + "_ARRAY");
            Type pathType = rowType.Assembly.GetType(rowType.FullName + "_ARRAY_DATAPATH");
            PropertyInfo keyMember = rowType.GetProperty("ID");
            if (arrayType == null || pathType == null || keyMember == null || keyMember.PropertyType != typeof(TKey))
            {
                throw new InvalidOperationException("No config table for " + rowType.Name + " keyed by " + typeof(TKey).Name);
            }

            string dataPath = (string)pathType.GetProperty("dataPath").GetValue(Activator.CreateInstance(pathType), null);
            TextAsset asset = Resources.Load<TextAsset>(dataPath);
            if (asset == null)
            {
                // A missing file is an empty table, as an empty file is.
                Debug.LogWarning("Config table not found: " + dataPath);
                return;
            }

            object array;
            using (MemoryStream stream = new MemoryStream(asset.bytes))
            {
                array = ProtoBuf.Serializer.NonGeneric.Deserialize(arrayType, stream);
            }

            IEnumerable rows = (IEnumerable)arrayType.GetProperty("items").GetValue(array, null);
            foreach (TRow row in rows)
            {
                TKey key = (TKey)keyMember.GetValue(row, null);
                // A repeated key keeps the first row.
                if (key == null || mItems.ContainsKey(key))
                {
                    continue;
                }
                mItems.Add(key, row);
                mIDs.Add(key);
            }
        }
    }

    /// <summary>
    /// Loads every config table of the game at once (the start calls it so no table is read for
    /// the first time in the middle of a window).
    /// </summary>
    public static class DataContainer
    {
        public static void LoadAll()
        {
            Assembly assembly = typeof(DataContainer).Assembly;
            foreach (Type pathType in assembly.GetTypes())
            {
                if (!pathType.Name.EndsWith("_ARRAY_DATAPATH"))
                {
                    continue;
                }
                string rowName = pathType.FullName.Substring(0, pathType.FullName.Length - "_ARRAY_DATAPATH".Length);
                Type rowType = assembly.GetType(rowName);
                PropertyInfo keyMember = rowType == null ? null : rowType.GetProperty("ID");
                if (keyMember == null)
                {
                    continue;
                }
                Type container = typeof(DataContainer<,>).MakeGenericType(keyMember.PropertyType, rowType);
                container.GetProperty("Instance").GetValue(null, null);
            }
        }
    }
}
