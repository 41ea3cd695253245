/*
 * Collects condition entries in the order they are added and turns them into one filter text. Each
 * Add method appends a single entry for a parenthesis, a connective or a column comparison.
 * BuildWhereClause walks the list front to back and emits each entry's text with no spacing or
 * balance checks, so the order of the caller's Add calls is the order of the clause.
 */
using System;
using System.Collections.Generic;
using System.Text;

public sealed class ConditionList : List<ConditionEntry> {
   public void AddOpenParen() {
      this.Add(new ConditionEntry(ConditionKind.OpenParen));
   }

   public void AddCloseParen() {
      this.Add(new ConditionEntry(ConditionKind.CloseParen));
   }

   public void AddAnd() {
      this.Add(new ConditionEntry(ConditionKind.And));
   }

   public void AddOr() {
      this.Add(new ConditionEntry(ConditionKind.Or));
   }

   public void AddCondition(string column, ComparisonOperator comparison, VariantValue value) {
      this.Add(new ConditionEntry(column, comparison, value));
   }

   /// <summary>
   /// Takes a whole value list for comparisons that need more than one value: In uses every entry
   /// and Between reads the first two, while the other comparisons read only the first.
   /// </summary>
   public void AddConditionWithValue(string column, ComparisonOperator comparison, EntryList values) {
      this.Add(new ConditionEntry(column, comparison, values));
   }

   public string BuildWhereClause() {
      var builder = new StringBuilder();
      // Kinds other than the five handled below add nothing, and parentheses are copied as given
      // without any check that they match.
      foreach(ConditionEntry entry in this){
         ConditionKind kind = entry.kind;
         if(kind == ConditionKind.OpenParen) {
            builder.Append('(');
         }
         else if(kind == ConditionKind.CloseParen) {
            builder.Append(')');
         }
         else if(kind == ConditionKind.And) {
            builder.Append(StringResources.ani(2062137158));
         }
         else if(kind == ConditionKind.Or) {
            builder.Append(StringResources.ani(2062137210));
         }
         else if(kind == ConditionKind.Condition) {
            // Each condition starts with the column name placed between two fixed resource texts;
            // the operator text and the value follow it.
            builder.Append(StringResources.ani(2062137201)+entry.column+StringResources.ani(2062137193));
            ComparisonOperator comparison = entry.comparison;
            if(comparison == ComparisonOperator.Equal) {
               // Single-value comparisons use only the first entry, formatted by ToSqlLiteral, and
               // ignore any further entries.
               builder.Append(StringResources.ani(2062137185)+entry.entries[0].ToSqlLiteral());
            }
            else if(comparison == ComparisonOperator.NotEqual) {
               builder.Append(StringResources.ani(2062137113)+entry.entries[0].ToSqlLiteral());
            }
            else if(comparison == ComparisonOperator.Greater) {
               builder.Append(StringResources.ani(2062137102)+entry.entries[0].ToSqlLiteral());
            }
            else if(comparison == ComparisonOperator.GreaterOrEqual) {
               builder.Append(StringResources.ani(2062137094)+entry.entries[0].ToSqlLiteral());
            }
            else if(comparison == ComparisonOperator.Less) {
               builder.Append(StringResources.ani(2062137151)+entry.entries[0].ToSqlLiteral());
            }
            else if(comparison == ComparisonOperator.LessOrEqual) {
               builder.Append(StringResources.ani(2062137143)+entry.entries[0].ToSqlLiteral());
            }
            else if(comparison == ComparisonOperator.StartsWith || comparison == ComparisonOperator.NotStartsWith || comparison == ComparisonOperator.EndsWith || comparison == ComparisonOperator.NotEndsWith || comparison == ComparisonOperator.Contains || comparison == ComparisonOperator.NotContains) {
               // The three negated pattern forms share one prefix resource with NotIn and
               // NotBetween, and it is emitted before the pattern text they share with the
               // positive forms.
               if(entry.comparison == ComparisonOperator.NotStartsWith || entry.comparison == ComparisonOperator.NotEndsWith || entry.comparison == ComparisonOperator.NotContains) {
                  builder.Append(StringResources.ani(2062137132));
               }
               builder.Append(StringResources.ani(2062137123));
               // A leading '%' is added for the EndsWith and Contains forms and a trailing one for
               // the StartsWith and Contains forms. For example, Contains with ab gives %ab% and
               // StartsWith gives ab%, each followed by the closing quote.
               if(entry.comparison == ComparisonOperator.EndsWith || entry.comparison == ComparisonOperator.NotEndsWith || entry.comparison == ComparisonOperator.Contains || entry.comparison == ComparisonOperator.NotContains) {
                  builder.Append('%');
               }
               // The text is embedded directly rather than through ToSqlLiteral, so each single
               // quote is doubled: O'Neil becomes O''Neil. A null text appends nothing, which
               // leaves only the wildcards.
               string text = entry.entries[0].GetText();
               builder.Append(text == null ? null : text.Replace("'", "''"));
               if(entry.comparison == ComparisonOperator.StartsWith || entry.comparison == ComparisonOperator.NotStartsWith || entry.comparison == ComparisonOperator.Contains || entry.comparison == ComparisonOperator.NotContains) {
                  builder.Append('%');
               }
               builder.Append('\'');
            }
            else if(comparison == ComparisonOperator.In || comparison == ComparisonOperator.NotIn) {
               if(entry.comparison == ComparisonOperator.NotIn) {
                  builder.Append(StringResources.ani(2062137132));
               }
               builder.Append(StringResources.ani(2062137301));
               // Values, each formatted by ToSqlLiteral, are joined with a bare comma, so three
               // values come out as a,b,c followed by the closing parenthesis.
               for(int index=0; index<entry.entries.Count; index++) {
                  if(index!=0) {
                     builder.Append(',');
                  }
                  builder.Append(entry.entries[index].ToSqlLiteral());
               }
               builder.Append(')');
            }
            else if(comparison == ComparisonOperator.Between || comparison == ComparisonOperator.NotBetween) {
               if(entry.comparison == ComparisonOperator.NotBetween) {
                  builder.Append(StringResources.ani(2062137132));
               }
               // The two bounds come from the first and second entries and are separated by the
               // same resource text that the And kind uses.
               builder.Append(StringResources.ani(2062137288)+entry.entries[0].ToSqlLiteral()+StringResources.ani(2062137158)+entry.entries[1].ToSqlLiteral());
            }
         }
      }
      return builder.ToString();
   }
}
