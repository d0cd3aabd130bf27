/*
 * Command-line options read by the CommandLine parser: an optional port for the API and an
 * optional SQLite encryption password.
 */
using CommandLine;

namespace DRATAREN.Utils;

public class ProgramArgs
{
	[Option('p', "port", Required = false, HelpText = "Set the port you want the API to run on")]
	public int? Port { get; set; }

	[Option("sqliteEncryptionPass", Required = false, HelpText = "Set the SQLite password")]
	public string SqliteEncryptionPass { get; set; }
}
