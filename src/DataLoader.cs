/*
 * Loads query results from a RemoteClient connection into a TableReader or a DataTable, looks up
 * booking date ranges read through SchemaReader, and builds condition lists from text.
 * LoadDataTable first asks the connection for the field descriptions of the select and creates one
 * typed DataColumn per requested field. It then calls LoadRecord, which returns a reader already
 * on its first row, and copies each row by reading the value named in each column's caption. The
 * booking lookups each fetch the full range list again and scan it in memory, while Conditions
 * parses operator strings into a ConditionList joined by And.
 */
using System;
using System.Collections.Generic;
using System.Data;

internal static class DataLoader
{
    /// <summary>
    /// LoadRecord(DatabaseConnection, Select, Conditions, ColumnsList, Order, Offset, Count)
    /// </summary>
    public static TableReader LoadRecord(RemoteClient databaseConnection, string selectCommand, ConditionList parameters, RecordList columns, PairList order, int offset, int count) 
    {
        // A null condition list is replaced by an empty one, so Query is never handed null
        // conditions.
        if (parameters == null)
        {
            parameters = new ConditionList();
        }

        // A null column list becomes a list holding only its default item; LoadDataTable makes the
        // same substitution itself and passes that list here, so both methods see the same
        // columns.
        if (columns == null)
        {
            columns = new RecordList();
            columns.AddDefaultItem();
        }

        //vrat data
        TableReader result = databaseConnection.Query(selectCommand, columns, parameters, order, offset, count);

        //vylistuj data
        if (result.RowCount > 0)
        {
            // When rows exist, Read moves onto the first one and the reader is returned already
            // positioned there, which is why LoadDataTable copies a row before it calls Read
            // again. Zero rows or a failed first Read both give null, never an empty reader.
            if (result.Read())
            {
                return result;
            }
            else
                return null;
        }
        else
            return null;
    }


