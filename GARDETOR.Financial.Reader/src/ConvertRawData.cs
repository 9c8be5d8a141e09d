/*
 * A progress window that converts raw counter text files into compressed per-counter .gid files,
 * then builds an offline index. Execute stores the user alias and shows the form; the first
 * Activated event does all the work on the UI thread. That work unzips the .zip files in the
 * current directory, converts and deletes each .txt file in the data folder, and calls
 * GenerateOfflineIndex. The form then closes and passes a success or failure message to
 * ProcessCompleteEvent subscribers.
 */
using System;
using GARDETOR.Systems;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using GARDETOR.UI.Component;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
	/// <summary>
	/// Summary description for ConvertRawData.
	/// </summary>
	public class ConvertRawData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label StatusLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Panel MessagePanel;
		private System.Windows.Forms.Label NoteLabel;
		/// <summary>
		/// Activated fires every time the form regains focus, so this flag makes the conversion run
		/// only on the first activation.
		/// </summary>
		private bool activated = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Set by Execute before Show, because the Activated handler that Show triggers passes it
		/// to GenerateOfflineIndex.
		/// </summary>
		private string useralias_ = String.Empty;

		private LocalConfig config = new LocalConfig();

		/// <summary>
		/// Backing delegate for ProcessCompleteEvent; it stays null until a subscriber is added.
		/// </summary>
		private ProcessCompleteDelegate processcompleteHandler;

		public delegate void ProcessCompleteDelegate(string Message);

		public ConvertRawData()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConvertRawData));
			this.StatusLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.MessagePanel = new System.Windows.Forms.Panel();
			this.NoteLabel = new System.Windows.Forms.Label();
			this.MessagePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// StatusLabel
			// 
			this.StatusLabel.AutoSize = true;
			this.StatusLabel.Location = new System.Drawing.Point(32, 104);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(52, 16);
			this.StatusLabel.TabIndex = 0;
			this.StatusLabel.Text = "[Status...]";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(32, 80);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(384, 15);
			this.progressBar.TabIndex = 1;
			// 
			// MessagePanel
			// 
			this.MessagePanel.BackColor = Color.White;
			this.MessagePanel.Controls.Add(this.NoteLabel);
			this.MessagePanel.Dock = DockStyle.Top;
			this.MessagePanel.Location = new System.Drawing.Point(0, 0);
			this.MessagePanel.Name = "MessagePanel";
			this.MessagePanel.Size = new System.Drawing.Size(474, 50);
			this.MessagePanel.TabIndex = 3;
			// 
			// NoteLabel
			// 
			this.NoteLabel.Location = new System.Drawing.Point(30, 12);
			this.NoteLabel.Name = "NoteLabel";
			this.NoteLabel.Size = new System.Drawing.Size(408, 29);
			this.NoteLabel.TabIndex = 3;
			this.NoteLabel.Text = "You will be notified when conversion process completes, meanwhile you can continu" +
				"e charting.";
			// 
			// ConvertRawData
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 136);
			this.ControlBox = false;
			this.Controls.Add(this.MessagePanel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.StatusLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConvertRawData";
			this.Text = "Decompressing raw data...";
			this.Activated += new System.EventHandler(this.ConvertRawData_Activated);
			this.MessagePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Does no conversion itself and always returns true; the work starts when the form is
		/// first activated.
		/// </summary>
		public bool Execute(string UserAlias)
		{
			useralias_ = UserAlias;

			BringToFront();
			Refresh();			
			Show();
            return true;
		}

		#region *** MODULE INTERFACE ***
		/// <summary>
		/// Declaration for event delegate
		/// </summary>
		public event ProcessCompleteDelegate ProcessCompleteEvent
		{
			add
			{
				processcompleteHandler+= value;			
			}
			remove
			{
				processcompleteHandler-= value;
			}
		}		
		#endregion

		#region *** PRIVATE METHODS ***

		/// <summary>
		/// Each non-blank line yields one .gid file, and any exception is rethrown with the file
		/// name attached. For example, "ABC,123,5.5,4.2;d1;;d3" gives code "ABC", stock_no "123",
		/// yrHiLow "5.5,4.2" and data "d1;;d3;". A header with fewer than four comma fields throws.
		/// </summary>
		private bool TextToGid(string Sourcefile)
		{
			int COUNTERS = 0;
			string cntr_code = String.Empty;
			string cntr_egalmeza = String.Empty;
			string stock_no = String.Empty;
			string yrHiLow = "0,0";
            
			bool result = true;

            StreamReader sr = new StreamReader(Sourcefile);
			try
			{
                string line;
                while (sr.Peek() >= 0)
			    {
				    line = sr.ReadLine();
                
					//We'll process only if line is not empty
					if(line.Trim() != "")
					{
						COUNTERS++;
						string[] lines = line.Split(';'); //divide into Content and Data
						string[] recs = lines[0].Split(','); //divide Content into Data Item
						cntr_code = recs[0];
						SymbolInfo tmp = new SymbolInfo(cntr_code);
						// The file name comes from SymbolInfo's Cntr_code, while the serializer
						// receives the raw first field.
						cntr_egalmeza = tmp.Cntr_code;
					
						// ********************    Data    Items    ********************
						stock_no = recs[1];
						yrHiLow  = recs[2]+","+recs[3];
						StringBuilder sbData = new StringBuilder();//where all the text would be stored

						// Loops over the data segments after the header. An empty segment still
						// gets its ";", so positions are kept: "d1", "", "d3" becomes "d1;;d3;".
						for (int i=0; i < lines.Length-1; i++)
						{
							if(lines[i+1].Trim() != "")
								//Content field is skipped, therefore we store
								//lines[i+1] instead of lines[i] into sbData
								sbData.Append(lines[i+1]);
							sbData.Append(";");
						}

						CounterArrSerializer cs = new CounterArrSerializer(cntr_code, stock_no, yrHiLow, DataUtil.Compress(sbData.ToString()));
						cs.Save(config.folder.DataFolder + Path.DirectorySeparatorChar + cntr_egalmeza + ".gid");
						cs.Dispose();
					}
			    }
			}
			catch(Exception ex)
			{
				string err = "Failed during processing file: " + Sourcefile + "\nState: " + ex.Message.ToString();
				result = false;
				throw new Exception(err);
			}
			finally
			{
				// Closes the reader on both success and failure.
				sr.Close();
			}
			return result;
		}

		#endregion

		#region *** EVENT HANDLERS ***


		private void ConvertRawData_Activated(object sender, System.EventArgs e)
		{	
			if (activated) return;
			if (!activated)
			{
				activated = true;
			}

			ReaderEx hf = new ReaderEx();
			string result = "Decompression of raw data completed";
			if(!Directory.Exists(config.folder.DataFolder))
				Directory.CreateDirectory(config.folder.DataFolder);

			// Locate all .zip files in working folder and unzip them appropriately
			string[] zips  = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.zip"); //search files in compressed folder
			// Zips are searched in the current working directory, not in the data folder.
			hf.Unzip(zips);
			
			string[] files = Directory.GetFiles(config.folder.DataFolder, "*.txt"); //search files in data folder
			int NUM_RECORDS = files.Length;

			progressBar.Maximum = NUM_RECORDS;
			for (int i = 0; i < NUM_RECORDS; i++)
			{				
				// The percentage is computed before the current file is processed, so 4 files show
				// 0, 25, 50 and 75%.
				int percent_done = 100 * i / NUM_RECORDS;
				StatusLabel.Text = "Decompressing file " + i + 
				" of " + NUM_RECORDS + " [" + percent_done + "%]";
				
				progressBar.Increment(1);
				try
				{
					TextToGid(files[i]);		
				}
				catch(Exception ee)
				{		
					// A failure stops the loop, and the remaining .txt files are left in place.
					result = "Decompression process failed at " + 
					"" + files[i] + "\nState: " + ee.Message.ToString();	
					break;
				}
				finally
				{
					// Runs even when conversion throws, so the file that failed is deleted too.
					if(File.Exists(files[i]))
						File.Delete(files[i]);
				}
				Refresh();
				// Pumps messages so the UI stays responsive while this loop runs on the UI thread.
				Application.DoEvents();
			}
			
			try
			{
				StatusLabel.Text = "Compiling counter indexes...please wait";
				// Runs even after a conversion failure. If it throws, its message replaces any
				// earlier result.
				hf.GenerateOfflineIndex(useralias_);//create .idx file
			}
			catch(Exception idr)
			{
				result = "Decompression process failed during index creation\n" + "Message: " + idr.Message; 
			}

			// The form is closed before subscribers are notified.
			Close();
			if(processcompleteHandler != null)
			{
				processcompleteHandler(result);
			}
		}
		
		#endregion
	}
}
