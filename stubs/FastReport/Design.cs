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

		internal void OnCustomSaveDialog(object sender, OpenSaveDialogEventArgs e)
		{
			this.CustomSaveDialog?.Invoke(sender, e);
		}

		internal void OnCustomSaveReport(object sender, OpenSaveReportEventArgs e)
		{
			this.CustomSaveReport?.Invoke(sender, e);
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
		public bool Cancel { get; set; }
	}

	public class OpenSaveReportEventArgs : EventArgs
	{
		public OpenSaveReportEventArgs(Report report)
		{
			this.Report = report;
		}

		public Report Report { get; }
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
