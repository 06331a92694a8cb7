using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace _8052Sim
{
	/// <summary>
	/// A window showing the CPU's state as lines of text; closing it only hides it
	/// and unchecks its toggle in the main window's Windows menu.
	/// </summary>
	public abstract class ListWindowForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox view = new System.Windows.Forms.ListBox();

		/// <summary>The window's checked item in the main window's Windows menu.</summary>
		public MenuItem Toggle;

		protected ListWindowForm(string title, int width, int height)
		{
			this.view.Dock = System.Windows.Forms.DockStyle.Fill;
			this.view.Font = new System.Drawing.Font("Courier New", 8.25F);
			// Without this, the list would snap to whole rows and not fill the docked area.
			this.view.IntegralHeight = false;
			this.ClientSize = new System.Drawing.Size(width, height);
			this.Controls.Add(this.view);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Text = title;
			this.TopMost = true;
			// Closing is cancelled in Form_Closing, so the form lives on for the next
			// CaptureState.
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Closing);
		}

		/// <summary>The lines showing the current state.</summary>
		protected abstract string[] Lines();

		/// <summary>Capture the current state...</summary>
		public void CaptureState()
		{
			// BeginUpdate stops repainting while the list is refilled, and EndUpdate shows the
			// result at once.
			view.BeginUpdate();
			view.Items.Clear();
			view.Items.AddRange(Lines());
			view.EndUpdate();
		}

		/// <summary>"NAME  XX": a register's name and its value in hex.</summary>
		protected static string Register(string name, byte value)
		{
			// Names up to five characters keep the values in one column.
			return name.PadRight(6) + value.ToString("X2");
		}

		/// <summary>size bytes read by read, 16 to a line after the line's address.</summary>
		protected static string[] HexDump(int size, string addressFormat, Func<int, byte> read)
		{
			// Integer division drops a partial last line: size 20 shows only the first 16 bytes.
			string[] lines = new string[size / 16];
			for (int line = 0; line < lines.Length; line++)
			{
				lines[line] = (line * 16).ToString(addressFormat) + ":";
				for (int i = 0; i < 16; i++)
					lines[line] += " " + read(line * 16 + i).ToString("X2");
			}
			return lines;
		}

		private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// just hide the form (as its toggle does), don't destroy it
			e.Cancel = true;
			// Toggle must be set before the user can close the window, or this throws.
			Toggle.PerformClick();
		}
	}
}
