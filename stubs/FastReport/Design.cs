// Plain stand-in for the FastReport reporting library (designer settings), written from the
// program's callers (src/ReportRepository.cs); no renderer or designer: process-wide settings,
// restrictions and the save events that the plain window of Report.Design raises.
using System;

namespace FastReport.Design
{
	public class DesignerSettings
	{
		public string Text { get; set; } = string.Empty;

		public DesignerRestrictions Restrictions { get; } = new DesignerRestrictions();

		public event EventHandler<OpenSaveDialogEventArgs> CustomSaveDialog;

		public event EventHandler<OpenSaveReportEventArgs> CustomSaveReport;

		/// <summary>
		/// Raises CustomSaveDialog; false when no handler is attached.
		/// </summary>
		internal bool OnCustomSaveDialog(object sender, OpenSaveDialogEventArgs e)
		{
			EventHandler<OpenSaveDialogEventArgs> handler = this.CustomSaveDialog;
			handler?.Invoke(sender, e);
			return handler != null;
		}

		/// <summary>
		/// Raises CustomSaveReport; false when no handler is attached.
		/// </summary>
		internal bool OnCustomSaveReport(object sender, OpenSaveReportEventArgs e)
		{
			EventHandler<OpenSaveReportEventArgs> handler = this.CustomSaveReport;
			handler?.Invoke(sender, e);
			return handler != null;
		}
	}

	public class DesignerRestrictions
	{
		public bool DontLoadReport { get; set; }

		public bool DontCreateReport { get; set; }

		public bool DontShowRecentFiles { get; set; }
	}

	public class OpenSaveDialogEventArgs : EventArgs
	{
		public OpenSaveDialogEventArgs(string fileName)
		{
			this.FileName = fileName;
		}

		public string FileName { get; set; }

		public bool Cancel { get; set; }
	}

	public class OpenSaveReportEventArgs : EventArgs
	{
		public OpenSaveReportEventArgs(Report report, string fileName)
		{
			this.Report = report;
			this.FileName = fileName;
		}

		public Report Report { get; }

		public string FileName { get; }
	}
}

namespace FastReport.Utils
{
	public static class Config
	{
		public static FastReport.Design.DesignerSettings DesignerSettings { get; } = new FastReport.Design.DesignerSettings();
	}

	public static class Res
	{
		public static string LocaleFolder { get; set; } = string.Empty;
	}
}
