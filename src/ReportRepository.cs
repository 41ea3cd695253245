/*
 * Keeps a table of report definitions, one row per report holding a Guid id, a bool flag, the
 * report content as a string and an int owner id, and uses FastReport to preview, print, design
 * and export those reports. The table is stored in one of two places: an XML file at the file
 * path, or, when file storage is off, XML text kept in the file path field itself. LoadReports
 * reads the table back and SaveReports writes it out. Every method that adds, changes or removes a
 * row calls SaveReports at once, and every method that renders a report goes through LoadReport,
 * which builds a Report from a row's content, registers the DataSet and prepares it. The
 * constructor changes the static Config.DesignerSettings and subscribes two save handlers, which
 * RestoreDesignerSettings takes back. Failures come back as false or Guid.Empty, with a message
 * left in the error message field.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Xml;

using FastReport;
using FastReport.Design;
using FastReport.Utils;
using FastReport.Export.Pdf;
using FastReport.Export.OoXML;

/// <summary>
/// レポート管理
/// </summary>
internal sealed class ReportRepository
{
	
	#region メンバ
	
	/// <summary>
	/// 処理中のレポートID
	/// </summary>
	private Guid kod_current_reportid;
	
	/// <summary>
	/// オーナーID
	/// </summary>
	private int kod_ownerid;
	
	/// <summary>
	/// データソース
	/// </summary>
	private DataSet kod_datasource;
	
	/// <summary>
	/// デザインモード
	/// </summary>
	private int kod_designmode;
	
	/// <summary>
	/// ロケールフォルダ
	/// </summary>
	private string kod_localefolder;
	
	/// <summary>
	/// ファイルパス（またはレポート一覧の文字列）
	/// </summary>
	private string kod_filepath;
	
	/// <summary>
	/// ファイルに保存するか
	/// </summary>
	private bool kod_storeinfile;
	
	/// <summary>
	/// プレビュー表示
	/// </summary>
	private bool kod_showpreview;
	
	/// <summary>
	/// デザイン許可
	/// </summary>
	private bool kod_allowdesign;
	
	/// <summary>
	/// 印刷許可
	/// </summary>
	private bool kod_allowprint;
	
	/// <summary>
	/// エクスポート許可
	/// </summary>
	private bool kod_allowexport;
	
	/// <summary>
	/// 保存ダイアログ表示
	/// </summary>
	private bool kod_showsavedialog;
	
	/// <summary>
	/// 読取専用
	/// </summary>
	private bool kod_isreadonly;
	
	/// <summary>
	/// 名前変更許可
	/// </summary>
	private bool kod_allowrename;
	
	/// <summary>
	/// 最近使ったファイルの制限
	/// </summary>
	private bool kod_restrictrecentfiles;
	
	/// <summary>
	/// レポート読込禁止
	/// </summary>
	private bool kod_dontloadreport;
	
	/// <summary>
	/// レポート作成禁止
	/// </summary>
	private bool kod_dontcreatereport;
	
	/// <summary>
	/// レポート有効
	/// </summary>
	private bool kod_reportsenabled;
	
	/// <summary>
	/// 変更あり
	/// </summary>
	private bool kod_isdirty;
	
	/// <summary>
	/// 読込済み
	/// </summary>
	private bool kod_isloaded;
	
	/// <summary>
	/// コンパクト表示
	/// </summary>
	private bool kod_iscompact;
	
	/// <summary>
	/// 初期化済み
	/// </summary>
	private bool kod_isinitialized;
	
	/// <summary>
	/// 有効
	/// </summary>
	private bool kod_isenabled;
	
	/// <summary>
	/// レポート一覧テーブル
	/// </summary>
	private DataTable kod_reporttable;
	
	/// <summary>
	/// 保存済み
	/// </summary>
	private bool kod_ismodified;
	
	/// <summary>
	/// エラーメッセージ
	/// </summary>
	private string kod_errormessage;
	
	/// <summary>
	/// 見出し
	/// </summary>
	private string kod_caption;
	
	/// <summary>
	/// 選択中のレポートID
	/// </summary>
	private Guid kod_selected_reportid;
	
	/// <summary>
	/// レポート定義
	/// </summary>
	private string kod_reportdefinition;
	
	/// <summary>
	/// レポートファイル名
	/// </summary>
	private string kod_reportfilename;
	
	#endregion

	#region 初期化
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="owner_id">オーナーID</param>
	/// <param name="data_source">データソース</param>
	/// <param name="locale">ロケールフォルダ</param>
	/// <param name="file_path">ファイルパス</param>
	/// <param name="store_in_file">ファイルに保存するか</param>
	public ReportRepository(int owner_id, DataSet data_source, string locale, string file_path, bool store_in_file)
	{
		// The report table is only created in InitializeDefaults, so no step in this constructor
		// may read it before that call.
		this.SetOwnerId(owner_id);
		this.SetDataSource(data_source);
		this.SetLocaleFolder(locale);
		this.SetFilePath(file_path);
		this.SetStoreInFile(store_in_file);
		// Subscribing to static designer events makes Config hold delegates to this instance, so
		// the instance stays reachable until ResetDesignerSettings removes them.
		this.ApplyDesignerSettings();
		this.InitializeDefaults();
	}

	#endregion

	#region プロパティ
	
	/// <summary>
	/// オーナーID
	/// </summary>
	public int GetOwnerId()
	{
		return this.kod_ownerid;
	}
	
	/// <summary>
	/// オーナーID
	/// </summary>
	public void SetOwnerId(int ival)
	{
		this.kod_ownerid = ival;
	}
	
	/// <summary>
	/// データソース
	/// </summary>
	public DataSet GetDataSource()
	{
		return this.kod_datasource;
	}
	
	/// <summary>
	/// データソース
	/// </summary>
	public void SetDataSource(DataSet val)
	{
		this.kod_datasource = val;
	}
	
	/// <summary>
	/// デザインモード
	/// </summary>
	public int GetDesignMode()
	{
		return this.kod_designmode;
	}
	
	/// <summary>
	/// デザインモード
	/// </summary>
	public void SetDesignMode(int ival)
	{
		this.kod_designmode = ival;
	}
	
	/// <summary>
	/// ロケールフォルダ
	/// </summary>
	public string GetLocaleFolder()
	{
		return this.kod_localefolder;
	}
	
	/// <summary>
	/// ロケールフォルダ
	/// </summary>
	public void SetLocaleFolder(string strval)
	{
		this.kod_localefolder = strval;
	}
	
	/// <summary>
	/// ファイルパス
	/// </summary>
	public string GetFilePath()
	{
		return this.kod_filepath;
	}
	
	/// <summary>
	/// ファイルパス
	/// </summary>
	public void SetFilePath(string strval)
	{
		// In string storage mode SaveReports passes the serialized table XML here, so the value is
		// then an XML document rather than a path.
		this.kod_filepath = strval;
	}
	
	/// <summary>
	/// ファイルに保存するか
	/// </summary>
	public bool GetStoreInFile()
	{
		return this.kod_storeinfile;
	}
	
	/// <summary>
	/// ファイルに保存するか
	/// </summary>
	public void SetStoreInFile(bool bval)
	{
		this.kod_storeinfile = bval;
	}
	
	/// <summary>
	/// プレビュー表示
	/// </summary>
	public bool GetShowPreview()
	{
		return this.kod_showpreview;
	}
	
	/// <summary>
	/// プレビュー表示
	/// </summary>
	public void SetShowPreview(bool bval)
	{
		this.kod_showpreview = bval;
	}
	
	/// <summary>
	/// デザイン許可
	/// </summary>
	public bool GetAllowDesign()
	{
		return this.kod_allowdesign;
	}
	
	/// <summary>
	/// デザイン許可
	/// </summary>
	public void SetAllowDesign(bool bval)
	{
		this.kod_allowdesign = bval;
	}
	
	/// <summary>
	/// 印刷許可
	/// </summary>
	public bool GetAllowPrint()
	{
		return this.kod_allowprint;
	}
	
	/// <summary>
	/// 印刷許可
	/// </summary>
	public void SetAllowPrint(bool bval)
	{
		this.kod_allowprint = bval;
	}
	
	/// <summary>
	/// エクスポート許可
	/// </summary>
	public bool GetAllowExport()
	{
		return this.kod_allowexport;
	}
	
	/// <summary>
	/// エクスポート許可
	/// </summary>
	public void SetAllowExport(bool bval)
	{
		this.kod_allowexport = bval;
	}
	
	/// <summary>
	/// 保存ダイアログ表示
	/// </summary>
	public bool GetShowSaveDialog()
	{
		return this.kod_showsavedialog;
	}
	
	/// <summary>
	/// 保存ダイアログ表示
	/// </summary>
	public void SetShowSaveDialog(bool bval)
	{
		this.kod_showsavedialog = bval;
	}
	
	/// <summary>
	/// 読取専用
	/// </summary>
	public bool GetIsReadonly()
	{
		return this.kod_isreadonly;
	}
	
	/// <summary>
	/// 読取専用
	/// </summary>
	public void SetIsReadonly(bool bval)
	{
		this.kod_isreadonly = bval;
	}
	
	/// <summary>
	/// 名前変更許可
	/// </summary>
	public bool GetAllowRename()
	{
		return this.kod_allowrename;
	}
	
	/// <summary>
	/// 名前変更許可
	/// </summary>
	public void SetAllowRename(bool bval)
	{
		this.kod_allowrename = bval;
	}
	
	/// <summary>
	/// 最近使ったファイルの制限
	/// </summary>
	public bool GetRestrictRecentFiles()
	{
		return this.kod_restrictrecentfiles;
	}
	
	/// <summary>
	/// 最近使ったファイルの制限
	/// </summary>
	public void SetRestrictRecentFiles(bool bval)
	{
		this.kod_restrictrecentfiles = bval;
	}
	
	/// <summary>
	/// レポート読込禁止
	/// </summary>
	public bool GetDontLoadReport()
	{
		return this.kod_dontloadreport;
	}
	
	/// <summary>
	/// レポート読込禁止
	/// </summary>
	public void SetDontLoadReport(bool bval)
	{
		this.kod_dontloadreport = bval;
	}
	
	/// <summary>
	/// レポート作成禁止
	/// </summary>
	public bool GetDontCreateReport()
	{
		return this.kod_dontcreatereport;
	}
	
	/// <summary>
	/// レポート作成禁止
	/// </summary>
	public void SetDontCreateReport(bool bval)
	{
		this.kod_dontcreatereport = bval;
	}
	
	/// <summary>
	/// レポート有効
	/// </summary>
	public bool GetReportsEnabled()
	{
		return this.kod_reportsenabled;
	}
	
	/// <summary>
	/// レポート有効
	/// </summary>
	public void SetReportsEnabled(bool bval)
	{
		this.kod_reportsenabled = bval;
	}
	
	/// <summary>
	/// 変更あり
	/// </summary>
	public bool GetIsDirty()
	{
		return this.kod_isdirty;
	}
	
	/// <summary>
	/// 変更あり
	/// </summary>
	public void SetIsDirty(bool bval)
	{
		this.kod_isdirty = bval;
	}
	
	/// <summary>
	/// 読込済み
	/// </summary>
	public bool GetIsLoaded()
	{
		return this.kod_isloaded;
	}
	
	/// <summary>
	/// 読込済み
	/// </summary>
	public void SetIsLoaded(bool bval)
	{
		this.kod_isloaded = bval;
	}
	
	/// <summary>
	/// コンパクト表示
	/// </summary>
	public bool GetIsCompact()
	{
		return this.kod_iscompact;
	}
	
	/// <summary>
	/// コンパクト表示
	/// </summary>
	public void SetIsCompact(bool bval)
	{
		this.kod_iscompact = bval;
	}
	
	/// <summary>
	/// 初期化済み
	/// </summary>
	public bool GetIsInitialized()
	{
		return this.kod_isinitialized;
	}
	
	/// <summary>
	/// 初期化済み
	/// </summary>
	public void SetIsInitialized(bool bval)
	{
		this.kod_isinitialized = bval;
	}
	
	/// <summary>
	/// 有効
	/// </summary>
	public bool GetIsEnabled()
	{
		return this.kod_isenabled;
	}
	
	/// <summary>
	/// 有効
	/// </summary>
	public void SetIsEnabled(bool bval)
	{
		this.kod_isenabled = bval;
	}
	
	/// <summary>
	/// レポート一覧テーブル
	/// </summary>
	public DataTable GetReportTable()
	{
		return this.kod_reporttable;
	}
	
	/// <summary>
	/// レポート一覧テーブル
	/// </summary>
	public void SetReportTable(DataTable val)
	{
		this.kod_reporttable = val;
	}
	
	/// <summary>
	/// 保存済み
	/// </summary>
	public bool GetIsModified()
	{
		return this.kod_ismodified;
	}
	
	/// <summary>
	/// 保存済み
	/// </summary>
	private void SetIsModified(bool bval)
	{
		// This setter is private: only SaveReports calls it, and only with true after a successful
		// write. Nothing shown sets it back to false.
		this.kod_ismodified = bval;
	}
	
	/// <summary>
	/// エラーメッセージ
	/// </summary>
	public string GetErrorMessage()
	{
		return this.kod_errormessage;
	}
	
	/// <summary>
	/// エラーメッセージ
	/// </summary>
	public void SetErrorMessage(string val)
	{
		this.kod_errormessage = val;
	}
	
	/// <summary>
	/// 見出し
	/// </summary>
	public string GetCaption()
	{
		return this.kod_caption;
	}
	
	/// <summary>
	/// 見出し
	/// </summary>
	public void SetCaption(string val)
	{
		this.kod_caption = val;
	}
	
	/// <summary>
	/// 選択中のレポートID
	/// </summary>
	public Guid GetSelectedReportId()
	{
		return this.kod_selected_reportid;
	}
	
	/// <summary>
	/// 選択中のレポートID
	/// </summary>
	public void SetSelectedReportId(Guid val)
	{
		this.kod_selected_reportid = val;
	}
	
	/// <summary>
	/// レポート定義
	/// </summary>
	public string GetReportDefinition()
	{
		return this.kod_reportdefinition;
	}
	
	/// <summary>
	/// レポート定義
	/// </summary>
	public void SetReportDefinition(string val)
	{
		this.kod_reportdefinition = val;
	}
	
	/// <summary>
	/// レポートファイル名
	/// </summary>
	public string GetReportFileName()
	{
		return this.kod_reportfilename;
	}
	
	/// <summary>
	/// レポートファイル名
	/// </summary>
	public void SetReportFileName(string val)
	{
		this.kod_reportfilename = val;
	}

	#endregion	

	#region Public メソッド
	
	/// <summary>
	/// デザイナ設定を元に戻す
	/// </summary>
	public void RestoreDesignerSettings()
	{
		// Config.DesignerSettings is static, so clearing it here changes every designer opened
		// afterwards in the process, not only this repository's designer.
		this.ResetDesignerSettings();
	}
	
	/// <summary>
	/// レポート編集画面を表示
	/// </summary>
	/// <returns>OKで閉じられたか</returns>
	public bool EditReport()
	{
		bool result = false;
		// The table is reloaded from storage before the manager form opens. If the reload fails,
		// the message left by LoadReports is shown and the form never opens.
		if (!this.LoadReports())
		{
			MessageBox.Show(string.Format(StringResources.ani(2062134747), this.GetErrorMessage()), StringResources.ani(2062134704), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return result;
		}

		using (ReportManagerForm form = new ReportManagerForm())
		{
			// The form receives this instance itself, so it works on the same table and storage
			// settings.
			form.SetRepository(this);
			if (form.ShowDialog() == DialogResult.OK)
			{
				result = true;
			}
		}

		// This runs after the dialog closes, whatever its result, and undoes the designer settings
		// applied in the constructor.
		this.RestoreDesignerSettings();
		return result;
	}
	
	/// <summary>
	/// 読込
	/// </summary>
	/// <returns>成功したか</returns>
	public bool LoadReports()
	{
		StringReader sr = default(StringReader);
		
		bool result = false;

		// In file mode a missing file is not an error: the table stays as it is and the method
		// returns true. In string mode an empty file path field leaves the table untouched and
		// also returns true.
		if (this.GetStoreInFile())
		{
			// 読込元のファイル存在チェック
			if (File.Exists(this.GetFilePath()))
			{
				try
				{
					// The table is cleared first, so rows read here replace what it held.
					// LoadReports runs on every EditReport and MergeReportRows call.
					this.GetReportTable().Clear();
					// If ReadXml throws, the table has already been cleared, so it is left empty
					// or partly filled while false is returned.
					this.GetReportTable().ReadXml(this.GetFilePath());
				}
				catch (Exception ex)
				{
					this.SetErrorMessage(string.Format(StringResources.ani(2062134692), this.GetFilePath(), ex.Message));
					return result;
				}
			}
		}
		else if (!string.IsNullOrEmpty(this.GetFilePath()))
		{
			try
			{
				// Read table from configuration string
				sr = new StringReader(this.GetFilePath());
				try
				{
					// The finally disposes the StringReader whether ReadXml succeeds or throws. A
					// throw is then caught by the outer catch and becomes a false result.
					this.GetReportTable().Clear();
					this.GetReportTable().ReadXml(sr);
				}
				finally
				{
					sr.Dispose();
				}
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(string.Format(StringResources.ani(2062134281), ex.Message));
				return false;
			}
		}

		result = true;
		return result;
	}
	
	/// <summary>
	/// 書込
	/// </summary>
	/// <returns>成功したか</returns>
	public bool SaveReports()
	{
		StringWriter sw = default(StringWriter);
		
		bool result = false;
		// AcceptChanges runs before either write, so all pending row states become Unchanged even
		// if the write then fails.
		this.GetReportTable().AcceptChanges();

		if (this.GetStoreInFile())
		{
			try
			{
				// WriteSchema stores the schema in the same XML, so the file carries its column
				// types along with the rows.
				this.GetReportTable().WriteXml(this.GetFilePath(), System.Data.XmlWriteMode.WriteSchema);
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(string.Format(StringResources.ani(2062134498), this.GetFilePath(), ex.Message));
				return result;
			}
		}
		else
		{
			try
			{
				sw = new StringWriter();
				try
				{
					// Write configuration to string
					this.GetReportTable().WriteXml(sw, System.Data.XmlWriteMode.WriteSchema);
					// The serialized XML replaces the file path field, which is where the string
					// branch of LoadReports reads it from.
					this.SetFilePath(sw.ToString());
				}
				finally
				{
					if (sw != null)
						sw.Dispose();
				}
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(string.Format(StringResources.ani(2062135111), ex.Message));
				return false;
			}
		}
		// Both failure branches return earlier, so this flag is only set after a successful write.
		this.SetIsModified(true);
		result = true;
		
		return result;
	}

	/// <summary>
	/// オーナーのレポート一覧を取得
	/// </summary>
	/// <returns>レポート一覧</returns>
	public DataTable GetReportList()
	{
		// The result is a separate four-column table, not rows of the report table. The Guid id
		// and bool flag are copied, and the two string columns come from ParseReportHeader reading
		// attributes on the root of each row's content.
		DataTable copydt_result = new DataTable();

		copydt_result.Columns.Add(StringResources.ani(2062135072), typeof(Guid));
		copydt_result.Columns.Add(StringResources.ani(2062135257), typeof(string));
		copydt_result.Columns.Add(StringResources.ani(2062135244), typeof(string));
		copydt_result.Columns.Add(StringResources.ani(2062135290), typeof(bool));
		
		DataRow newrow;
		// The Select filter is a resource format string filled with the owner id, so only this
		// owner's rows are listed. A row whose content cannot be parsed is still listed, with both
		// string columns empty.
		DataRow[] rows = this.GetReportTable().Select(string.Format(StringResources.ani(2062135279), this.GetOwnerId()));
		
		foreach (DataRow row in rows)
		{
			newrow = copydt_result.NewRow();
			newrow[StringResources.ani(2062135072)] = row[StringResources.ani(2062135072)];
			string attr_value1, attr_value2;
			ReportRepository.ParseReportHeader(row[StringResources.ani(2062135188)].ToString(), out attr_value1, out attr_value2);
			newrow[StringResources.ani(2062135257)] = attr_value1;
			newrow[StringResources.ani(2062135244)] = attr_value2;
			newrow[StringResources.ani(2062135290)] = row[StringResources.ani(2062135290)];
			copydt_result.Rows.Add(newrow);
		}
		return copydt_result;
	}

	/// <summary>
	/// レポート新規作成
	/// </summary>
	/// <param name="reportname">レポート名</param>
	/// <returns>レポートID</returns>
	public Guid CreateReport(string reportname)
	{
		Guid result = Guid.Empty;
		Report report = new Report();
		report.ReportInfo.Name = reportname;
		// A new FastReport Report with only its name set is saved to a string, and that string
		// becomes the new row's content. The row gets a new Guid, a true flag and this
		// repository's owner id.
		string reportdata = report.SaveToString();
		Guid reportid = Guid.NewGuid();
		
		// AddReportRow saves to storage at once. If that save fails, Guid.Empty is returned
		// instead of the new id.
		if (this.AddReportRow(reportid, true, reportdata, this.GetOwnerId()))
		{
			result = reportid;
		}
		return result;
	}
	
	/// <summary>
	/// レポート複写
	/// </summary>
	/// <param name="source_id">複写元のレポートID</param>
	/// <param name="reportname">レポート名</param>
	/// <param name="printer_name">プリンタ名</param>
	/// <param name="copies">部数</param>
	/// <returns>新しいレポートID</returns>
	public Guid DuplicateReport(Guid source_id, string reportname, string printer_name, int copies)
	{
		// The new row is created first, with an empty name. Its content is then replaced by the
		// source report, renamed, through UpdateReport. LoadReport does not ignore preparation
		// errors here, so a source report that fails to prepare gives Guid.Empty.
		Guid id_of_newres = this.CreateReport(string.Empty);
		Report report;
		if (!this.LoadReport(source_id, out report, printer_name, false, copies))
			return Guid.Empty;
		
		report.ReportInfo.Name = reportname;
		this.UpdateReport(id_of_newres, report.SaveToString());
		return id_of_newres;
	}
	
	/// <summary>
	/// レポート内容の更新
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="reportdata">レポート内容</param>
	/// <returns>成功したか</returns>
	public bool UpdateReport(Guid reportid, string reportdata)
	{
		bool result = false;
		// UpdateReportRow sets an error message and returns false when no row has this id.
		result = this.UpdateReportRow(reportid, reportdata);
		return result;
	}
	
	/// <summary>
	/// ファイルからレポート内容を取り込む
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="filepath">ファイルパス</param>
	/// <returns>成功したか</returns>
	public bool ImportReportFile(Guid reportid, string filepath)
	{
		bool result = false;
		string filecontens = string.Empty;

		try
		{
			// The whole file text becomes the report content without being parsed here. Only read
			// errors fail at this step.
			filecontens = File.ReadAllText(filepath);
		}
		catch (Exception ex)
		{
			this.SetErrorMessage(ex.Message);
			return result;
		}

		result = this.UpdateReport(reportid, filecontens);
		return result;
	}
	
	/// <summary>
	/// 最初のレポートを取得
	/// </summary>
	/// <returns>レポート</returns>
	public Report GetFirstReport()
	{
		Report result = null;
		// The list is filtered by owner, so the first report is this owner's first row in the
		// order Select returns it. It loads with no printer name and one copy. A null result
		// covers both an empty list and a failed load.
		DataTable sourcedt = this.GetReportList();
		if (sourcedt.Rows.Count < 1)
			return result;
		
		Guid reportid = (Guid) sourcedt.Rows[0][StringResources.ani(2062135072)];
		if (!this.LoadReport(reportid, out result, string.Empty, false, 1))
		{
			result = null;
			return result;
		}
		return result;
	}
	
	/// <summary>
	/// プレビュー
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="printer_name">プリンタ名</param>
	/// <param name="copies">部数</param>
	/// <returns>成功したか</returns>
	public bool PreviewReport(Guid reportid, string printer_name, int copies)
	{
		bool result = false;
		
		Report report;
		if (!this.LoadReport(reportid, out report, printer_name, false, copies))
			return result;
		
		// ShowPrepared displays the pages that LoadReport has already prepared.
		report.ShowPrepared();
		result = true;
		
		return result;
	}
	
	/// <summary>
	/// 印刷
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="printer_name">プリンタ名</param>
	/// <param name="copies">部数</param>
	/// <returns>成功したか</returns>
	public bool PrintReport(Guid reportid, string printer_name, int copies)
	{
		bool result = false;
		
		Report report;
		if (!this.LoadReport(reportid, out report, printer_name, false, copies))
			return result;
		
		// The print dialog is switched off, so printing uses the printer name and copy count that
		// LoadReport put into PrintSettings.
		report.PrintSettings.ShowDialog = false;
		report.PrintPrepared();
		result = true;
		
		return result;
	}
	
	/// <summary>
	/// デザイン
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="printer_name">プリンタ名</param>
	/// <param name="copies">部数</param>
	/// <returns>成功したか</returns>
	public bool DesignReport(Guid reportid, string printer_name, int copies)
	{
		bool result = false;
		
		Report report;
		// ignore_errors is true here, so a report whose preparation fails or throws still opens in
		// the designer, and the error message field keeps the preparation error. LoadReport also
		// records this id as the current one, which OnCustomSaveReport writes to when the designer
		// saves.
		if (!this.LoadReport(reportid, out report, printer_name, true, copies))
			return result;
		
		report.Design();
		result = true;
		return result;
	}
	
	///	<summary>
	/// レポート行をファイルへ出力
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="targetpath">出力先</param>
	/// <returns>成功したか</returns>
	public bool ExportReportRow(Guid reportid, string targetpath)
	{
		bool result = false;
		DataRow report_row = this.FindReportRow(reportid);
		if (report_row == null)
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062135173), reportid.ToString()));
			return result;
		}
		
		// The row is copied into a new table named by a resource string. Columns are matched by
		// name, so every column of the report table must also exist in the new table. Writing with
		// the schema gives the file the table name and column types that ImportReportXml checks.
		DataTable dt_new = this.CreateReportTable(StringResources.ani(2062134908));
		DataRow newrow = dt_new.NewRow();

		foreach (DataColumn col in report_row.Table.Columns)
		{
			newrow[col.ColumnName] = report_row[col.ColumnName];
		}

		dt_new.Rows.Add(newrow);

		try
		{
			dt_new.WriteXml(targetpath, XmlWriteMode.WriteSchema);
		}
		catch (Exception ex)
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062134498), targetpath, ex.Message));
			return result;
		}

		result = true;
		return result;
	}

	/// <summary>
	/// レポート削除
	/// </summary>
	/// <param name="reportid">レポートID</param>
	/// <returns>成功したか</returns>
	public bool DeleteReport(Guid reportid)
	{
		bool result = false;
		// DeleteReportRow removes the row and saves at once. An unknown id fails with a message.
		result = this.DeleteReportRow(reportid);
		return result;
	}
	
	/// <summary>
	/// ファイルからレポートを取り込む
	/// </summary>
	/// <param name="sourcepath">取込元</param>
	/// <param name="reportname">レポート名</param>
	/// <returns>新しいレポートID</returns>
	public Guid ImportReportXml(string sourcepath, string reportname)
	{
		Guid result = Guid.Empty;
		// The table is built with the same name that ExportReportRow writes, so files exported
		// there can pass the name check below.
		DataTable source_dt = this.CreateReportTable(StringResources.ani(2062134908));

		try
		{
			source_dt.ReadXml(sourcepath);
		}
		catch (Exception ex)
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062134692), sourcepath, ex.Message));
			return result;
		}

		// Three checks run in order: a file whose table name after ReadXml differs from the
		// expected name is rejected, then a file with no rows, and then a file whose first row's
		// owner id is not this repository's owner.
		if (source_dt.TableName != StringResources.ani(2062134908))
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062134898), sourcepath));
			return result;
		}

		if (source_dt.Rows.Count < 1)
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062135005), sourcepath));
			return result;
		}

		if ((int) source_dt.Rows[0][StringResources.ani(2062135035)] != this.GetOwnerId())
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062135014), sourcepath));
			return result;
		}

		// Only the first row of the file is used. Its content is loaded into a Report, renamed and
		// saved into a new row made by CreateReport. The source id is not reused, so importing the
		// same file twice gives two separate reports.
		Guid id_of_newres = this.CreateReport(string.Empty);
		Report report = new Report();
		report.LoadFromString(source_dt.Rows[0][StringResources.ani(2062135188)].ToString());
		report.ReportInfo.Name = reportname;
		if (!this.UpdateReport(id_of_newres, report.SaveToString()))
			return result;

		result = id_of_newres;
		return result;
	}
	
	/// <summary>
	/// レポート行を取り込む
	/// </summary>
	/// <param name="rpdt_source">取込元のレポート一覧</param>
	/// <returns>成功したか</returns>
	public bool MergeReportRows(DataTable rpdt_source)
	{
		DataRow report_row;
		bool result = false;
		
		// The table is reloaded from storage first, and LoadReports clears it before reading, so
		// the merge starts from the stored rows.
		if (!this.LoadReports())
			return result;
		
		foreach (DataRow rpdt_source_row in rpdt_source.Rows)
		{
			// Rows are matched by Guid id. A matched row gets its content and owner overwritten
			// from the source; an unmatched one is added as a new row. In both cases the flag
			// column is set to false. Example: a source holding ids A and B, where only A is
			// stored, updates A in place and adds B.
			report_row = this.FindReportRow((Guid) rpdt_source_row[StringResources.ani(2062135072)]);
			
			if (report_row != null)
			{
				report_row.BeginEdit();
				report_row[StringResources.ani(2062135072)] = rpdt_source_row[StringResources.ani(2062135072)];
				report_row[StringResources.ani(2062135290)] = false;
				report_row[StringResources.ani(2062135188)] = rpdt_source_row[StringResources.ani(2062135188)];
				report_row[StringResources.ani(2062135035)] = rpdt_source_row[StringResources.ani(2062135035)];
				// AcceptChanges ends the edit begun above and marks the row Unchanged. Rows added
				// in the other branch stay Added until SaveReports accepts all changes.
				report_row.AcceptChanges();
				continue;
			}
			
			report_row = this.GetReportTable().NewRow();
			report_row[StringResources.ani(2062135072)] = rpdt_source_row[StringResources.ani(2062135072)];
			report_row[StringResources.ani(2062135290)] = false;
			report_row[StringResources.ani(2062135188)] = rpdt_source_row[StringResources.ani(2062135188)];
			report_row[StringResources.ani(2062135035)] = rpdt_source_row[StringResources.ani(2062135035)];
			this.GetReportTable().Rows.Add(report_row);
		}
		
		// A single save writes every merged row together, and its result becomes the method's
		// result.
		result = this.SaveReports();
		return result;
	}
	
	///	<summary>
	/// PDFエクスポート
	/// </summary>
	/// <param name="id">レポートID</param>
	/// <param name="filename">出力先</param>
	/// <param name="compressed">圧縮</param>
	/// <param name="background">背景</param>
	/// <param name="embeddingfonts">フォント埋め込み</param>
	/// <param name="printoptimized">印刷最適化</param>
	/// <param name="pdfa">PDF/A</param>
	/// <returns>成功したか</returns>
	public bool ExportToPdf(Guid id, string filename, bool compressed, bool background,
		bool embeddingfonts, bool printoptimized, bool pdfa)
	{
		bool result = false;

		Report report;
		// The report loads with no printer name and one copy. Preparation errors are not ignored,
		// so a report that fails to prepare is never exported.
		if (!this.LoadReport(id, out report, string.Empty, false, 1))
			return result;

		using (PDFExport pdf = new PDFExport()){
			pdf.OpenAfterExport = false;
			pdf.Compressed = compressed;
			pdf.Background = background;
			pdf.EmbeddingFonts = embeddingfonts;
			pdf.PrintOptimized = printoptimized;
			pdf.PdfA = pdfa;
			
			try
			{
				// Export exceptions are caught and turned into the error message. Returning from
				// inside the using block still disposes the exporter.
				report.Export(pdf, filename);
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(string.Format(StringResources.ani(2062134950),
					filename, ex.Message));
				return result;
			}
		}
		result = true;
		return result;
	}
	
	/// <summary>
	/// エクセルエクスポート
	/// </summary>
	/// <param name="id">レポートID</param>
	/// <param name="filename">出力先</param>
	/// <returns>成功したか</returns>
	public bool ExportToExcel(Guid id, string filename)
	{
		bool result = false;
		
		Report report;
		if (!this.LoadReport(id, out report, string.Empty, false, 1))
			return result;
		
		using (Excel2007Export xlsx = new Excel2007Export())
		{
			// Page breaks are switched off for the workbook. Export failures take the same path,
			// with the same message format, as in the PDF export.
			xlsx.PageBreaks = false;
			try
			{
				xlsx.OpenAfterExport = false;
				report.Export(xlsx, filename);
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(string.Format(StringResources.ani(2062134950),
				                            filename, ex.Message));
				return result;
			}
		}
		
		result = true;
		return result;
	}
	
	/// <summary>
	/// レポート内容のルート要素から属性を取得
	/// </summary>
	/// <param name="reportdata">レポート内容</param>
	/// <param name="attr_value1">1つ目の属性値</param>
	/// <param name="attr_value2">2つ目の属性値</param>
	public static void ParseReportHeader(string reportdata, out string attr_value1, out string attr_value2)
	{
		// Both outputs start empty and stay empty for any input the parse cannot handle: null, an
		// empty string, text that is not XML, or a root element without the attribute. Every
		// exception is swallowed, so callers get empty strings and never an error.
		attr_value1 = string.Empty;
		attr_value2 = string.Empty;
		
		try
		{
			using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(reportdata)))
			{
				XmlDocument xmldoc = new XmlDocument();
				// With the resolver set to null, loading does not fetch external resources that
				// the content refers to.
				xmldoc.XmlResolver = null;
				xmldoc.Load(ms);
				XmlNode xnode = xmldoc.DocumentElement;
				// The two attributes are looked up on the root element separately, so one can be
				// found while the other stays empty.
				XmlAttribute xatt = xnode.Attributes[StringResources.ani(2062133511)];
				if (xatt != null)
				{
					attr_value1 = xatt.Value;
				}
				xatt = xnode.Attributes[StringResources.ani(2062133553)];
				
				if (xatt != null)
				{
					attr_value2 = xatt.Value;
				}
			}
		}
		catch
		{
		}
	}

	#endregion
	
	#region Private メソッド
	
	/// <summary>
	/// レポートIDを指定してロード
	///	</summary>
	/// <param name="reportid">レポートID</param>
	/// <param name="letout_rp">レポート</param>
	/// <param name="printer_name">プリンタ名</param>
	/// <param name="ignore_errors">準備に失敗しても続行するか</param>
	/// <param name="copies">部数</param>
	/// <returns>成功したか</returns>
	private bool LoadReport(Guid reportid, out Report letout_rp, string printer_name, bool ignore_errors, int copies)
	{
		bool bol_stat = false;
		// The id is recorded before the lookup so that the designer's save handler writes back to
		// this report. It is set even when the row is missing and false is returned.
		this.kod_current_reportid = reportid;
		letout_rp = null;

		DataRow report_row = this.FindReportRow(reportid);
		if (report_row == null)
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062133714), reportid.ToString()));
			return bol_stat;
		}
		
		letout_rp = new Report();
		letout_rp.FileName = StringResources.ani(2062133693);
		// The Report is built from the row's string content and given this repository's current
		// DataSet. FileName is set to a fixed resource value, not a real path.
		letout_rp.LoadFromString(report_row[StringResources.ani(2062135188)].ToString());
		letout_rp.RegisterData(this.GetDataSource());
		
		// Set parameters
		letout_rp.PrintSettings.Printer = printer_name;
		letout_rp.PrintSettings.Copies = copies;
		
		// Prepare report.
		try
		{
			// A false result from Prepare and a thrown exception are handled the same way: the
			// message is stored and, unless ignore_errors is set, false is returned while
			// letout_rp still holds the unprepared Report.
			if (!letout_rp.Prepare())
			{
				this.SetErrorMessage(StringResources.ani(2062133676));
				if (!ignore_errors)
					return bol_stat;
			}
		}
		catch (Exception ex)
		{
			this.SetErrorMessage(string.Format(StringResources.ani(2062133281),
				Environment.NewLine + ex.Message));
			if (!ignore_errors)
				return bol_stat;
		}
		
		// Res is static, so the locale folder applies process-wide. It is only set once
		// preparation has succeeded or its error has been ignored.
		Res.LocaleFolder = this.GetLocaleFolder();
		bol_stat = true;
		return bol_stat;
	}

	/// <summary>
	/// デザイナ設定
	/// </summary>
	private void ApplyDesignerSettings()
	{
		// Designer setting
		Config.DesignerSettings.Text = StringResources.ani(2062133410);
		// The designer may neither load nor create reports and does not show recent files. Its
		// save dialog and save action are routed to OnCustomSaveDialog and OnCustomSaveReport.
		Config.DesignerSettings.Restrictions.DontLoadReport = true;
		Config.DesignerSettings.Restrictions.DontCreateReport = true;
		Config.DesignerSettings.Restrictions.DontShowRecentFiles = true;
		Config.DesignerSettings.CustomSaveDialog += this.OnCustomSaveDialog;
		Config.DesignerSettings.CustomSaveReport += this.OnCustomSaveReport;
	}
	
	/// <summary>
	/// デザイナ設定解除
	/// </summary>
	private void ResetDesignerSettings()
	{
		// Designer setting
		Config.DesignerSettings.Text = string.Empty;
		// Each value is reset to false or empty, not to whatever it held before
		// ApplyDesignerSettings ran.
		Config.DesignerSettings.Restrictions.DontLoadReport = false;
		Config.DesignerSettings.Restrictions.DontCreateReport = false;
		Config.DesignerSettings.Restrictions.DontShowRecentFiles = false;
		// The same method groups compare equal to the delegates added earlier, so exactly this
		// instance's handlers are removed.
		Config.DesignerSettings.CustomSaveDialog -= this.OnCustomSaveDialog;
		Config.DesignerSettings.CustomSaveReport -= this.OnCustomSaveReport;
	}
	
	/// <summary>
	/// デザイナ 保存ダイアログ
	/// </summary>
	/// <param name="sender">送信元</param>
	/// <param name="e">イベント引数</param>
	private void OnCustomSaveDialog(object sender, OpenSaveDialogEventArgs e)
	{
		// The dialog is cancelled after the message box, so no file is chosen through the
		// designer's save dialog.
		MessageBox.Show(StringResources.ani(2062134103), StringResources.ani(2062134244), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		e.Cancel = true;
	}
	
	/// <summary>
	/// デザイナ 保存
	/// </summary>
	/// <param name="sender">送信元</param>
	/// <param name="e">イベント引数</param>
	private void OnCustomSaveReport(object sender, OpenSaveReportEventArgs e)
	{
		// The designer's report is written into the row of the id that LoadReport recorded last,
		// and UpdateReport saves it to storage at once.
		this.UpdateReport(this.kod_current_reportid, e.Report.SaveToString());
	}
    
    /// <summary>
    /// レポート行削除
    /// </summary>
    /// <param name="reportid">レポートID</param>
    /// <returns>bool</returns>
    private bool DeleteReportRow(Guid reportid)
    {
        bool result = false;
        DataRow report_row = this.FindReportRow(reportid);
        if (report_row == null)
        {
            this.SetErrorMessage(string.Format(StringResources.ani(2062135173), reportid.ToString()));
            return result;
        }
        // Rows.Remove drops the row outright rather than marking it Deleted. SaveReports then
        // writes the remaining rows.
        this.GetReportTable().Rows.Remove(report_row);
        result = this.SaveReports();
        return result;
    }
    
    /// <summary>
    /// レポート行更新
    /// </summary>
    /// <param name="reportid">レポートID</param>
    /// <param name="reportdata">レポート内容</param>
    /// <returns>bool</returns>
    private bool UpdateReportRow(Guid reportid, string reportdata)
    {
        bool result = false;
        DataRow report_row = this.FindReportRow(reportid);
        if (report_row == null)
        {
            this.SetErrorMessage(string.Format(StringResources.ani(2062135173), reportid.ToString()));
            return result;
        }
        // The update is saved to storage immediately.
        report_row.BeginEdit();
        // Only the content column changes; id, flag and owner keep their values. AcceptChanges
        // commits the edit begun above.
        report_row[StringResources.ani(2062135188)] = reportdata;
        report_row.AcceptChanges();
        result = this.SaveReports();
        return result;
    }

    /// <summary>
    /// レポートID選択行取得
    /// </summary>
    /// <param name="reportid">レポートID</param>
    /// <returns>行</returns>
    private DataRow FindReportRow(Guid reportid)
    {
        DataRow result = null;
        // The Select filter is a resource format string filled with the id text. Only the first
        // match is returned, so with duplicate ids the later rows are never found, and no match
        // gives null.
        DataRow[] select_rows = this.GetReportTable().Select(string.Format(StringResources.ani(2062134164), reportid.ToString()));
        if (select_rows.Length > 0)
            result = select_rows[0];
        return result;
    }
    
    /// <summary>
    /// レポート行新規登録
    /// </summary>
    /// <param name="reportid">レポートID</param>
    /// <param name="flag">フラグ列の値</param>
    /// <param name="reportdata">レポート内容</param>
    /// <param name="ownerid">オーナーID</param>
    /// <returns>bool</returns>
    private bool AddReportRow(Guid reportid, bool flag, string reportdata, int ownerid)
    {
        bool result = false;
        // The row is added to the in-memory table before saving. The table must have the four
        // columns that are set here.
        DataRow row = this.GetReportTable().NewRow();
        row[StringResources.ani(2062135072)] = reportid;
        row[StringResources.ani(2062135290)] = flag;
        row[StringResources.ani(2062135188)] = reportdata;
        row[StringResources.ani(2062135035)] = ownerid;
        this.GetReportTable().Rows.Add(row);
        result = this.SaveReports();
        return result;
    }

    /// <summary>
    /// レポート一覧テーブルの作成
    /// </summary>
    /// <param name="tblname">テーブル名</param>
    /// <returns>テーブル</returns>
    private DataTable CreateReportTable(string tblname)
    {
        // The column types are Guid id, bool flag, string content and int owner. AddReportRow,
        // MergeReportRows, ExportReportRow and ImportReportXml all use these same column names.
        DataTable reportdt = new DataTable(tblname);
        reportdt.Columns.Add(StringResources.ani(2062135072), typeof(Guid));
        reportdt.Columns.Add(StringResources.ani(2062135290), typeof(bool));
        reportdt.Columns.Add(StringResources.ani(2062135188), typeof(string));
        reportdt.Columns.Add(StringResources.ani(2062135035), typeof(int));
        return reportdt;
    }

    /// <summary>
    /// 初期値設定
    /// </summary>
    private void InitializeDefaults()
    {
        // The in-memory table gets a different resource name from the one ExportReportRow and
        // ImportReportXml use for single-row files.
        this.SetReportTable(this.CreateReportTable(StringResources.ani(2062134149)));
        this.SetShowPreview(true);
        this.SetIsCompact(true);
        this.SetIsInitialized(true);
        this.SetIsEnabled(true);
        this.SetDesignMode(1);
    }

    #endregion
}
