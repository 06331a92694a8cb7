using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace _8052Sim
{
	/// <summary>
	/// Terminal window showing transmitted lines and collecting typed characters.
	/// </summary>
	public class TerminalWindowForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox terminalView;
		private System.Windows.Forms.Button btnCapture;

		ArrayList recievedChars = new System.Collections.ArrayList ();

		/// <summary>
		/// Static: the lines and the cursor are shared by every instance, and only Clear resets
		/// them.
		/// </summary>
		private static string[] transmittedLines = new string[0];
		private static int cursorX = 0;
		private static int cursorY = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TerminalWindowForm()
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

		private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing only hides the form and flips the menu check, so the user never disposes it.
			e.Cancel = true;
			MainForm.ToggleTerminalWindow.Checked = !MainForm.ToggleTerminalWindow.Checked;
			this.Visible = MainForm.ToggleTerminalWindow.Checked;
		}

		/// <summary>Capture the current state...</summary>
		public void CaptureState()
		{
			//Clear the view...
			terminalView.BeginUpdate();
			terminalView.Items.Clear();

			//Add all transmitted
			foreach (string outputLine in TransmittedLines)
			{
				if (outputLine == null)
					terminalView.Items.Add ("");
				else
					terminalView.Items.Add (outputLine);
			}
			terminalView.EndUpdate ();

			//Set cursor position (with text to give indication of where the cursore is...)
			int displayLine = cursorY - terminalView.Height / terminalView.ItemHeight / 2;
			if (displayLine < 0) 
				displayLine = 0;
			terminalView.TopIndex = displayLine;
		}

		/// <summary>
		/// Clears the View
		/// </summary>
		public void Clear()
		{
			cursorX = cursorY = 0;
			transmittedLines = new string[0];
			CaptureState();
		}

		/// <summary>The last bunch of transmitted lines.</summary>
		public static string[] TransmittedLines
		{
			get {return TerminalWindowForm.transmittedLines;}
		}

		/// <summary>Shows a character sent by the 8052's serial port at the cursor.</summary>
		public void DisplayCharacter(char c)
		{
			// CR returns to column 0 and LF moves down a row without changing the column. Neither
			// is stored in a line.
			if (c == '\r')
				cursorX = 0;
			else if (c == '\n')
				cursorY++;
			// Grows the array so that row cursorY exists even after CR or LF. Skipped rows stay
			// null and show as empty lines.
			if (cursorY >= transmittedLines.Length)
				Array.Resize(ref transmittedLines, cursorY + 1);
			if (c == '\r' || c == '\n')
				return;
			// Padding lets a column past the line's end be written: "ab" with cursorX 4 gives "ab
			// c".
			string line = (transmittedLines[cursorY] ?? "").PadRight(cursorX + 1);
			transmittedLines[cursorY] = line.Substring(0, cursorX) + c + line.Substring(cursorX + 1);
			cursorX++;
		}

		/// <summary>Has a character (other than CR/LF) been input from the terminal?</summary>
		public bool HasCharacter()
		{
			return !(recievedChars.Count == 0);
		}

		/// <summary>Get the next recieved character (other than CR/LF).</summary>
		public char GetCharacter()
		{
			// ArrayList throws if no character is waiting, so check HasCharacter first.
			char charResult = (char) recievedChars [0];
			recievedChars.RemoveAt (0);
			return charResult;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.terminalView = new System.Windows.Forms.ListBox();
			this.btnCapture = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// terminalView
			// 
			this.terminalView.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.terminalView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.terminalView.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.terminalView.HorizontalScrollbar = true;
			this.terminalView.ItemHeight = 14;
			this.terminalView.Location = new System.Drawing.Point(8, 40);
			this.terminalView.Name = "terminalView";
			this.terminalView.ScrollAlwaysVisible = true;
			this.terminalView.Size = new System.Drawing.Size(496, 112);
			this.terminalView.TabIndex = 0;
			this.terminalView.KeyPress += new KeyPressEventHandler(this.terminalView_KeyPressed);
			// 
			// btnCapture
			// 
			this.btnCapture.Location = new System.Drawing.Point(8, 8);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(112, 24);
			this.btnCapture.TabIndex = 1;
			this.btnCapture.Text = "Capture";
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// TerminalWindowForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(512, 160);
			this.Controls.Add(this.btnCapture);
			this.Controls.Add(this.terminalView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "TerminalWindowForm";
			this.Text = "TerminalWindowForm";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		private void terminalView_KeyPressed(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Place key strokes into the recieved Characters buffer
			recievedChars.Add (e.KeyChar);
			// Handled keeps the list box from also acting on the key.
			e.Handled = true;
		}

		private void btnCapture_Click(object sender, System.EventArgs e)
		{
			CaptureState ();
		}
	}
}
