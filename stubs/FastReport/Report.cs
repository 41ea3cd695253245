// Plain stand-in for the FastReport reporting library, written from the program's callers
// (src/ReportRepository.cs). It has no renderer: a Report keeps its definition text and its
// registered data; preview and design show a plain window naming the report, exports write the
// data as text.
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
	public class Report
	{
		private const string NameAttribute = "ReportInfo.Name";

		private DataSet data;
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

		public void RegisterData(DataSet data)
		{
			this.data = data;
		}

		public bool Prepare()
		{
			return true;
		}

		public void ShowPrepared()
		{
			using (Form form = CreateWindow(this.ReportInfo.Name))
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
		/// Opens the plain designer window; Save raises CustomSaveReport, Save As first raises
		/// CustomSaveDialog.
		/// </summary>
		public void Design()
		{
			DesignerSettings settings = Config.DesignerSettings;
			string title = string.IsNullOrEmpty(settings.Text) ? this.ReportInfo.Name : settings.Text + " - " + this.ReportInfo.Name;
			using (Form form = CreateWindow(title))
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
				saveAs.Click += (sender, e) =>
				{
					OpenSaveDialogEventArgs dialog = new OpenSaveDialogEventArgs();
					settings.OnCustomSaveDialog(this, dialog);
					if (!dialog.Cancel)
					{
						settings.OnCustomSaveReport(this, new OpenSaveReportEventArgs(this));
					}
				};
				Button save = new Button();
				save.Text = "Save";
				save.Click += (sender, e) => settings.OnCustomSaveReport(this, new OpenSaveReportEventArgs(this));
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
			StringBuilder text = new StringBuilder();
			text.AppendLine(this.ReportInfo.Name);
			if (this.data != null)
			{
				foreach (DataTable table in this.data.Tables)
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
						text.AppendLine(string.Join("\t", row.ItemArray));
					}
				}
			}
			File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
		}

		private static Form CreateWindow(string title)
		{
			Form form = new Form();
			form.Text = title;
			form.Size = new Size(480, 360);
			form.StartPosition = FormStartPosition.CenterParent;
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
