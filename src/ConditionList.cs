using System;
using System.Collections.Generic;
using System.Text;

public sealed class ConditionList : List<LicenseEntry> {
   public void AddOpenParen() {
      this.Add(new LicenseEntry(LicenseKind.OpenParen));
   }

   public void AddCloseParen() {
      this.Add(new LicenseEntry(LicenseKind.CloseParen));
   }

   public void AddAnd() {
      this.Add(new LicenseEntry(LicenseKind.And));
   }

   public void AddOr() {
      this.Add(new LicenseEntry(LicenseKind.Or));
   }

   public void AddCondition(string column, Edition comparison, VariantValue value) {
      this.Add(new LicenseEntry(column, comparison, value));
   }

   public void AddConditionWithValue(string column, Edition comparison, EntryList values) {
      this.Add(new LicenseEntry(column, comparison, values));
   }

   /// <summary>
   /// Entries are emitted in list order with no check on pairing or placement of parentheses and
   /// connectors, so callers must add them in a valid sequence. An empty list yields an empty
   /// string.
   /// </summary>
   public string BuildWhereClause() {
      var builder = new StringBuilder();
      foreach(LicenseEntry entry in this){
         LicenseKind kind = entry.category;
         if(kind == LicenseKind.OpenParen) {
            builder.Append('(');
         }
         else if(kind == LicenseKind.CloseParen) {
            builder.Append(')');
         }
         else if(kind == LicenseKind.And) {
            builder.Append(StringResources.ani(2062137158));
         }
         else if(kind == LicenseKind.Or) {
            builder.Append(StringResources.ani(2062137210));
         }
         else if(kind == LicenseKind.Condition) {
            // Each condition is written as its column name followed by one comparison.
            // Single-value comparisons use only entries[0].
            builder.Append(StringResources.ani(2062137201)+entry.title+StringResources.ani(2062137193));
            Edition comparison = entry.tier;
            if(comparison == Edition.Equal) {
               builder.Append(StringResources.ani(2062137185)+entry.entries[0].ToDisplayString());
            }
            else if(comparison == Edition.NotEqual) {
               builder.Append(StringResources.ani(2062137113)+entry.entries[0].ToDisplayString());
            }
            else if(comparison == Edition.Greater) {
               builder.Append(StringResources.ani(2062137102)+entry.entries[0].ToDisplayString());
            }
            else if(comparison == Edition.GreaterOrEqual) {
               builder.Append(StringResources.ani(2062137094)+entry.entries[0].ToDisplayString());
            }
            else if(comparison == Edition.Less) {
               builder.Append(StringResources.ani(2062137151)+entry.entries[0].ToDisplayString());
            }
            else if(comparison == Edition.LessOrEqual) {
               builder.Append(StringResources.ani(2062137143)+entry.entries[0].ToDisplayString());
            }
            else if(comparison == Edition.StartsWith || comparison == Edition.NotStartsWith || comparison == Edition.EndsWith || comparison == Edition.NotEndsWith || comparison == Edition.Contains || comparison == Edition.NotContains) {
               // The negated pattern, set and range forms all put the same prefix in front of the
               // positive form.
               if(entry.tier == Edition.NotStartsWith || entry.tier == Edition.NotEndsWith || entry.tier == Edition.NotContains) {
                  builder.Append(StringResources.ani(2062137132));
               }
               builder.Append(StringResources.ani(2062137123));
               // Wildcards mark the open ends of the pattern. For text "ab": StartsWith gives ab%,
               // EndsWith gives %ab, Contains gives %ab%.
               if(entry.tier == Edition.EndsWith || entry.tier == Edition.NotEndsWith || entry.tier == Edition.Contains || entry.tier == Edition.NotContains) {
                  builder.Append('%');
               }
               string text = entry.entries[0].GetText();
               // Doubling single quotes keeps quotes inside the text from ending the literal
               // early, so O'Brien is written as O''Brien. Null text adds nothing.
               builder.Append(text == null ? null : text.Replace("'", "''"));
               if(entry.tier == Edition.StartsWith || entry.tier == Edition.NotStartsWith || entry.tier == Edition.Contains || entry.tier == Edition.NotContains) {
                  builder.Append('%');
               }
               // Closes the quoted pattern literal.
               builder.Append('\'');
            }
            else if(comparison == Edition.In || comparison == Edition.NotIn) {
               if(entry.tier == Edition.NotIn) {
                  builder.Append(StringResources.ani(2062137132));
               }
               builder.Append(StringResources.ani(2062137301));
               // Values are comma-separated in list order. Duplicates are kept.
               for(int index=0; index<entry.entries.Count; index++) {
                  if(index!=0) {
                     builder.Append(',');
                  }
                  builder.Append(entry.entries[index].ToDisplayString());
               }
               builder.Append(')');
            }
            else if(comparison == Edition.Between || comparison == Edition.NotBetween) {
               if(entry.tier == Edition.NotBetween) {
                  builder.Append(StringResources.ani(2062137132));
               }
               // The two bounds are joined by the same string that AddAnd emits. Exactly
               // entries[0] and entries[1] are used.
               builder.Append(StringResources.ani(2062137288)+entry.entries[0].ToDisplayString()+StringResources.ani(2062137158)+entry.entries[1].ToDisplayString());
            }
         }
      }
      return builder.ToString();
   }
}
