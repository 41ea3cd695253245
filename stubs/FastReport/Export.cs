// Plain stand-in for the FastReport reporting library (exports), written from the program's
// callers (src/ReportRepository.cs); no renderer: the settings are kept, Report.Export writes text.
using System;

namespace FastReport.Export
{
	public abstract class ExportBase : IDisposable
	{
		public bool OpenAfterExport { get; set; }

		public void Dispose()
		{
		}
	}
}

namespace FastReport.Export.Pdf
{
	public class PDFExport : FastReport.Export.ExportBase
	{
		public bool Compressed { get; set; } = true;

		public bool Background { get; set; }

		public bool EmbeddingFonts { get; set; } = true;

		public bool PrintOptimized { get; set; }

		public bool PdfA { get; set; }
	}
}

namespace FastReport.Export.OoXML
{
	public class Excel2007Export : FastReport.Export.ExportBase
	{
		public bool PageBreaks { get; set; } = true;
	}
}
