/*
 * Checks Form1's upgrade of data.mdb end to end. Folder builds a fresh temporary folder whose
 * data.mdb and update.mdb are made by piping data.sql and update.sql, plus any SQL a test adds,
 * into the sqlite3 command-line tool. Load makes that folder the current directory and shows and
 * disposes a Form1. Data then queries data.mdb through sqlite3 again, and each test compares that
 * text output with the rows it expects. Folder must run before Load, and Load before the queries
 * checked against it; some tests build a second folder to try a variant of the update.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IETPUpdate.Tests
{
	/// <summary>
	/// Each test loads Form1, as the program does, in a folder with the sample databases of stubs/
	/// and reads data.mdb afterwards. One class, so that no two tests change the current directory at
	/// once.
	/// </summary>
	public class Form1Tests
	{
		/// <summary>
		/// Makes a folder with the sample data.mdb and update.mdb, each with the SQL a case adds.
		/// </summary>
		static string Folder(string dataSql = "", string updateSql = "")
		{
			// GetRandomFileName gives each call its own folder, so no two cases share databases;
			// nothing here deletes the folders.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			// The seed SQL is read from the test binaries' folder and the case's SQL is appended
			// after it, so a case can alter or replace what the seed made, as the Figure case
			// drops and recreates its table.
			Sqlite(Path.Combine(folder, "data.mdb"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.sql")) + dataSql);
			Sqlite(Path.Combine(folder, "update.mdb"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.sql")) + updateSql);
			return folder;
		}

		static void Load(string folder)
		{
			// This changes the process-wide current directory and does not restore it.
			Directory.SetCurrentDirectory(folder);
			using (Form1 form = new Form1())
			{
				// Showing the form raises its Load event, and disposing it right after ends the
				// run before any assertion reads the database.
				form.Show();
			}
		}

		static string Sqlite(string database, string sql)
		{
			// The path is quoted so a temporary path with spaces stays one argument.
			ProcessStartInfo startInfo = new ProcessStartInfo("sqlite3", "\"" + database + "\"");
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardInput = true;
			startInfo.RedirectStandardOutput = true;
			using (Process process = Process.Start(startInfo))
			{
				// Closing standard input ends the sqlite3 session, and the output is read to the
				// end before WaitForExit so a full pipe cannot stall the child process.
				process.StandardInput.Write(sql);
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				// Any nonzero exit code fails the test right here.
				Assert.Equal(0, process.ExitCode);
				// sqlite3 prints one row per line with columns joined by '|' and NULL as an empty
				// field; trimming and dropping carriage returns gives strings such as
				// 'KIT-1|PN-100|INST-2|1' that compare alike on every platform.
				return output.Trim().Replace("\r", "");
			}
		}

		static string Data(string folder, string sql)
		{
			return Sqlite(Path.Combine(folder, "data.mdb"), sql);
		}

		[Fact]
		public void SchemaIsUpgraded()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("it", Data(folder, "SELECT ietp_language FROM Version;"));
			// '|||0' means installation, kits and pn come back empty or NULL and supplement is 0.
			Assert.Equal("|||0", Data(folder, "SELECT installation, kits, pn, supplement FROM IETP WHERE file='DMC-D.xml';"));
			Assert.Equal("Installations\nKits", Data(folder, "SELECT name FROM sqlite_master WHERE name IN ('Installations', 'Kits') ORDER BY name;"));
		}

		[Fact]
		public void SecondLoadToleratesTheUpgradedSchemaAndRemovesUnnamedKits()
		{
			string folder = Folder();
			Load(folder);
			// A kit with an empty name is added between the loads so that the second load has one
			// to remove.
			Data(folder, "INSERT INTO Kits (kit, description) VALUES ('', 'Unnamed kit');");
			Load(folder);

			Assert.Equal("0", Data(folder, "SELECT COUNT(*) FROM Kits WHERE kit='';"));
			// The second load must not duplicate this information set: the two rows left after the
			// first load remain two.
			Assert.Equal("2", Data(folder, "SELECT COUNT(*) FROM IETP WHERE informationset='AER(EXP).1H-HH-101A-2-00 DESCRIPTION';"));
		}

		[Fact]
		public void VersionBecomesTheUpdates()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("002|Second issue", Data(folder, "SELECT issue, issue_update_description FROM Version;"));
		}

		[Fact]
		public void MessagesAreAddedBesideTheInstalledOnes()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("N1|Installed message\nN2|Update message", Data(folder, "SELECT Node, Message FROM Messages ORDER BY Node;"));
		}

		[Fact]
		public void KitsAreAdded()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("KIT-1|PN-100|INST-2|1", Data(folder, "SELECT kit, pn, installation, isnew FROM Kits;"));
		}

		[Fact]
		public void InstallationsArrive()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("INST-1|Basic installation\nINST-2|Rescue hoist installation", Data(folder, "SELECT installation, description FROM Installations ORDER BY installation;"));
		}

		[Fact]
		public void PublicationsOfTheUpdateAreReplacedWhole()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("DMC-A.xml|0|INST-1||\nDMC-E.xml|1|INST-2|KIT-1|PN-100", Data(folder, "SELECT file, supplement, installation, kits, pn FROM IETP WHERE informationset='AER(EXP).1H-HH-101A-2-00 DESCRIPTION' ORDER BY file;"));
			Assert.Equal("DMC-C.xml", Data(folder, "SELECT file FROM IETP WHERE informationset='AER(EXP).1H-HH-101A-4 MAINTENANCE';"));
			Assert.Equal("DMC-D.xml", Data(folder, "SELECT file FROM IETP WHERE informationset IS NULL;"));
		}

		[Fact]
		public void FiguresOfTheUpdatesModulesAreReplaced()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("DMC-A.xml|ICN-A-02.cgm|10\nDMC-C.xml|ICN-C-01.cgm|2\nDMC-E.xml|ICN-E-01.cgm|11", Data(folder, "SELECT dm, cgm, id FROM Figure ORDER BY dm;"));

			// An older update whose Figure has no id column.
			folder = Folder("", "DROP TABLE Figure; CREATE TABLE Figure (dm TEXT, idfigure TEXT, cgm TEXT, cgmtitle TEXT, revision TEXT, legend TEXT, cgmitem TEXT); INSERT INTO Figure VALUES ('DMC-A.xml', 'F01', 'ICN-A-03.cgm', 'Layout', '003', 'Legend', 'Item');");
			// The expected empty id for DMC-A shows the figure row came from the update without an
			// id, while DMC-C, absent from that update, keeps its id of 2.
			Load(folder);

			Assert.Equal("DMC-A.xml|ICN-A-03.cgm|\nDMC-C.xml|ICN-C-01.cgm|2", Data(folder, "SELECT dm, cgm, id FROM Figure ORDER BY dm;"));
		}

		[Fact]
		public void UnverifiedQaBecomesTabtopOnlyForTheSe01Update()
		{
			string folder = Folder();
			Load(folder);

			Assert.Equal("0", Data(folder, "SELECT COUNT(*) FROM IETP WHERE qa='unverified';"));

			// Only the update's ietp value changes, so this second run isolates it as what makes
			// rows unverified, where the sample update gave none.
			folder = Folder("", "UPDATE Version SET ietp='AER(EXP).HH-101A-SE-02';");
			Load(folder);

			Assert.Equal("DMC-C.xml\nDMC-E.xml", Data(folder, "SELECT file FROM IETP WHERE qa='unverified' ORDER BY file;"));
		}

		[Fact]
		public void CrossServicingGuideDatesAreRewritten()
		{
			// A date that does not parse is left as it is.
			string folder = Folder("", "INSERT INTO IETP ([index], informationset, file, data) VALUES (5, 'AER(EXP).1H-HH-101A-51 CROSS SERVICING GUIDE', 'DMC-H.xml', 'da definire');");
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// Load runs under the Italian culture, and the earlier culture is restored even if it
			// throws, so later tests keep theirs.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
			try
			{
				Load(folder);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}

			// DMC-G is expected to end up with today's date, written as yyyy-MM-dd like DMC-F's.
			Assert.Equal("DMC-F.xml|2012-03-05\nDMC-G.xml|" + DateTime.Today.ToString("yyyy-MM-dd") + "\nDMC-H.xml|da definire", Data(folder, "SELECT file, data FROM IETP WHERE informationset='AER(EXP).1H-HH-101A-51 CROSS SERVICING GUIDE' ORDER BY file;"));
		}

		[Fact]
		public void MissingUpdateFailsAndLeavesDataUnchanged()
		{
			string folder = Folder();
			File.Delete(Path.Combine(folder, "update.mdb"));
			// A full dump before the load is compared with one after it, so any change at all to
			// data.mdb fails the test.
			string before = Data(folder, ".dump");

			// Windows Forms hands an exception thrown while the form loads on to ThreadException.
			Exception failure = null;
			// The handler only records the exception; removing it in finally leaves no handler
			// behind for later tests.
			ThreadExceptionEventHandler handler = (sender, e) => failure = e.Exception;
			Application.ThreadException += handler;
			try
			{
				Load(folder);
			}
			finally
			{
				Application.ThreadException -= handler;
			}

			Assert.NotNull(failure);
			Assert.Equal(before, Data(folder, ".dump"));
		}
	}
}