    /// <summary>
    /// DataTable(DatabaseConnection, SELECT, Parameters, Columns, Order, Offset, Count, InsertRowData)
    /// </summary>
    public static DataTable LoadDataTable(RemoteClient databaseConnection, string selectCommand, ConditionList parameters, RecordList columns, PairList order, int offset, int count, bool insertRowData)
    {
        // The table is named after the select command text.
        DataTable result = new DataTable(selectCommand);

        if (parameters == null)
        {
            parameters = new ConditionList();
        }

        if (columns == null)
        {
            columns = new RecordList();
            columns.AddDefaultItem();
        }

        //pridej obraz radku
        if (insertRowData == true)
        {
            // The generated identity column goes first and gets an empty caption; the fill loop
            // skips columns with an empty caption, so this column gets a new Guid per row instead
            // of a value read from the reader.
            result.Columns.Add(StringResources.GetString(2062135072), typeof(Guid)).Caption = string.Empty;
        }

        string locallyColumnName;
        string geaColumnname;

        //pridej sloupce
        NamedItemList geaColumnsList = databaseConnection.ReadFields(selectCommand);
        List<string> predefinedColumnList = new List<string>();

        // A single column whose text equals this resource string means every field the server
        // describes, in the server's order; otherwise only the listed column texts are used, in
        // the caller's order.
        if (columns.Count == 1 && columns[0].Text == StringResources.GetString(2062137166))
        {
            foreach (FieldDescriptor data in geaColumnsList)
            {
                predefinedColumnList.Add(data.name);
            }
        }
        else
        {
            foreach (TextHolder data in columns)
            {
                predefinedColumnList.Add(data.Text);
            }
        }


        foreach (string columnName in predefinedColumnList)
        {
            FieldDescriptor field = geaColumnsList.FindByName(columnName);

            geaColumnname = field.name;
            locallyColumnName = field.name;
           

            // With the identity column present, a field whose upper-cased name equals that
            // column's name would clash with it, so its DataColumn gets another local name while
            // its caption is set to the identity name. Every other field uses its own name for
            // both.
            if (insertRowData == true && geaColumnname.ToUpper() == StringResources.GetString(2062135072))
            {
                locallyColumnName = StringResources.GetString(2062130412);
                geaColumnname = StringResources.GetString(2062135072);
            }


            //zaloz sloupec
            switch (field.kind)  
            {
                // Money and Real both become decimal, DateTime and CustomDate both become
                // DateTime, and String plus any kind not listed become string. The fill loop below
                // picks its getter from these same DataType values.
                case ColumnType.BooleanType:
                        result.Columns.Add(locallyColumnName,   typeof(bool)).Caption = geaColumnname;
                    break;

                case ColumnType.DateTimeType:
                case ColumnType.CustomDateType:
                    result.Columns.Add(locallyColumnName, typeof(DateTime)).Caption = geaColumnname;
                    break;

                case ColumnType.TimeType:
                    result.Columns.Add(locallyColumnName, typeof(TimeSpan)).Caption = geaColumnname;
                    break;


                case ColumnType.MoneyType:
                case ColumnType.RealType:
                    result.Columns.Add(locallyColumnName,  typeof(decimal)).Caption = geaColumnname;
                    break;

                case ColumnType.GuidType:
                    result.Columns.Add(locallyColumnName,   typeof(Guid)).Caption = geaColumnname;
                    break;

                case ColumnType.BigIntType:
                    result.Columns.Add(locallyColumnName,    typeof(long)).Caption = geaColumnname;
                    break;

                case ColumnType.IntegerType:
                    result.Columns.Add(locallyColumnName,     typeof(int)).Caption = geaColumnname;
                    break;

                case ColumnType.StringType:
                    result.Columns.Add(locallyColumnName,    typeof(string)).Caption = geaColumnname;
                    break;

                default:
                    result.Columns.Add(locallyColumnName,    typeof(string)).Caption = geaColumnname;
                    break;
            }
           
        }
       

        //vrat prave ziskana data
        TableReader enumeratorResult = LoadRecord(databaseConnection, selectCommand, parameters, columns, order, offset, count);

        //pokud se porada podarilo ziskat data
        if (enumeratorResult != null)
        {
            // The body runs before Read because LoadRecord has already read the first row; a null
            // reader leaves the table with its columns and no rows.
            do
            {
                DataRow dataRow = result.NewRow();

                if (insertRowData == true)
                {
                    // Each row gets a fresh random Guid, so these values differ between loads of
                    // the same data.
                    dataRow[StringResources.GetString(2062135072)] = Guid.NewGuid();
                }

                foreach (DataColumn column in result.Columns)
                {
                    // The generated identity column has an empty caption, so this check keeps it
                    // from being read from the reader.
                    if (!string.IsNullOrEmpty(column.Caption))
                    {
                        if (column.DataType == typeof(bool))
                        {
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetBoolean();
                        }
                        else if (column.DataType == typeof(DateTime))
                        {
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetDateTime();
                        }
                        else if (column.DataType == typeof(TimeSpan))
                        {
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetTime();
                        }

                        else if (column.DataType == typeof(decimal))
                        {
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetDecimal();
                        }

                        else if (column.DataType == typeof(Guid))
                        {
                            // Guid values arrive as text and are parsed by the Guid constructor,
                            // which throws FormatException on text it cannot parse.
                            dataRow[column.ColumnName] = new Guid(enumeratorResult.GetValue(column.Caption).GetText());
                        }

                        else if (column.DataType == typeof(long))
                        {
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetLong();
                        }

                        else if (column.DataType == typeof(int))
                        {
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetInt();
                        }
                        else
                            dataRow[column.ColumnName] = enumeratorResult.GetValue(column.Caption).GetText();

                    }
                }

                result.Rows.Add(dataRow);

            } while (enumeratorResult.Read());

        }

        return result;
    }

