/*
 * Copies data shown in Windows Forms bindings into detached ADO.NET tables. BuildDataSet packs
 * three values from the source's settings into a one-row table inside a new DataSet.
 * CloneFilteredTable copies master rows from a BindingSource into an empty copy of a table's
 * schema. CopyMatchingRows takes such a master table and gathers, from a precomputed DataSet, the
 * detail rows whose filter column holds each master row's Guid key. Every copy goes column by
 * column by name, so the destination schema decides which values are taken.
 */
using System;
using System.Windows.Forms;
using System.Data;

internal sealed class RecordExporter
{
    #region Properties
    /// <summary>
    /// Read only through GetSource by BuildDataSet; the constructor sets it, and a null value makes
    /// BuildDataSet throw NullReferenceException.
    /// </summary>
    private UpdateManager source;
    public UpdateManager GetSource()
    {
        return source;
    }
    public void SetSource(UpdateManager source)
    {
        this.source = source;
    }
    #endregion
    public RecordExporter(UpdateManager source)
    {
        SetSource(source);
    }
    /// <summary>
    /// Each call builds a fresh DataSet with one table of two string columns and one int column,
    /// then adds exactly one row read from the current settings. The same resource keys name each
    /// column and index the row, so both uses of a key must change together.
    /// </summary>
    public DataSet BuildDataSet()
    {
        DataSet ds = new DataSet(StringResources.ani(2062143765));
        DataTable dt = new DataTable(StringResources.ani(2062145291));
        dt.Columns.Add(StringResources.ani(2062143744), typeof(string));
        dt.Columns.Add(StringResources.ani(2062143790), typeof(string));
        dt.Columns.Add(StringResources.ani(2062143966), typeof(int));
        ds.Tables.Add(dt);
        DataRow dr = dt.NewRow();
        dr[StringResources.ani(2062143744)] = GetSource().GetSettings().GetGenMod();
        dr[StringResources.ani(2062143790)] = GetSource().GetSettings().GetQueryParm();
        // The column is typed int, so Id must convert to int or the DataRow assignment throws.
        dr[StringResources.ani(2062143966)] = GetSource().GetSettings().GetBookingInfo().Id;
        dt.Rows.Add(dr);
        return ds;
    }
    /// <summary>
    /// The mode is picked in order: a non-null filteredRows wins over only_current, and an empty
    /// array gives an empty table rather than falling through. Clone copies the schema only, with
    /// no rows.
    /// </summary>
    public DataTable CloneFilteredTable(BindingSource pBindingSource, string tableName, bool only_current, DataSet precomputedDataSource, DataRow[] filteredRows)
    {
        DataTable dt = null;
        if (precomputedDataSource == null)
        {
            // The cast needs the binding's DataSource to be a DataTable itself; any other source
            // type throws InvalidCastException. tableName only renames the copy.
            dt = (System.Data.DataTable)pBindingSource.DataSource;
            dt = dt.Clone();
            dt.TableName = tableName;
        }
        else
            dt = precomputedDataSource.Tables[tableName].Clone();

        DataRow dr = null, DataRow_Source = null;
        int i;
        if (filteredRows != null)
        {
            int j;
            foreach (DataRow filteredRow in filteredRows)
            {
                // Rows are matched by their Guid key; a key that the binding's list does not hold
                // gives -1, and that row is skipped.
                j = pBindingSource.Find(StringResources.ani(2062135072), (System.Guid)filteredRow[StringResources.ani(2062135072)]);
                if (j > -1)
                {
                    DataRow_Source = ((DataRowView)pBindingSource[j]).Row;
                    dr = dt.NewRow();
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Every column of the cloned table must exist in the source row, or the
                        // indexer throws ArgumentException.
                        dr[dc.ColumnName] = DataRow_Source[dc.ColumnName];
                    }
                    dt.Rows.Add(dr);
                }
            }
        }
        else if (only_current)
        {
            // With an empty list Current is null, so reading Row throws NullReferenceException.
            DataRow_Source = ((DataRowView)pBindingSource.Current).Row;
            dr = dt.NewRow();
            foreach (DataColumn dc in dt.Columns)
            {
                dr[dc.ColumnName] = DataRow_Source[dc.ColumnName];
            }
            dt.Rows.Add(dr);
        }
        else
        {
            // Index order follows the binding's current sort and filter, so the copy keeps the
            // rows the user sees in that order.
            for (i = 0; i < pBindingSource.Count; i++)
            {
                DataRow_Source = ((DataRowView)pBindingSource[i]).Row;
                dr = dt.NewRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    dr[dc.ColumnName] = DataRow_Source[dc.ColumnName];
                }
                dt.Rows.Add(dr);
            }
        }
        return dt;
    }
    /// <summary>
    /// Output order is master order, and inside each master the given sort. A master key that
    /// appears twice copies its detail rows twice.
    /// </summary>
    public DataTable CopyMatchingRows(DataTable clonedDataTable, string primaryKeyColumnName, DataSet precomputedDataSource, string tableName, string filterColumnName, string sort)
    {
        DataTable temp_dt_destination = precomputedDataSource.Tables[tableName].Clone();
        DataRow[] linkeditems;
        DataRow dr_detail;
        foreach (DataRow dr_master in clonedDataTable.Rows)
        {
            // The resource format gets the column name as {0} and the key text as {1}. A DBNull
            // key makes the Guid cast throw InvalidCastException.
            linkeditems = precomputedDataSource.Tables[tableName].Select(string.Format(StringResources.ani(2062143950), filterColumnName, ((System.Guid)dr_master[primaryKeyColumnName]).ToString()), sort);
            for (int i = 0; i < linkeditems.Length; i++)
            {
                DataRow dr_source = linkeditems[i];
                dr_detail = temp_dt_destination.NewRow();
                foreach (DataColumn dc in temp_dt_destination.Columns)
                {
                    dr_detail[dc.ColumnName] = dr_source[dc.ColumnName];
                }
                temp_dt_destination.Rows.Add(dr_detail);
            }
        }
        return temp_dt_destination;
    }
}
