/*
 * Writes recommendations into a single-sheet .xls workbook using NPOI's HSSF model. Export asks
 * the user for a target file and hands it to Write. Write builds the whole workbook in memory, a
 * header row followed by one row per recommendation, and only then creates the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Recommendations;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Melretro.SQLdoctor.CommonGUI.Helpers.ExportHelper
{
    /// <summary>
    /// Exports recommendations to an Excel (.xls) workbook: one row each, under a header row.
    /// </summary>
    public static class ExcelWriter
    {
        /// <summary>
        /// The header order must match the cell indices that Write fills for each recommendation.
        /// </summary>
        private static readonly string[] Columns = { "Rank", "Priority", "ID", "Category", "Database", "Finding", "Impact", "Recommendation" };

        /// <summary>Asks where to save, offering the file name given, then writes the workbook there.</summary>
        public static void Export(IWin32Window owner, string fileName, List<IRecommendation> recommendations, AnalysisResults results)
        {
            using (var dialog = new SaveFileDialog { FileName = fileName, Filter = "Excel Workbook (*.xls)|*.xls", DefaultExt = "xls" })
            {
                // A cancelled dialog writes nothing.
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return;
                Write(dialog.FileName, recommendations);
            }
        }

        public static void Write(string path, IEnumerable<IRecommendation> recommendations)
        {
            var workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Recommendations");
            IRow header = sheet.CreateRow(0);
            for (int i = 0; i < Columns.Length; i++)
                header.CreateCell(i).SetCellValue(Columns[i]);
            int n = 1;
            foreach (IRecommendation r in recommendations)
            {
                // Data rows start at 1 because row 0 holds the header.
                IRow row = sheet.CreateRow(n++);
                row.CreateCell(0).SetCellValue(r.RankID);
                row.CreateCell(1).SetCellValue(r.ComputedRankFactor);
                row.CreateCell(2).SetCellValue(r.ID);
                row.CreateCell(3).SetCellValue(r.Category);
                // Only recommendations that implement IProvideDatabase have a database; the others
                // get a null cell value.
                row.CreateCell(4).SetCellValue(r is IProvideDatabase ? ((IProvideDatabase)r).Database : null);
                row.CreateCell(5).SetCellValue(r.FindingText);
                row.CreateCell(6).SetCellValue(r.ImpactExplanationText);
                row.CreateCell(7).SetCellValue(r.RecommendationText);
            }
            // File.Create overwrites an existing file. Because it runs after all rows are built, a
            // failure while reading the recommendations leaves any existing file untouched.
            using (FileStream stream = File.Create(path))
                workbook.Write(stream);
        }
    }
}
