/*
 * Command-line entry point that checks one Informatica export against the rules file in the
 * executable's Rules folder, writes the extended results as HTML, and prints the primary object's
 * result. Exit code 2 means no arguments were given, 1 means the input is not an export, and 0
 * means the report was written.
 */
using System;
using System.IO;
using iValidator.Core;
using iValidator.Core.Informatica;
using iValidator.Core.Rules;

// Validates an Informatica export against the shipped rules and writes the summary report.
// Usage: ValidateExport.exe EXPORT.xml [REPORT.html]
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: ValidateExport.exe EXPORT.xml [REPORT.html]");
            return 2;
        }
        string export = args[0];
        // With no second argument the report sits beside the export, so C:\x\wf.xml gives
        // C:\x\wf.html.
        string report = args.Length > 1 ? args[1] : Path.ChangeExtension(export, ".html");

        clsApp.AppTitle = "ValidateExport";
        clsApp.Rules3 = new clsRules3(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rules", "iValidatorRules.xml"));

        if (!clsUtility.IsInformaticaExportFile(export))
        {
            Console.Error.WriteLine("{0} is not an Informatica export file", export);
            return 1;
        }

        clsInfFile file = new clsInfFile(export);
        File.WriteAllText(report, file.ExtendedResultsAsHTML());

        clsInfObjectBase primary = file.PrimaryObject;
        if (primary != null)
        {
            Console.WriteLine("{0}: {1}", primary.Name, primary.ExtendedResult);
        }
        Console.WriteLine("report: {0}", report);
        return 0;
    }
}
