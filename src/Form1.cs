/*
 * Copies an update from update.mdb into data.mdb, two Access databases in the process working
 * directory, as soon as the form loads, and then closes the application. Form1_Load first reads
 * the source tables into one in-memory DataSet and closes that connection. It then opens the
 * target, adds any missing columns and tables, and writes the source rows in. The schema steps
 * must come first, because the later INSERT statements name the ietp_language, supplement,
 * installation, kits and pn columns and the Installations and Kits tables. The boolean fields
 * choose how the Version and IETP tables are replaced, and a final pass over the target IETP table
 * rewrites some qa and data values for specific publication names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Data.OleDb;
using System.Data.SqlClient;

namespace IETPUpdate
{
	public partial class Form1 : Form
	{
        /// <summary>
        /// Setting deleteMessages empties files before the Messages deletion loop. Setting
        /// deleteKits empties it before the Kits loop, which then still removes rows whose kit is
        /// an empty string. Both default to false.
        /// </summary>
        bool deleteMessages;
        bool deleteKits;
        /// <summary>
        /// True by default, so target IETP rows are deleted for each distinct source informationset
        /// before the source rows go in. When false, deletion goes through the publications and
        /// chapters lists instead, each with an empty string appended.
        /// </summary>
        bool deletePubblications = true;
        /// <summary>
        /// True by default, so the target Version table is emptied and refilled from the source
        /// Version rows.
        /// </summary>
        bool updateVersion = true;

        /// <summary>
        /// Names used as keys in the per-publication, per-chapter and per-file DELETE loops. They
        /// start empty, and an empty string appended before some loops makes those loops remove
        /// rows whose key column is empty.
        /// </summary>
        List<string> publications = new List<string>();
        List<string> chapters = new List<string>();
        List<string> files = new List<string>();
               
		/// <summary>
		/// Only builds the form: InitializeComponent hooks Load to Form1_Load, where all of the
		/// update work runs.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs the whole update synchronously on the UI thread during Load. Any exception ends the
		/// handler, and the statements already executed stay in place, because none of them run
		/// inside a transaction.
		/// </summary>
		void Form1_Load(object sender, EventArgs e)
		{
			// The DataSet outlives the first connection. It holds the seven source tables under
			// the names given to Fill (Version, Publications, IETP, Figure, Messages,
			// Installations, Kits), and every later lookup such as data.Tables["Kits"] depends on
			// those exact names.
			using (DataSet data = new DataSet())
			{
			// Both database files are resolved against the process working directory, not the
			// executable's folder, so the tool has to be started from the folder that holds
			// update.mdb and data.mdb. The Jet 4.0 OLE DB provider is available only to 32-bit
			// processes.
			using (OleDbConnection connectionOleDb = new OleDbConnection(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password=YOUR_DB_PASSWORD", Path.Combine(Directory.GetCurrentDirectory(), "update.mdb"))))
			{
				connectionOleDb.Open();
			
				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM Version", connectionOleDb))
				{
					using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
					{
						dataAdapter.Fill(data, "Version");
					}
				}
				
				// Holds one row per distinct informationset value in the source IETP table. These
				// values decide which target IETP rows are deleted when deletePubblications is
				// set.
				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT DISTINCT informationset FROM IETP", connectionOleDb))
				{
					using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
					{
						dataAdapter.Fill(data, "Publications");
					}
				}
				
				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM IETP", connectionOleDb))
				{
					using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
					{
						dataAdapter.Fill(data, "IETP");
					}
				}

				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM Figure", connectionOleDb))
				{
					using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
					{
						dataAdapter.Fill(data, "Figure");
					}
				}
				
				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM Messages", connectionOleDb))
				{
					using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
					{
						dataAdapter.Fill(data, "Messages");
					}
				}
                
                using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM Installations", connectionOleDb))
                {
                    using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
                    {
                        dataAdapter.Fill(data, "Installations");
                    }
                }
                
                using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM Kits", connectionOleDb))
                {
                    using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(oleDbCommand))
                    {
                        dataAdapter.Fill(data, "Kits");
                    }
                }
            }
				
			// The target database. Every schema change and data write below goes through this
			// connection, while the values written come only from the in-memory DataSet.
			using (OleDbConnection connectionOleDb = new OleDbConnection(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password=YOUR_DB_PASSWORD", Path.Combine(Directory.GetCurrentDirectory(), "data.mdb"))))
			{
				connectionOleDb.Open();
				
				// aggiorno la lingua
				bool columnIsPresent = false;
				// Detects the ietp_language column by reading column names from the reader. The
				// names are checked only inside while (reader.Read()), so columnIsPresent can
				// become true only when the target Version table returns at least one row.
				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM Version", connectionOleDb))
				{
					using (OleDbDataReader reader = oleDbCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							for (int i = 0; i < reader.FieldCount; i++)
							{
								if (reader.GetName(i) == "ietp_language")
								{
									columnIsPresent = true;
									// This break leaves only the for loop. The while loop keeps
									// reading the remaining rows, which cannot change the result.
									break;
								}
							}
						}
					}
				}

				if (!columnIsPresent)
				{
					// Runs only when the check above did not see the column.
					using (OleDbCommand oleDbCommand = new OleDbCommand("ALTER TABLE Version ADD ietp_language text", connectionOleDb))
					{
						oleDbCommand.ExecuteNonQuery();
					}
					
					// Each source Version row runs an UPDATE with no WHERE clause, so every target
					// row receives that row's language; with several source rows, the last one's
					// value remains. The source Version table must have an ietp_language column,
					// or row[...] throws.
					foreach (DataRow row in data.Tables["Version"].Rows)
					{
						using (OleDbCommand oleDbCommand2 = new OleDbCommand("UPDATE Version SET ietp_language=?", connectionOleDb))
						{
							oleDbCommand2.Parameters.AddWithValue("@ietp_language", row["ietp_language"]);
							oleDbCommand2.ExecuteNonQuery();
						}
					}
				}

				// aggiungo la colonna per l'istallazione, il kit e il part number
				try
                {
				    // Adding a column that already exists makes ExecuteNonQuery throw. The empty
				    // catch ignores that and any other failure, so these three additions can run
				    // on every update without first checking the schema.
				    using (OleDbCommand oleDbCommand2 = new OleDbCommand("ALTER TABLE IETP ADD installation TEXT", connectionOleDb))
                    {
                        oleDbCommand2.ExecuteNonQuery();
                    }
				}
				catch
				{}
				
				try
				{
                    using (OleDbCommand oleDbCommand2 = new OleDbCommand("ALTER TABLE IETP ADD kits TEXT", connectionOleDb))
                    {
                        oleDbCommand2.ExecuteNonQuery();
                    }
				}
				catch
				{}
				
				try
				{
                    using (OleDbCommand oleDbCommand2 = new OleDbCommand("ALTER TABLE IETP ADD pn TEXT", connectionOleDb))
                    {
                        oleDbCommand2.ExecuteNonQuery();
                    }
				}
				catch
				{}
				
				// aggiungo la colonna per il supplemento
				columnIsPresent = false;
				// Same row-based check as for Version, here looking for supplement in the target
				// IETP table, which is then added as a YESNO column only when missing.
				using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM IETP", connectionOleDb))
				{
					using (OleDbDataReader reader = oleDbCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							for (int i = 0; i < reader.FieldCount; i++)
							{
								if (reader.GetName(i) == "supplement")
								{
									columnIsPresent = true;
									break;
								}
							}
						}
					}
				}

				if (!columnIsPresent)
				{
					using (OleDbCommand oleDbCommand = new OleDbCommand("ALTER TABLE IETP ADD supplement YESNO DEFAULT 0", connectionOleDb))
					{
						oleDbCommand.ExecuteNonQuery();
					}
				}

				// allungo la colonna RFU
				using (OleDbCommand oleDbCommand = new OleDbCommand("ALTER TABLE IETP ALTER COLUMN rfu text", connectionOleDb))
				{
					// Redefines rfu as TEXT. Unlike the column additions, this statement has no
					// try block, so a failure here ends the handler before any data is copied.
					oleDbCommand.ExecuteNonQuery();
				}

				// Each CREATE TABLE throws when the table is already present, and the error is
				// discarded. Their column lists match the INSERT statements used for Installations
				// and Kits below.
				try
                {
					//tabella delle installazioni
					using (OleDbCommand oleDbCommand2 = new OleDbCommand("CREATE TABLE Installations (installation TEXT, description TEXT) ",connectionOleDb))
					{
						oleDbCommand2.ExecuteNonQuery();
					}
				}
				catch
				{}
				
				try
				{
					//tabella dei kit
					using (OleDbCommand oleDbCommand2 = new OleDbCommand("CREATE TABLE Kits (kit Text, description TEXT, pn TEXT, installation TEXT, isnew BIT) ",connectionOleDb))
					{
						oleDbCommand2.ExecuteNonQuery();
					}
				}
				catch
				{}
				
				
				// aggiorno la versione del motore
				if (updateVersion)
				{
					// Jet accepts DELETE * FROM. The table is cleared first so that, once the
					// inserts below finish, Version holds exactly the source rows.
					using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE * FROM Version", connectionOleDb))
					{
						oleDbCommand.ExecuteNonQuery();
					}
					
					foreach (DataRow row in data.Tables["Version"].Rows)
					{
					    // OleDb binds parameters by position, not by name, so the values must be
					    // added in the same order as the question marks; the @ names are only
					    // labels. All fourteen listed columns must exist in the source Version
					    // table, or row[...] throws.
					    using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO Version (ietp, issue_date, issue_update_date, issue_update_description, issue, spec, copyright, notes_to_readers, warning_cautions, about_aw, about_armaereo, about_amerigo, about_ptc, ietp_language) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", connectionOleDb))
                        {
                            oleDbCommand2.Parameters.AddWithValue("@ietp", row["ietp"]);
                            oleDbCommand2.Parameters.AddWithValue("@issue_date", row["issue_date"]);
                            oleDbCommand2.Parameters.AddWithValue("@issue_update_date", row["issue_update_date"]);
                            oleDbCommand2.Parameters.AddWithValue("@issue_update_description", row["issue_update_description"]);
                            oleDbCommand2.Parameters.AddWithValue("@issue", row["issue"]);
                            oleDbCommand2.Parameters.AddWithValue("@spec", row["spec"]);
                            oleDbCommand2.Parameters.AddWithValue("@copyright", row["copyright"]);
                            oleDbCommand2.Parameters.AddWithValue("@notes_to_readers", row["notes_to_readers"]);
                            oleDbCommand2.Parameters.AddWithValue("@warning_cautions", row["warning_cautions"]);
                            oleDbCommand2.Parameters.AddWithValue("@about_aw", row["about_aw"]);
                            oleDbCommand2.Parameters.AddWithValue("@about_armaereo", row["about_armaereo"]);
                            oleDbCommand2.Parameters.AddWithValue("@about_amerigo", row["about_amerigo"]);
                            oleDbCommand2.Parameters.AddWithValue("@about_ptc", row["about_ptc"]);
                            oleDbCommand2.Parameters.AddWithValue("@ietp_language", row["ietp_language"]);
						    oleDbCommand2.ExecuteNonQuery();
						}
					}
				}

				// aggiorno i missaggi
                if (deleteMessages) files.Clear();
				foreach (string file in files)
				{
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM Messages WHERE Node=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@file", file);
						oleDbCommand.ExecuteNonQuery();
					}
				}
				
				// Every source message is appended with its Node, Message and Message_a4m values,
				// with no matching against target rows.
				foreach (DataRow row in data.Tables["Messages"].Rows)
				{
					using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO Messages (Node, Message, Message_a4m) VALUES (?, ?, ?)", connectionOleDb))
					{
						oleDbCommand2.Parameters.AddWithValue("@Node", row["Node"]);
						oleDbCommand2.Parameters.AddWithValue("@Message", row["Message"]);
						oleDbCommand2.Parameters.AddWithValue("@Message_a4m", row["Message_a4m"]);
						oleDbCommand2.ExecuteNonQuery();
					}
				}
                
                // aggiorno i kits
                if (deleteKits) files.Clear();
				// The empty string makes the following loop run at least once, deleting target
				// Kits rows whose kit is an empty string even when no other names are listed.
				files.Add("");
				foreach (string file in files)
				{
                    // Jet table names are not case-sensitive, so kits here is the same table as
                    // Kits.
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM kits WHERE kit=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@file", file);
						oleDbCommand.ExecuteNonQuery();
					}
				}
				
				// Source kits, and after them source installations, are appended row by row with
				// no key check against existing target rows.
				foreach (DataRow row in data.Tables["Kits"].Rows)
				{
                    using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO Kits (kit, description, pn, installation, isnew) VALUES (?, ?, ?, ?, ?)", connectionOleDb))
					{
						oleDbCommand2.Parameters.AddWithValue("@kit", row["kit"]);
						oleDbCommand2.Parameters.AddWithValue("@description", row["description"]);
						oleDbCommand2.Parameters.AddWithValue("@pn", row["pn"]);
						oleDbCommand2.Parameters.AddWithValue("@installation", row["installation"]);
						oleDbCommand2.Parameters.AddWithValue("@isnew", row["isnew"]);
						oleDbCommand2.ExecuteNonQuery();
					}
				}

				// aggiorno le installazioni
				foreach (DataRow row in data.Tables["Installations"].Rows)
				{
                    using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO Installations (installation, description) VALUES (?, ?)", connectionOleDb))
					{
						oleDbCommand2.Parameters.AddWithValue("@installation", row["installation"]);
						oleDbCommand2.Parameters.AddWithValue("@description", row["description"]);
						oleDbCommand2.ExecuteNonQuery();
					}
				}

				// aggiorno le pubblicazioni
				if (deletePubblications)
				{
					// Clears every target IETP row whose informationset appears in the source, so
					// the inserts below replace those publications as a whole. A null source
					// informationset deletes nothing, because an equality test against NULL never
					// matches.
					foreach (DataRow row in data.Tables["Publications"].Rows)
					{
                        using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE informationset=?", connectionOleDb))
						{
							oleDbCommand.Parameters.AddWithValue("@informationset", row["informationset"]);
							oleDbCommand.ExecuteNonQuery();
						}
					}
				}
				else
				{
					publications.Add("");
					foreach (string publication in publications)
					{
                        using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE informationset=?", connectionOleDb))
						{
							oleDbCommand.Parameters.AddWithValue("@informationset", publication);
							oleDbCommand.ExecuteNonQuery();
						}
					}

					//cancello i capitoli senza informationset
					chapters.Add("");
					foreach (string chapter in chapters)
					{
                        using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE chapter=?", connectionOleDb))
						{
							oleDbCommand.Parameters.AddWithValue("@chapter", chapter);
							oleDbCommand.ExecuteNonQuery();
						}
					}

					// elimino gli RFU
					files.Add("");
					files.Clear();
					foreach (string file in files)
					{
                        using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE file=?", connectionOleDb))
                        {
                            oleDbCommand.Parameters.AddWithValue("@file", file);
                            oleDbCommand.ExecuteNonQuery();
                        }
                        using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM Figure WHERE dm=?", connectionOleDb))
                        {
                            oleDbCommand.Parameters.AddWithValue("@dm", file);
                            oleDbCommand.ExecuteNonQuery();
                        }
                    }
				}

				// sovrascrivo IETP
				foreach (DataRow row in data.Tables["IETP"].Rows)
				{
                    // [index] is bracketed because INDEX is a reserved word in Jet SQL. The
                    // installation, kits and pn columns exist on the target only because of the
                    // ALTER statements above. The source IETP table must have all twenty-four
                    // listed columns, and values are bound in the order of the question marks.
                    using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO IETP ([index], informationset, chapter, sections, dmtitle, file, keyword, configuration, temporary_revision, wcsd, dmcode, techname, issue, data, rfu, qa, effectivity, figure, model, content, supplement, installation, kits, pn) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", connectionOleDb))
                    {
                        oleDbCommand2.Parameters.AddWithValue("@index", row["index"]);
                        oleDbCommand2.Parameters.AddWithValue("@informationset", row["informationset"]);
                        oleDbCommand2.Parameters.AddWithValue("@chapter", row["chapter"]);
                        oleDbCommand2.Parameters.AddWithValue("@sections", row["sections"]);
                        oleDbCommand2.Parameters.AddWithValue("@dmtitle", row["dmtitle"]);
                        oleDbCommand2.Parameters.AddWithValue("@file", row["file"]);
                        oleDbCommand2.Parameters.AddWithValue("@keyword", row["keyword"]);
                        oleDbCommand2.Parameters.AddWithValue("@configuration", row["configuration"]);
                        oleDbCommand2.Parameters.AddWithValue("@temporary_revision", row["temporary_revision"]);
                        oleDbCommand2.Parameters.AddWithValue("@wcsd", row["wcsd"]);
                        oleDbCommand2.Parameters.AddWithValue("@dmcode", row["dmcode"]);
                        oleDbCommand2.Parameters.AddWithValue("@techname", row["techname"]);
                        oleDbCommand2.Parameters.AddWithValue("@issue", row["issue"]);
                        oleDbCommand2.Parameters.AddWithValue("@data", row["data"]);
                        oleDbCommand2.Parameters.AddWithValue("@rfu", row["rfu"]);
                        oleDbCommand2.Parameters.AddWithValue("@qa", row["qa"]);
                        oleDbCommand2.Parameters.AddWithValue("@effectivity", row["effectivity"]);
                        oleDbCommand2.Parameters.AddWithValue("@figure", row["figure"]);
                        oleDbCommand2.Parameters.AddWithValue("@model", row["model"]);
                        oleDbCommand2.Parameters.AddWithValue("@content", row["content"]);
                        oleDbCommand2.Parameters.AddWithValue("@supplement", row["supplement"]);

                        oleDbCommand2.Parameters.AddWithValue("@installation", row["installation"]);
						oleDbCommand2.Parameters.AddWithValue("@kits", row["kits"]);
						oleDbCommand2.Parameters.AddWithValue("@pn", row["pn"]);
						
						oleDbCommand2.ExecuteNonQuery();
					}
				}
				
				// Target Figure rows are removed for every file named in the source IETP rows, so
				// each data module's figure set is replaced rather than added to. The loop reads
				// only the in-memory rows and touches a different table, so running it after the
				// IETP inserts changes nothing about them.
				foreach (DataRow rowIETP in data.Tables["IETP"].Rows)
				{
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM Figure WHERE dm=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@dm", rowIETP["file"]);
						oleDbCommand.ExecuteNonQuery();
					}
				}
				
				// sovracrivo Figure
				foreach (DataRow row in data.Tables["Figure"].Rows)
				{
					string commandString = "INSERT INTO Figure (dm, idfigure, cgm, cgmtitle, revision, legend, cgmitem) VALUES (?, ?, ?, ?, ?, ?, ?)";
					// When the source Figure table has an id column, that column is copied too.
					// The same test at the parameter step keeps the number of values (eight with
					// id, seven without) equal to the number of question marks.
					if (data.Tables["Figure"].Columns.Contains("id"))
					{
						commandString = "INSERT INTO Figure (dm, idfigure, cgm, cgmtitle, revision, legend, cgmitem, id) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";
					}
					
                    using (OleDbCommand oleDbCommand2 = new OleDbCommand(commandString, connectionOleDb))
					{
						oleDbCommand2.Parameters.AddWithValue("@dm", row["dm"]);
						oleDbCommand2.Parameters.AddWithValue("@idfigure", row["idfigure"]);
						oleDbCommand2.Parameters.AddWithValue("@cgm", row["cgm"]);
						oleDbCommand2.Parameters.AddWithValue("@cgmtitle", row["cgmtitle"]);
						oleDbCommand2.Parameters.AddWithValue("@revision", row["revision"]);
						oleDbCommand2.Parameters.AddWithValue("@legend", row["legend"]);
						oleDbCommand2.Parameters.AddWithValue("@cgmitem", row["cgmitem"]);
						if (data.Tables["Figure"].Columns.Contains("id"))
						{
							oleDbCommand2.Parameters.AddWithValue("@id", row["id"]);
						}
						oleDbCommand2.ExecuteNonQuery();
					}
				}
				
				// sovrascrivo seconda una pubblicazione
				publications.Clear();
				foreach (string publication in publications)
				{
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE informationset=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@informationset", publication);
						oleDbCommand.ExecuteNonQuery();
					}
				
					// trasferisco prima i dati sulla pubblicazione
					foreach (DataRow rowIetpData in data.Tables["IETP"].Rows)
					{
						if ((string)rowIetpData["informationset"] == publication)
						{
                            using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO IETP ([index], informationset, chapter, sections, dmtitle, file, keyword, configuration, temporary_revision, wcsd, dmcode, techname, issue, data, rfu, qa, effectivity, figure, model, content, supplement) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", connectionOleDb))
                            {
                                oleDbCommand2.Parameters.AddWithValue("@index", rowIetpData["index"]);
                                oleDbCommand2.Parameters.AddWithValue("@informationset", rowIetpData["informationset"]);
                                oleDbCommand2.Parameters.AddWithValue("@chapter", rowIetpData["chapter"]);
                                oleDbCommand2.Parameters.AddWithValue("@sections", rowIetpData["sections"]);
                                oleDbCommand2.Parameters.AddWithValue("@dmtitle", rowIetpData["dmtitle"]);
                                oleDbCommand2.Parameters.AddWithValue("@file", rowIetpData["file"]);
                                oleDbCommand2.Parameters.AddWithValue("@keyword", rowIetpData["keyword"]);
                                oleDbCommand2.Parameters.AddWithValue("@configuration", rowIetpData["configuration"]);
                                oleDbCommand2.Parameters.AddWithValue("@temporary_revision", rowIetpData["temporary_revision"]);
                                oleDbCommand2.Parameters.AddWithValue("@wcsd", rowIetpData["wcsd"]);
                                oleDbCommand2.Parameters.AddWithValue("@dmcode", rowIetpData["dmcode"]);
                                oleDbCommand2.Parameters.AddWithValue("@techname", rowIetpData["techname"]);
                                oleDbCommand2.Parameters.AddWithValue("@issue", rowIetpData["issue"]);
                                oleDbCommand2.Parameters.AddWithValue("@data", rowIetpData["data"]);
                                oleDbCommand2.Parameters.AddWithValue("@rfu", rowIetpData["rfu"]);
                                oleDbCommand2.Parameters.AddWithValue("@qa", rowIetpData["qa"]);
                                oleDbCommand2.Parameters.AddWithValue("@effectivity", rowIetpData["effectivity"]);
                                oleDbCommand2.Parameters.AddWithValue("@figure", rowIetpData["figure"]);
                                oleDbCommand2.Parameters.AddWithValue("@model", rowIetpData["model"]);
                                oleDbCommand2.Parameters.AddWithValue("@content", rowIetpData["content"]);
                                oleDbCommand2.Parameters.AddWithValue("@supplement", rowIetpData["supplement"]);
                                oleDbCommand2.ExecuteNonQuery();
                            }
						}
					}
				}

				// sovrascrivo seconda dei capitoli
				chapters.Clear();
				foreach (string chapter in chapters)
				{
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE chapter=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@chapter", chapter);
						oleDbCommand.ExecuteNonQuery();
					}
				
					// trasferisco prima i dati sulla pubblicazione
					foreach (DataRow rowIetpData in data.Tables["IETP"].Rows)
					{
						if ((!rowIetpData.IsNull("chapter")) && ((string)rowIetpData["chapter"] == chapter))
						{
                            using (OleDbCommand oleDbCommand2 = new OleDbCommand("INSERT INTO IETP ([index], informationset, chapter, sections, dmtitle, file, keyword, configuration, temporary_revision, wcsd, dmcode, techname, issue, data, rfu, qa, effectivity, figure, model, content, supplement) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", connectionOleDb))
                            {
                                oleDbCommand2.Parameters.AddWithValue("@index", rowIetpData["index"]);
                                oleDbCommand2.Parameters.AddWithValue("@informationset", rowIetpData["informationset"]);
                                oleDbCommand2.Parameters.AddWithValue("@chapter", rowIetpData["chapter"]);
                                oleDbCommand2.Parameters.AddWithValue("@sections", rowIetpData["sections"]);
                                oleDbCommand2.Parameters.AddWithValue("@dmtitle", rowIetpData["dmtitle"]);
                                oleDbCommand2.Parameters.AddWithValue("@file", rowIetpData["file"]);
                                oleDbCommand2.Parameters.AddWithValue("@keyword", rowIetpData["keyword"]);
                                oleDbCommand2.Parameters.AddWithValue("@configuration", rowIetpData["configuration"]);
                                oleDbCommand2.Parameters.AddWithValue("@temporary_revision", rowIetpData["temporary_revision"]);
                                oleDbCommand2.Parameters.AddWithValue("@wcsd", rowIetpData["wcsd"]);
                                oleDbCommand2.Parameters.AddWithValue("@dmcode", rowIetpData["dmcode"]);
                                oleDbCommand2.Parameters.AddWithValue("@techname", rowIetpData["techname"]);
                                oleDbCommand2.Parameters.AddWithValue("@issue", rowIetpData["issue"]);
                                oleDbCommand2.Parameters.AddWithValue("@data", rowIetpData["data"]);
                                oleDbCommand2.Parameters.AddWithValue("@rfu", rowIetpData["rfu"]);
                                oleDbCommand2.Parameters.AddWithValue("@qa", rowIetpData["qa"]);
                                oleDbCommand2.Parameters.AddWithValue("@effectivity", rowIetpData["effectivity"]);
                                oleDbCommand2.Parameters.AddWithValue("@figure", rowIetpData["figure"]);
                                oleDbCommand2.Parameters.AddWithValue("@model", rowIetpData["model"]);
                                oleDbCommand2.Parameters.AddWithValue("@content", rowIetpData["content"]);
                                oleDbCommand2.Parameters.AddWithValue("@supplement", rowIetpData["supplement"]);
                                oleDbCommand2.ExecuteNonQuery();
                            }
						}
					}
				}
				
				// sovrascrivo gli RFU
				files.Clear();
				foreach (string file in files)
				{
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM IETP WHERE file=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@file", file);
						oleDbCommand.ExecuteNonQuery();
					}
					
                    using (OleDbCommand oleDbCommand = new OleDbCommand("DELETE FROM Figure WHERE dm=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@dm", file);
						oleDbCommand.ExecuteNonQuery();
					}
				}
				
				// modifico il campo sections (LEGACY => S1000D)
				Dictionary<string, string>  sections = new Dictionary<string, string>();

				foreach(string sectionOld in sections.Keys)
				{
					string sectionNew = sections[sectionOld];
                    using (OleDbCommand oleDbCommand = new OleDbCommand("UPDATE IETP SET sections=? WHERE sections=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@sections", sectionNew);
						oleDbCommand.Parameters.AddWithValue("@sections", sectionOld);
						oleDbCommand.ExecuteNonQuery();
					}
				}

				// modifico i capitoli (LEGACY => S1000D) per la pubblicazione exp
				Dictionary<string, string> chapterMap = new Dictionary<string, string>();
				
				foreach(string chapterOld in chapterMap.Keys)
				{
					string chapterNew = chapterMap[chapterOld];
                    using (OleDbCommand oleDbCommand = new OleDbCommand("UPDATE IETP SET chapter=? WHERE informationset=? AND chapter=?", connectionOleDb))
					{
						oleDbCommand.Parameters.AddWithValue("@chapter", chapterNew);
						oleDbCommand.Parameters.AddWithValue("@informationset", "AER(EXP).1H-HH-101A-2-00FI ISTRUZIONI RICERCA AVARIE");
						oleDbCommand.Parameters.AddWithValue("@chapter", chapterOld);
						oleDbCommand.ExecuteNonQuery();
					}
				}
				
				// aggiorno WQT
				string ietp = (string)data.Tables["Version"].Rows[0]["ietp"];
                // Reads back the whole target IETP table, including the rows just inserted, and
                // issues UPDATE statements on the same connection while this reader is still open.
                // The ietp value above needs the source Version table to hold at least one row
                // with a non-null ietp, or the index or the cast fails.
                using (OleDbCommand oleDbCommand = new OleDbCommand("SELECT informationset, file, data, qa FROM IETP", connectionOleDb))
				{
					using (OleDbDataReader reader = oleDbCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							// A NULL column keeps its empty-string default. A NULL file therefore
							// leaves dmName empty, and any update for that row then targets rows
							// whose file is an empty string.
							string informationsetName = string.Empty;
							string dmName = string.Empty;
							DateTime dataOld = DateTime.Today;
							string qa = string.Empty;
							
							if (!reader.IsDBNull(0))
							{
								informationsetName = reader.GetString(0);
							}
							
							if (!reader.IsDBNull(1))
							{
								dmName = reader.GetString(1);
							}
							
							if (!reader.IsDBNull(2))
							{
								// When parsing fails the out value becomes DateTime.MinValue and the
								// date is left as it is. A NULL field keeps today's date. Parsing uses
								// the current culture, so under it-IT "05/03/2012" is rewritten as
								// "2012-03-05".
								DateTime.TryParse(reader.GetString(2), out dataOld);
							}
							
							if (!reader.IsDBNull(3))
							{
								qa = reader.GetString(3);
							}
							
							// controllo e aggiorno i dati di verifica
							if (ietp == "AER(EXP).HH-101A-SE-01" && qa == "unverified")
							{
                                // Applies only when the source ietp equals that literal exactly
                                // (ordinal, case-sensitive) and the row's qa is "unverified". The
                                // UPDATE is keyed by file, so every target row sharing that file
                                // gets qa "tabtop", not just the row being read.
                                using (OleDbCommand oleDbCommand2 = new OleDbCommand("UPDATE IETP SET qa=? WHERE file=?", connectionOleDb))
                                {
                                    oleDbCommand2.Parameters.AddWithValue("@qa", "tabtop");
                                    oleDbCommand2.Parameters.AddWithValue("@file", dmName);
                                    oleDbCommand2.ExecuteNonQuery();
                                }
							}

							// controllo e aggiorno le date delle WQT Ibrido e Mike per la pubblicazione AER(EXP).1H-HH-101A-51
							if (informationsetName == "AER(EXP).1H-HH-101A-51 CROSS SERVICING GUIDE" && dataOld != DateTime.MinValue)
							{
                                // Rows of that publication whose data was NULL therefore receive
                                // today's date, while rows whose text could not be parsed fail the
                                // MinValue test and are skipped. The date is written back as
                                // yyyy-MM-dd text to every row sharing the file.
                                using (OleDbCommand oleDbCommand2 = new OleDbCommand("UPDATE IETP SET data=? WHERE file=?", connectionOleDb))
                                {
                                    oleDbCommand2.Parameters.AddWithValue("@data", dataOld.ToString("yyyy-MM-dd"));
                                    oleDbCommand2.Parameters.AddWithValue("@file", dmName);
                                    oleDbCommand2.ExecuteNonQuery();
                                }
							}
						}
					}
				}
            }
			}

            // Reached only when every step above succeeded. It ends the message loop started by
            // Application.Run, so the program closes once the update is done.
            Application.Exit();
		}
	}
}