    /// <summary>
    /// Compares case-insensitively by lowering both sides and returns the first match, or null when
    /// none matches. Each call fetches the whole date-range list from the server again.
    /// </summary>
    public static BookingInfo FindByName(SchemaReader reader, string description)
    {
        BookingInfo found = null;
        foreach (BookingInfo item in reader.ReadDateRanges())
        {
            if (item.Description.ToLower() == description.ToLower())
            {
                found = item;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Returns the first range with this Id, or null; like FindByName it fetches the full list on
    /// every call.
    /// </summary>
    public static BookingInfo FindById(SchemaReader reader, int id)
    {
        BookingInfo found = null;
        foreach (BookingInfo item in reader.ReadDateRanges())
        {
            if (item.Id == id)
            {
                found = item;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// With onlyNotEnded false every range is returned. With it true a range is dropped only when
    /// its EndDate is strictly before date, so with date 10:00 an end of 10:00 is kept and 09:59 is
    /// dropped.
    /// </summary>
    public static List<BookingInfo> FilterByDate(SchemaReader reader, bool onlyNotEnded, DateTime date)
    {
        List<BookingInfo> result = new List<BookingInfo>();
        foreach (BookingInfo item in reader.ReadDateRanges())
        {
            bool include = true;
            if (onlyNotEnded)
            {
                if (item.EndDate < date)
                {
                    include = false;
                }
            }
            if (include)
            {
                result.Add(item);
            }
        }
        return result;
    }

    public static class Conditions
    {
        /// <summary>
        /// Operators and Comparisons are parallel arrays, so each operator maps to the comparison
        /// at the same index. Two-character operators come first because Create takes the first
        /// operator in this order that occurs anywhere in the text: for "x&gt;=3" the search stops
        /// at "&gt;=" and gives name "x", whereas trying "=" first would give "x&gt;".
        /// </summary>
        private static readonly string[] Operators = { "<>", ">=", "<=", "=", ">", "<" };
        private static readonly ComparisonOperator[] Comparisons = { ComparisonOperator.NotEqual, ComparisonOperator.GreaterOrEqual, ComparisonOperator.LessOrEqual, ComparisonOperator.Equal, ComparisonOperator.Greater, ComparisonOperator.Less };

        /// <summary>
        /// Turns text conditions such as "val_Concurso=5" or "val_data='01.02'" into one list joined
        /// by And. The value is a whole number, a decimal or quoted text (doubled quotes stand for
        /// one); a condition without an operator is a flag column that must be true.
        /// </summary>
        public static ConditionList Create(string[] conditions)
        {
            ConditionList result = new ConditionList();
            foreach (string condition in conditions)
            {
                // And goes between conditions, never before the first; an empty array yields an
                // empty list.
                if (result.Count > 0)
                {
                    result.AddAnd();
                }
                int index = -1;
                int op = 0;
                // Leaves op at the first operator that occurs and index at its position, or op
                // equal to the array length and index -1 when none does.
                while (op < Operators.Length && (index = condition.IndexOf(Operators[op])) < 0)
                {
                    op++;
                }
                if (index < 0)
                {
                    // Text with no operator is a flag; " Active " becomes Active = true after
                    // trimming.
                    result.AddCondition(condition.Trim(), ComparisonOperator.Equal, VariantValue.FromBoolean(true));
                    continue;
                }
                // Everything after the operator is the value: "val_Concurso = 5" gives name
                // "val_Concurso" and value "5".
                string value = condition.Substring(index + Operators[op].Length).Trim();
                result.AddCondition(condition.Substring(0, index).Trim(), Comparisons[op], ParseValue(value));
            }
            return result;
        }

        private static VariantValue ParseValue(string value)
        {
            // Quoted text needs at least two characters, so a lone quote falls through and stays
            // text. Inner doubled quotes become one, so 'it''s' gives it's.
            if (value.Length > 1 && value.StartsWith("'") && value.EndsWith("'"))
            {
                return VariantValue.FromText(value.Substring(1, value.Length - 2).Replace("''", "'"));
            }
            int number;
            // Numbers use the invariant culture, so the decimal separator is a dot on any machine:
            // 5 becomes an int, 2.5 a decimal, and 3000000000, too large for int, a decimal.
            // NumberStyles.Number also accepts thousands commas, so 1,000.5 becomes 1000.5.
            if (int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return VariantValue.FromInt(number);
            }
            decimal amount;
            if (decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out amount))
            {
                return VariantValue.FromDecimal(amount);
            }
            // Anything else, such as unquoted abc, is kept as text.
            return VariantValue.FromText(value);
        }
    }
}
