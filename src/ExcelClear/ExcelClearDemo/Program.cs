/*
 * Loads a workbook found next to the running assembly, empties each populated worksheet below its
 * first row and writes the result to a separate output file, leaving the input untouched. Main
 * finds the file, then clears and saves it, then waits for console input before exiting.
 */
using System;
using System.IO;
using System.Reflection;
using OfficeOpenXml;

namespace ExcelClearDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Start");

            var filepath = FindLocalFilepath("exceltestfile.xlsx");
            ClearDataFromExcel(filepath, @"C:\temp\result.xlsx");

            Console.WriteLine("End");
            Console.Read();
        }

        private static string FindLocalFilepath(string name)
        {
            // The file is looked up beside the compiled assembly, not in the current working
            // directory.
            string assemblyPath = Assembly.GetAssembly(typeof(Program)).Location;
            string filepath = Path.Combine(Path.GetDirectoryName(assemblyPath), name);
            if (!File.Exists(filepath))
                throw new ApplicationException("File not found");

            Console.WriteLine("Found file '{0}'", filepath);
            Console.WriteLine();

            return filepath;
        }

        private static void ClearDataFromExcel(string filepath, string outputFilepath)
        {
            using (ExcelPackage p = new ExcelPackage(new FileInfo(filepath)))
            {
                foreach (ExcelWorksheet ws in p.Workbook.Worksheets)
                {
                    Console.WriteLine("Opening worksheet '{0}'", ws.Name);
                    // Dimension is null for a sheet with no cells, so skipping avoids reading End
                    // on null.
                    if (ws.Dimension == null)
                        continue;

                    // Spans row 2 through the last used row and column, so row 1 is kept.
                    ExcelRange cells = ws.Cells[2, 1, ws.Dimension.End.Row, ws.Dimension.End.Column];
                    Console.WriteLine("Range that will be cleared '{0}'", cells);

                    Console.WriteLine("Clearing...");
                    cells.Clear();

                    // Dimension is re-read after clearing and checked again, since it can become
                    // null if row 1 held nothing.
                    ExcelRange clearedCells = ws.Dimension == null ? null : ws.Cells[1, 1, ws.Dimension.End.Row, ws.Dimension.End.Column];
                    Console.WriteLine("Range after clear '{0}'", clearedCells);
                    Console.WriteLine();
                }

                Console.WriteLine("Saving excel to '{0}'", outputFilepath);
                p.SaveAs(new FileInfo(outputFilepath));
            }
        }
    }
}
