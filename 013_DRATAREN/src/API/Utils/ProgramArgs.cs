/*
 * Command-line options parsed by the CommandLine library; both are optional, so an omitted option
 * stays null.
 */
using CommandLine;

namespace API.Utils
{
    public class ProgramArgs
    {
        [Option('p', "port", Required = false, HelpText = "Set the port you want the API to run on")]
        public int? Port { get; set; }

        [Option("sqlitePass", Required = false, HelpText = "Set the SQLite password" )]
        public string? SqlitePass { get; set; }
    }
}
