/*
 * Scans every row of a uint-keyed table. Reading Instance loads the table on first use, and it
 * throws InvalidOperationException if the rows are not keyed by uint. Find returns the first match
 * in dictionary order, or null. FindAll returns every match, or an empty list.
 */
using System;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// Looks up rows of a uint-keyed growth table by their other fields.
    /// </summary>
    public static class DataRows
    {
        public static TRow Find<TRow>(Predicate<TRow> match) where TRow : class
        {
            foreach (TRow row in DataContainer<uint, TRow>.Instance.Items.Values)
            {
                if (match(row))
                {
                    return row;
                }
            }
            return null;
        }

        public static List<TRow> FindAll<TRow>(Predicate<TRow> match) where TRow : class
        {
            List<TRow> rows = new List<TRow>();
            foreach (TRow row in DataContainer<uint, TRow>.Instance.Items.Values)
            {
                if (match(row))
                {
                    rows.Add(row);
                }
            }
            return rows;
        }
    }
}
