/*
 * Tests private static methods of ExcelClearDemo.Program through reflection, saving each cleared
 * workbook to a new temporary .xlsx file and reopening it with EPPlus to check what remains. The
 * tests cover the bundled sample file, a built workbook whose first sheet is empty, and a missing
 * input file.
 */
using System;
using System.IO;
using System.Reflection;
using OfficeOpenXml;
using Xunit;

namespace ExcelClearDemo.Tests
{
    public class ProgramTests
    {
        private static object Call(string name, params object[] args)
        {
            MethodInfo method = Type.GetType("ExcelClearDemo.Program, ExcelClearDemo").GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            // DoNotWrapExceptions lets exceptions from the invoked method surface unchanged rather
            // than as TargetInvocationException, so Assert.Throws<ApplicationException> below can
            // match them.
            return method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static string TempFile()
        {
            // A GUID name gives each call its own path, so outputs from different tests do not
            // overwrite each other.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        }

        [Fact]
        public void ClearsEveryWorksheetBelowTheHeader()
        {
            string output = TempFile();
            // The inner call resolves the sample file's path, and that result becomes the input
            // path.
            Call("ClearDataFromExcel", Call("FindLocalFilepath", "exceltestfile.xlsx"), output);

            using (ExcelPackage p = new ExcelPackage(new FileInfo(output)))
            {
                Assert.Equal(2, p.Workbook.Worksheets.Count);
                foreach (ExcelWorksheet ws in p.Workbook.Worksheets)
                {
                    Assert.NotNull(ws.Cells[1, 1].Value);
                    // An end row of 1 means only the header row still holds cells.
                    Assert.Equal(1, ws.Dimension.End.Row);
                }
            }
        }

        [Fact]
        public void SkipsAnEmptyWorksheetAndClearsTheNext()
        {
            string input = TempFile();
            string output = TempFile();
            using (ExcelPackage p = new ExcelPackage())
            {
                // A new empty sheet has a null Dimension; adding it first checks that the sheets
                // after it are still cleared.
                p.Workbook.Worksheets.Add("Empty");
                p.Workbook.Worksheets.Add("Body").Cells[2, 1].Value = 1;
                ExcelWorksheet ws = p.Workbook.Worksheets.Add("People");
                ws.Cells[1, 1].Value = "Name";
                ws.Cells[2, 1].Value = "Eve";
                p.SaveAs(new FileInfo(input));
            }
            Call("ClearDataFromExcel", input, output);

            Assert.True(File.Exists(output));
            using (ExcelPackage p = new ExcelPackage(new FileInfo(output)))
            {
                // Body had a value in row 2 but no header, so it should end up with no cells at
                // all.
                Assert.Null(p.Workbook.Worksheets["Body"].Dimension);
                ExcelWorksheet ws = p.Workbook.Worksheets["People"];
                Assert.Equal("Name", ws.Cells[1, 1].Value);
                Assert.Equal(1, ws.Dimension.End.Row);
            }
        }

        [Fact]
        public void MissingFileIsReported()
        {
            ApplicationException e = Assert.Throws<ApplicationException>(() => Call("FindLocalFilepath", "missing.xlsx"));
            Assert.Equal("File not found", e.Message);
        }
    }
}
