using System;
using System.Data;
using System.IO;
using Xunit;

/// <summary>
/// The report store as MainForm.ShowReport joins it. Under the stand-ins only creating reports
/// and the import's refusals run: every lookup by ID (ReportRepository.FindReportRow) and the list
/// (GetReportList) filter with hidden format strings.
/// </summary>
[Collection("engine")]
public class ReportTests
{
	[Fact]
	public void CreatedReportIsStoredInTheWorkingFolderAndReadBackByTheNextRepository()
	{
		using (RunFolder run = new RunFolder())
		{
			UpdateManager manager = new UpdateManager();
			Assert.True(manager.Initialize());
			DataSet data = new RecordExporter(manager).BuildDataSet();
			ReportRepository repository = new ReportRepository(0, data, manager.GetAppDirectory(), manager.GetReportFilePath(), true);
			Assert.True(repository.LoadReports());
			Guid id = repository.CreateReport("Run report");
			Assert.NotEqual(Guid.Empty, id);
			string store = Path.Combine(run.Path, StringResources.ani(2062144292));
			Assert.Equal(Guid.Empty, repository.ImportReportXml(store, "Import"));
			repository.RestoreDesignerSettings();

			ReportRepository next = new ReportRepository(0, data, manager.GetAppDirectory(), manager.GetReportFilePath(), true);
			Assert.True(next.LoadReports());
			Assert.True(next.LoadReports());
			next.RestoreDesignerSettings();
			DataRow row = Assert.Single(next.GetReportTable().Select());
			Assert.Equal(id, row[StringResources.ani(2062135072)]);
			Assert.Contains("Run report", (string) row[StringResources.ani(2062135188)]);
			Assert.Equal(0, row[StringResources.ani(2062135035)]);
			manager.GetSettings().GetNativeMethods().Close();
		}
	}
}
