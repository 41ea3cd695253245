// Plain stand-in for the FastReport reporting library, written from the program's callers
// (src/ReportRepository.cs). It has no renderer: a Report keeps its definition text and its
// registered data; preview and design show a plain window, exports write the data as text.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FastReport.Design;
using FastReport.Export;
using FastReport.Utils;

namespace FastReport
{
	/// <summary>
	/// A report: its definition text, its name and the data registered for it.
	/// </summary>
	public class Report : IDisposable
	{
		private const string NameAttribute = "ReportInfo.Name";

		private readonly List<DataTable> tables = new List<DataTable>();
		private string definition = string.Empty;
		private string loadedName = string.Empty;

		public ReportInfo ReportInfo { get; } = new ReportInfo();

		public PrintSettings PrintSettings { get; } = new PrintSettings();

		public string FileName { get; set; } = string.Empty;

		/// <summary>
		/// Keeps the definition text; the name is read from the root element when it has one.
		/// </summary>
		public void LoadFromString(string text)
		{
			this.definition = text ?? string.Empty;
			this.loadedName = string.Empty;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(this.definition);
				this.loadedName = doc.DocumentElement.GetAttribute(NameAttribute);
			}
			catch (XmlException)
			{
			}
			this.ReportInfo.Name = this.loadedName;
		}

		/// <summary>
		/// Returns the definition text, carrying the current name; a minimal definition when empty.
		/// </summary>
		public string SaveToString()
		{
			string name = this.ReportInfo.Name ?? string.Empty;
			if (this.definition.Length > 0 && name == this.loadedName)
			{
				return this.definition;
			}
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				if (this.definition.Length == 0)
				{
					doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
					doc.AppendChild(doc.CreateElement("Report"));
				}
				else
				{
					doc.LoadXml(this.definition);
				}
			}
			catch (XmlException)
			{
				return this.definition;
			}
			doc.DocumentElement.SetAttribute(NameAttribute, name);
			return doc.OuterXml;
		}

		/// <summary>
		/// Keeps every table of the data set under its table name.
		/// </summary>
		public void RegisterData(DataSet data)
		{
			if (data == null)
			{
				return;
			}
			foreach (DataTable table in data.Tables)
			{
				this.tables.RemoveAll(t => t.TableName == table.TableName);
				this.tables.Add(table);
			}
		}

		public bool Prepare()
		{
			return true;
		}

		public void ShowPrepared()
		{
			using (Form form = this.CreateWindow(this.ReportInfo.Name))
			{
				form.ShowDialog();
			}
		}

		/// <summary>
		/// Prints nothing: the stand-in has no renderer and no device.
		/// </summary>
		public void PrintPrepared()
		{
		}

		/// <summary>
		/// Opens the plain designer window; its Save buttons raise the designer settings' events.
		/// </summary>
		public void Design()
		{
			string prefix = Config.DesignerSettings.Text;
			string title = string.IsNullOrEmpty(prefix) ? this.ReportInfo.Name : prefix + " - " + this.ReportInfo.Name;
			using (Form form = this.CreateWindow(title))
			{
				FlowLayoutPanel buttons = new FlowLayoutPanel();
				buttons.Dock = DockStyle.Bottom;
				buttons.AutoSize = true;
				buttons.FlowDirection = FlowDirection.RightToLeft;
				Button close = new Button();
				close.Text = "Close";
				close.DialogResult = DialogResult.Cancel;
				Button saveAs = new Button();
				saveAs.Text = "Save As...";
				saveAs.Click += (sender, e) => this.SaveFromDesigner(true);
				Button save = new Button();
				save.Text = "Save";
				save.Click += (sender, e) => this.SaveFromDesigner(false);
				buttons.Controls.AddRange(new Control[] { close, saveAs, save });
				form.Controls.Add(buttons);
				form.CancelButton = close;
				form.ShowDialog();
			}
		}

		/// <summary>
		/// Writes the report's name and its data as plain text (table name, columns, rows).
		/// </summary>
		public void Export(ExportBase export, string fileName)
		{
			if (export == null)
			{
				throw new ArgumentNullException(nameof(export));
			}
			StringBuilder text = new StringBuilder();
			text.AppendLine(this.ReportInfo.Name);
			foreach (DataTable table in this.tables)
			{
				text.AppendLine();
				text.AppendLine(table.TableName);
				List<string> cells = new List<string>();
				foreach (DataColumn column in table.Columns)
				{
					cells.Add(column.ColumnName);
				}
				text.AppendLine(string.Join("\t", cells));
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState != DataRowState.Deleted)
					{
						text.AppendLine(string.Join("\t", row.ItemArray));
					}
				}
			}
			File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Asks for a file name when needed (CustomSaveDialog), then saves (CustomSaveReport).
		/// </summary>
		private void SaveFromDesigner(bool askName)
		{
			DesignerSettings settings = Config.DesignerSettings;
			string fileName = this.FileName;
			if (askName || string.IsNullOrEmpty(fileName))
			{
				OpenSaveDialogEventArgs dialog = new OpenSaveDialogEventArgs(fileName);
				if (!settings.OnCustomSaveDialog(this, dialog))
				{
					using (SaveFileDialog box = new SaveFileDialog())
					{
						box.FileName = fileName;
						dialog.Cancel = box.ShowDialog() != DialogResult.OK;
						dialog.FileName = box.FileName;
					}
				}
				if (dialog.Cancel)
				{
					return;
				}
				fileName = dialog.FileName;
				this.FileName = fileName;
			}
			if (!settings.OnCustomSaveReport(this, new OpenSaveReportEventArgs(this, fileName)))
			{
				File.WriteAllText(fileName, this.SaveToString(), Encoding.UTF8);
			}
		}

		private Form CreateWindow(string title)
		{
			Form form = new Form();
			form.Text = title;
			form.Size = new Size(480, 360);
			form.StartPosition = FormStartPosition.CenterParent;
			ListBox list = new ListBox();
			list.Dock = DockStyle.Fill;
			foreach (DataTable table in this.tables)
			{
				list.Items.Add(table.TableName + " (" + table.Rows.Count + " rows)");
			}
			form.Controls.Add(list);
			return form;
		}
	}

	public class ReportInfo
	{
		public string Name { get; set; } = string.Empty;
	}

	public class PrintSettings
	{
		public string Printer { get; set; } = string.Empty;

		public int Copies { get; set; } = 1;

		public bool ShowDialog { get; set; } = true;
	}
}
