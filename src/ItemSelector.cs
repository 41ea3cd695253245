/*
 * Builds an in-memory table of selectable records and lets the user pick one in a modal form. The
 * constructor stores the context, the key filter and the include flag, then creates the table's
 * five columns. LoadData fills the table by reading one record set and, for each record, a
 * matching detail record. ShowSelectionDialog loads the data and hands this object to
 * RecordSelectionForm, and FindRow looks a row up again from a two-part path.
 */
using System;
using System.Data;
using System.Windows.Forms;

internal sealed class ItemSelector {
   private UpdateManager context;
   private System.Data.DataTable table;
   private string path;
   private bool includeAll;
   private System.Data.DataRow selectedRow;
   /// <summary>
   /// Zero means no filter: HasKey is then false and LoadData keeps records with any id.
   /// </summary>
   private int keyIndex;

   public ItemSelector(UpdateManager context, int keyIndex, bool includeAll) {
      this.SetContext(context);
      this.SetKeyIndex(keyIndex);
      this.SetIncludeAll(includeAll);
      this.InitializeTable();
   }

   public UpdateManager GetContext() {
      return this.context;
   }

   public void SetContext(UpdateManager context) {
      this.context = context;
   }

   public System.Data.DataTable GetTable() {
      return this.table;
   }

   public void SetTable(System.Data.DataTable table) {
      this.table = table;
   }

   public string GetPath() {
      return this.path;
   }

   public void SetPath(string path) {
      this.path = path;
   }

   public bool GetIncludeAll() {
      return this.includeAll;
   }

   public void SetIncludeAll(bool includeAll) {
      this.includeAll = includeAll;
   }

   public System.Data.DataRow GetSelectedRow() {
      return this.selectedRow;
   }

   public void SetSelectedRow(System.Data.DataRow selectedRow) {
      this.selectedRow = selectedRow;
   }

   public bool HasKey() {
      if(this.GetKeyIndex()!=0) {
         return true;
      }
      else {
         return false;
      }
   }

   public int GetKeyIndex() {
      return this.keyIndex;
   }

   public void SetKeyIndex(int keyIndex) {
      this.keyIndex = keyIndex;
   }

   /// <summary>
   /// Only the first two '/'-separated parts of the path are used, formatted into the table's
   /// Select filter; for a/b they are a and b, and any parts after the second are ignored. A path
   /// without '/' makes the second index throw, a null or empty path returns null, and when several
   /// rows match the first is returned.
   /// </summary>
   public System.Data.DataRow FindRow() {
      DataRow foundRow=null;
      var currentPath = this.GetPath();
      if(!System.String.IsNullOrEmpty(currentPath)) {
         var firstPart = currentPath.Split(new char[]{'/'})[0];
         var secondPart = this.GetPath().Split(new char[]{'/'})[1];
         var rows = this.GetTable().Select(System.String.Format(StringResources.ani(2062143877),firstPart,secondPart));
         if(rows.Length>0) {
            foundRow = rows[0];
         }
      }
      return foundRow;
   }

   /// <summary>
   /// Returns true only when the form closes with OK; the form receives this object as its
   /// presenter before it is shown.
   /// </summary>
   public bool ShowSelectionDialog(Form owner) {
      bool selected = false;
      if(!this.LoadData()) {
         return selected;
      }
      using(RecordSelectionForm form = new RecordSelectionForm()) {
         form.SetPresenter(this);
         if(form.ShowDialog(owner) == DialogResult.OK) {
            selected = true;
         }
      }
      return selected;
   }

   /// <summary>
   /// Rows are appended to the table without clearing it, so each call adds a fresh set. The method
   /// returns true even when no records could be read.
   /// </summary>
   public bool LoadData() {
      SchemaReader schema = this.GetContext().GetSettings().GetConnection();
      string source = StringResources.ani(2062128716);
      string[] conditions = new string[]{StringResources.ani(2062143583)};
      TableReader reader = DataLoader.LoadRecord(schema, source, DataLoader.Conditions.Create(conditions), null, null, 0, -1);
      if(reader != null) {
         // The current record is handled before Read is called, so the first record returned by
         // LoadRecord is processed without a preceding Read.
         do {
            int id = reader.GetValue(StringResources.ani(2062128749)).GetInt();
            // With keyIndex 7, only records whose id is 7 are kept; with keyIndex 0 every record
            // passes.
            if(!this.HasKey() || id == this.GetKeyIndex()) {
               SchemaReader detailSchema = this.GetContext().GetSettings().GetConnection();
               string detailSource = StringResources.ani(2062128641);
               // A separate detail lookup is made for each kept record, filtered by that record's
               // id.
               string[] detailConditions = new string[]{System.String.Format(StringResources.ani(2062128737), id)};
               TableReader detail = DataLoader.LoadRecord(detailSchema, detailSource, DataLoader.Conditions.Create(detailConditions), null, null, 0, -1);
               if(detail != null) {
                  // When includeAll is false, a record whose detail flag is true is left out.
                  if(this.GetIncludeAll() || !detail.GetValue(StringResources.ani(2062143565)).GetBoolean()) {
                     DataRow row = this.GetTable().NewRow();
                     // Each row gets a new Guid, so rows added by repeated loads never share a key
                     // value.
                     row[StringResources.ani(2062135072)] = Guid.NewGuid();
                     row[StringResources.ani(2062127114)] = reader.GetValue(StringResources.ani(2062127114)).GetText();
                     row[StringResources.ani(2062128675)] = reader.GetValue(StringResources.ani(2062128675)).GetInt();
                     row[StringResources.ani(2062128749)] = reader.GetValue(StringResources.ani(2062128749)).GetInt();
                     row[StringResources.ani(2062128044)] = detail.GetValue(StringResources.ani(2062127114)).GetText();
                     this.GetTable().Rows.Add(row);
                  }
               }
            }
         } while(reader.Read());
      }
      return true;
   }

   /// <summary>
   /// These column names must match the ones LoadData writes, since assigning to a row column not
   /// added here would throw.
   /// </summary>
   private void InitializeTable() {
      this.SetTable(new System.Data.DataTable());
      this.GetTable().Columns.Add(StringResources.ani(2062135072), typeof(Guid));
      this.GetTable().Columns.Add(StringResources.ani(2062128675), typeof(int));
      this.GetTable().Columns.Add(StringResources.ani(2062128749), typeof(int));
      this.GetTable().Columns.Add(StringResources.ani(2062127114), typeof(string));
      this.GetTable().Columns.Add(StringResources.ani(2062128044), typeof(string));
   }
}
