/*
 * Shows a comm port document's traffic in a colored, read-only log and lets the user type commands
 * to send to it. OnNotify unpacks send, receive and error notifications into arrays of lines and
 * passes them to AppendCommands. AppendCommands builds text in one shared StringBuilder, masks
 * passwords in outgoing lines, appends each run through AppendConsoleText with a color for its
 * type, and then trims the oldest text once the log passes a character limit. Typed commands go
 * through SendCurrentCommand to the port and into a bounded history that the Up and Down keys
 * walk. Setting the Online property recolors the log panel and writes a status line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Dratavia.BRABEVIO.Comm;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.Util;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Summary description for DataConsoleView.
    /// </summary>
    public class DataConsoleView : ViewFormImpl
    {
        /// <summary>
        /// UpdateConsoleLength searches for this character so it can cut the log just after a line
        /// end.
        /// </summary>
        private char[] EndOfLineCharacters = {'\r'};
        /// <summary>
        /// Shared by both AppendCommands overloads and reset to zero length at the start of each
        /// call, so its contents only mean something within a single call.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Once the log holds more characters than this, UpdateConsoleLength deletes text from the
        /// start.
        /// </summary>
        private const int maxReceiveChars = 160000;
        /// <summary>
        /// Sent commands, oldest first, capped at 100 by SendCurrentCommand.
        /// </summary>
        private List<string> commandHistory = new List<string>();

        TextBox txTextBox;
        bool online = false;
        /// <summary>
        /// Cursor into commandHistory for Up and Down; after each send it equals Count, which means
        /// "past the newest entry".
        /// </summary>
        int  commandHistoryIndex = 0;

        [DllImport("user32", CharSet=CharSet.Auto, EntryPoint="SendMessage")]
        private static extern IntPtr SendMessageWin32(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        // Mono has no user32: there the log is trimmed without holding off its painting.
        private static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
        {
            // Type.GetType("Mono.Runtime") is non-null only under Mono; there the call is skipped
            // and zero is returned, so eventMask is written back as zero.
            return Type.GetType("Mono.Runtime") == null ? SendMessageWin32(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }
        
        /// <summary>
        /// WM_SETREDRAW with wParam 0 stops painting and with 1 resumes it; the EM_ values are the
        /// rich edit event-mask messages (0x0400+59 and 0x0400+69).
        /// </summary>
        const int WM_SETREDRAW = 0x000B;
        const int WM_USER      = 0x0400;
        const int EM_GETEVENTMASK  = (WM_USER + 59);
        const int EM_SETEVENTMASK  = (WM_USER + 69);
        
        /// <summary>
        /// Holds the mask read before a trim so the finally block can restore it.
        /// </summary>
        IntPtr eventMask = IntPtr.Zero;

        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonProperties;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem menuItemCopyRichText;
        private System.Windows.Forms.Panel onlineStatusPanel;
        private System.Windows.Forms.RichTextBox rxTextBox;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.MenuItem menuItemCopyPlainText;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		#region constructor

		public DataConsoleView()
		{
			//
			// Required for Windows Form Designer support
			//			
			InitializeComponent();
           
            // KeyDown already handles Enter; this handler stops the matching carriage-return
            // character from reaching the single-line box.
            txTextBox.KeyPress  += new KeyPressEventHandler(txTextBox_KeyPress);
        }

		#endregion

		#region View Interface

		public override void Create(IDocument document, ViewTemplate template, DocViewFactory factory, IView parent)
		{
			base.Create(document, template, factory, parent);    
			// Forces the form's window handle to exist as soon as the view is created, before it
			// is ever shown.
			CreateHandle();
		}

		public override void Destroy(bool closeView)
		{
			base.Destroy (closeView);
		}

		#endregion

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataConsoleView));
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemCopyPlainText = new System.Windows.Forms.MenuItem();
            this.menuItemCopyRichText = new System.Windows.Forms.MenuItem();
            this.txTextBox = new System.Windows.Forms.TextBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonProperties = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonSend = new System.Windows.Forms.Button();
            this.onlineStatusPanel = new System.Windows.Forms.Panel();
            this.rxTextBox = new System.Windows.Forms.RichTextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.onlineStatusPanel.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopyPlainText,
            this.menuItemCopyRichText});
            // 
            // menuItemCopyPlainText
            // 
            this.menuItemCopyPlainText.DefaultItem = true;
            this.menuItemCopyPlainText.Index = 0;
            this.menuItemCopyPlainText.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.menuItemCopyPlainText.Text = "&Copy";
            this.menuItemCopyPlainText.Click += new System.EventHandler(this.menuItemCopyPlainText_Click);
            // 
            // menuItemCopyRichText
            // 
            this.menuItemCopyRichText.Index = 1;
            this.menuItemCopyRichText.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
            this.menuItemCopyRichText.Text = "Copy As &Rich Text";
            this.menuItemCopyRichText.Click += new System.EventHandler(this.menuItemCopyRichText_Click);
            // 
            // txTextBox
            // 
            this.txTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txTextBox.ForeColor = System.Drawing.Color.Blue;
            this.txTextBox.HideSelection = false;
            this.txTextBox.Location = new System.Drawing.Point(8, 287);
            this.txTextBox.Name = "txTextBox";
            this.txTextBox.Size = new System.Drawing.Size(328, 20);
            this.txTextBox.TabIndex = 1;
            this.txTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txTextBox_KeyDown);
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClear.Location = new System.Drawing.Point(8, 319);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(64, 24);
            this.buttonClear.TabIndex = 4;
            this.buttonClear.Text = "Clear";
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonProperties
            // 
            this.buttonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonProperties.Location = new System.Drawing.Point(92, 319);
            this.buttonProperties.Name = "buttonProperties";
            this.buttonProperties.Size = new System.Drawing.Size(72, 24);
            this.buttonProperties.TabIndex = 5;
            this.buttonProperties.Text = "Properties";
            this.buttonProperties.Visible = false;
            this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConnect.Location = new System.Drawing.Point(328, 319);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(72, 24);
            this.buttonConnect.TabIndex = 7;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.Visible = false;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonSend
            // 
            this.buttonSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSend.Location = new System.Drawing.Point(344, 285);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(56, 24);
            this.buttonSend.TabIndex = 8;
            this.buttonSend.Text = "Send";
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // onlineStatusPanel
            // 
            this.onlineStatusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.onlineStatusPanel.BackColor = System.Drawing.SystemColors.Control;
            this.onlineStatusPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.onlineStatusPanel.Controls.Add(this.rxTextBox);
            this.onlineStatusPanel.Location = new System.Drawing.Point(7, 2);
            this.onlineStatusPanel.Name = "onlineStatusPanel";
            this.onlineStatusPanel.Size = new System.Drawing.Size(393, 279);
            this.onlineStatusPanel.TabIndex = 10;
            // 
            // rxTextBox
            // 
            this.rxTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rxTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.rxTextBox.ContextMenu = this.contextMenu;
            this.rxTextBox.DetectUrls = false;
            this.rxTextBox.HideSelection = false;
            this.rxTextBox.Location = new System.Drawing.Point(3, 4);
            this.rxTextBox.Name = "rxTextBox";
            this.rxTextBox.ReadOnly = true;
            this.rxTextBox.Size = new System.Drawing.Size(384, 269);
            this.rxTextBox.TabIndex = 1;
            this.rxTextBox.Text = "";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 353);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.Size = new System.Drawing.Size(408, 22);
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Top | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(196, 17);
            this.toolStripStatusLabel2.Spring = true;
            this.toolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(196, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DataConsoleView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(408, 375);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.onlineStatusPanel);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonProperties);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.txTextBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(416, 200);
            this.Name = "DataConsoleView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Data Console";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.onlineStatusPanel.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{	
            bc.AddBinding(toolStripStatusLabel1, "Text", "Validated", "SettingsText");
            bc.AddBinding(toolStripStatusLabel2, "Text", "Validated", "StatusText");
            bc.AddBinding(this,                  "Text", "Validated", "TitleBarText");
            bc.AddBinding(buttonConnect,         "Text", "Validated", "ConnectButtonText");
            bc.AddBinding(buttonConnect,         "Enabled", "Validated", "ConnectButtonEnabled");
            bc.AddBinding(this,                  "Online", "Validated", "Online");
            bc.AddBinding(buttonProperties,      "Enabled", "Validated", "Offline");
            
            // Lets the copy items reflect whether any log text is selected each time the menu
            // opens.
            contextMenu.Popup  += new EventHandler(contextMenu_Popup);
            
            base.OnLoad(e);
        }
		
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A close caused by the owner form is cancelled outright; any other close is cancelled
            // and turned into HideView unless isClosing is set, so the log and history outlive a
            // user close.
            if (e.CloseReason == CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
            }
            else if (!isClosing)
            {
                e.Cancel = true;
                HideView();
            }
        }

        /// <summary>
        /// Each assignment, even of the same value, recolors the panel and adds a red status line
        /// to the log.
        /// </summary>
        public bool Online
        {
            get { return online; }
            set 
            { 
                online = value;
                
                if (online)
                {
                    onlineStatusPanel.BackColor = Application.ConsoleOnlineColor;
                    AppendCommands(new string[] {"status: Online"},                       1, new CommPortCommandType[] {CommPortCommandType.Status});
                }
                else
                {
                    onlineStatusPanel.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
                    AppendCommands(new string[] {"status: *************** Offline ***************"},         1, new CommPortCommandType[] {CommPortCommandType.Status});
                }
            }
        }

        protected CommPortImpl CommPort
        {
            // A null Document gives null, which SendCurrentCommand checks; a Document of another
            // type makes the cast throw InvalidCastException.
            get { return (CommPortImpl) Document; }
        }
        
        /// <summary>
        /// Groups consecutive lines of the same type into one run, so each color change costs one
        /// append. For example, types [ReceiveOnline, ReceiveOnline, Error] give a green run of two
        /// lines and then a red run of one. Only the first count entries are read.
        /// </summary>
        private void AppendCommands(string[] commands, int count, CommPortCommandType[] types)
        {
            int index, countOfCharsAdded = 0;
            
            sb.Length = 0;
            if (count > 0)
            {
                CommPortCommandType prevType = types[0];
                for (index = 0; index < count; index ++)
                {
                    // A type change flushes the run built so far before this line's prefix is
                    // added, so the prefix lands in the new run.
                    if (prevType != types[index])
                    {
                        AppendConsoleText(sb.ToString(), prevType);
                        countOfCharsAdded += sb.Length;
                        sb.Length = 0;
                        prevType = types[index];
                    }
                    
                    switch (types[index])
                    {
                        case CommPortCommandType.SendOffline:
                        case CommPortCommandType.ReceiveOffline:
                            sb.Append("[Offline] : ");
                            break;
                    }

                    switch (types[index])
                    {
                        case CommPortCommandType.SendOnline:
                        case CommPortCommandType.SendOffline:
                            // Rewrites the element in the caller's array in place, so the masked
                            // text is what stays in that array.
                            MaskPasswords(commands, index);
                            break;
                    }

                    sb.Append(commands[index]);
                    sb.Append("\n");
                }
                
                // Flushes the last run; count > 0 guarantees it holds at least one line.
                AppendConsoleText(sb.ToString(), prevType);
                countOfCharsAdded += sb.Length;
            
                // Passes the total added across all runs, which fixes where a trim starts
                // searching for a line end.
                UpdateConsoleLength(countOfCharsAdded);
            
                rxTextBox.ScrollToCaret();
            }
        }
        
        /// <summary>
        /// All lines share one type, so they form a single run. With count 0 an empty string is
        /// still appended and the log is still scrolled.
        /// </summary>
        private void AppendCommands(string[] commands, int count, CommPortCommandType type)
        {
            sb.Length = 0;
            for (int index = 0; index < count; index ++)
            {
                switch (type)
                {
                    case CommPortCommandType.SendOffline:
                    case CommPortCommandType.ReceiveOffline:
                    {
                        sb.Append("[Offline] : ");
                        break;
                    }
                }

                switch (type)
                {
                    case CommPortCommandType.SendOnline:
                    case CommPortCommandType.SendOffline:
                        MaskPasswords(commands, index);
                        break;
                }

                sb.Append(commands[index]);
                sb.Append("\n");
            }
            
            AppendConsoleText(sb.ToString(), type);
            UpdateConsoleLength(sb.Length);
            
            rxTextBox.ScrollToCaret();
        }
        
        /// <summary>
        /// Handles two forms, both case-sensitive prefixes. A line starting with "set auth_password
        /// " is replaced whole. A line starting with "authenticate " is parsed, its last token is
        /// swapped for "****", and the line is rebuilt from the parsed command. If parsing does not
        /// succeed, the line is left unchanged.
        /// </summary>
        private void MaskPasswords(string[] commands, int index)
        {
            if (commands[index].StartsWith("set auth_password "))
            {
                commands[index]="set auth_password \"****\"";
                return;
            }

            if (commands[index].StartsWith("authenticate "))
            {
                SerendipityCommandParser parser = new SerendipityCommandParser();
                SerendipityCommand command = new SerendipityCommand();
                // ParseAuthenticateCommand decides whether the arguments have the shape that
                // masking expects.
                parser.AddHandler("authenticate", new SerendipityCommandHandler(new SerendipityCommandCallback(ParseAuthenticateCommand), SerendipityCommandArgumentType.UserString));
                if (parser.Parse(commands[index], null, command) == ParseResult.Success)
                {
                    // The last token is taken as the secret. With two tokens, the second is
                    // replaced and the first is kept.
                    command.Tokens.RemoveAt(command.Tokens.Count - 1);
                    command.Tokens.Add(new SerendipityCommandToken("****", SerendipityCommandArgumentType.UserString));
                    commands[index] = command.CommandString;
                }
                return;
            }
        }

        /// <summary>
        /// Returns Success only for exactly two UserString tokens; any other shape returns
        /// ArgumentMismatch, and MaskPasswords rewrites only on Success.
        /// </summary>
        private ParseResult ParseAuthenticateCommand(
                SerendipityCommand command,
                SerendipityCommandArgumentType argType,
                object userArgument)
        {
            if (command.Tokens.Count == 2 &&
                command.Tokens[0].ArgumentType == SerendipityCommandArgumentType.UserString &&
                command.Tokens[1].ArgumentType == SerendipityCommandArgumentType.UserString)
            {
                // Everything is good.
                return ParseResult.Success;
            }
            else
            {
                return ParseResult.ArgumentMismatch;
            }
        }
        
        private void UpdateConsoleLength(int countOfCharsAdded)
        {
            // The trim deletes from the start up to and including the first '\r' at or after
            // offset countOfCharsAdded, or exactly countOfCharsAdded characters if there is none.
            // Example: a log of 160300 characters after adding 300, with '\r' at 310, loses 311
            // characters.
            int countOfCharsToRemove = rxTextBox.TextLength - maxReceiveChars;
            if (countOfCharsToRemove > 0)
            {
                try
                {
                    // Painting is switched off and the event mask is read before editing, so the
                    // deletion is not drawn step by step; finally restores both even if an edit
                    // throws.
                    SendMessage(rxTextBox.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                    eventMask = SendMessage(rxTextBox.Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);

                    int position = rxTextBox.Find(EndOfLineCharacters, countOfCharsAdded, -1);

                    if (position < 0)
                        position = countOfCharsAdded;
                    else
                        position++;

                    rxTextBox.SelectionStart  = 0;
                    rxTextBox.SelectionLength = position;
                    
                    // Read-only is lifted only for the deletion and set again straight after.
                    rxTextBox.ReadOnly = false;
                    
                    rxTextBox.SelectedText = "";
                    
                    rxTextBox.ReadOnly = true;
                    
                    rxTextBox.SelectionLength = 0;
                    // Puts the caret at the end (a start past the length is clamped), so the
                    // caller's ScrollToCaret shows the newest text.
                    rxTextBox.SelectionStart  = rxTextBox.TextLength + 1;
                }
                finally
                {
                    SendMessage(rxTextBox.Handle, EM_SETEVENTMASK, 0, eventMask);
                    SendMessage(rxTextBox.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                }
            }
        }
        
        private void AppendConsoleText(string text, CommPortCommandType type)
        {
            // Selects exactly the appended range and colors it: blue for sends, green for
            // receives, red for errors and status; other types keep the default color.
            int prevLength = rxTextBox.TextLength;

            rxTextBox.AppendText(text);
        
            int afterLength = rxTextBox.TextLength;
            
            rxTextBox.Select(prevLength, afterLength - prevLength);

            switch (type)
            {
                case CommPortCommandType.SendOnline:
                case CommPortCommandType.SendOffline:
                    rxTextBox.SelectionColor = Color.Blue;
                    break;
                
                case CommPortCommandType.ReceiveOnline:
                case CommPortCommandType.ReceiveOffline:
                    rxTextBox.SelectionColor = Color.Green;
                    break;
                
                case CommPortCommandType.Error:
                case CommPortCommandType.Status:
                    rxTextBox.SelectionColor = Color.Red;
                    break;
            }
        
            // Collapses the selection at the end so the next append does not extend the colored
            // range.
            rxTextBox.SelectionLength = 0;
            rxTextBox.SelectionStart  = afterLength + 1;
        }
     
        private void txTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SendCurrentCommand();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up moves toward older entries and stops at 0. With history [a,b] and index 2
                // after a send, Up shows b, Up shows a, and a further Up stays on a.
                commandHistoryIndex --;
                if (commandHistoryIndex < 0)
                    commandHistoryIndex = 0;
                
                if (commandHistory.Count > 0)
                {
                    txTextBox.Text = commandHistory[commandHistoryIndex];
                    txTextBox.Select(txTextBox.Text.Length, 0);
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Down moves toward newer entries. Stepping past the newest sets the index to
                // Count and empties the box, so from a, Down shows b and the next Down clears.
                // With no history the index resets to 0.
                commandHistoryIndex ++;
                
                if (commandHistory.Count > 0)
                {
                    if (commandHistoryIndex > commandHistory.Count - 1)
                    {    
                        commandHistoryIndex = commandHistory.Count;
                        txTextBox.Text = "";
                    }
                    else
                    {
                        txTextBox.Text = commandHistory[commandHistoryIndex];
                        txTextBox.Select(txTextBox.Text.Length, 0);
                    }
                }
                else
                {
                    commandHistoryIndex = 0;
                    txTextBox.Text   = "";
                }
                e.Handled  = true;
            }
        }
        
        /// <summary>
        /// Suppresses the carriage-return character produced by Enter, which KeyDown already turned
        /// into a send.
        /// </summary>
        private void txTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                e.Handled = true;
        }
        
        private void SendCurrentCommand()
        {
            // Blank or whitespace-only input, or a missing document, sends nothing and leaves the
            // text in place; otherwise the untrimmed text is sent with high priority.
            if (txTextBox.Text.Trim().Length > 0 && CommPort != null)
            {
                CommPort.SendCommand(txTextBox.Text, CommPortControl.HighPriority);
                commandHistory.Add(txTextBox.Text);
                // Keeps the 100 most recent commands.
                if ( commandHistory.Count > 100 )
                    commandHistory.RemoveAt(0);
                // Parks the cursor past the newest entry, so the next Up shows the command just
                // sent.
                commandHistoryIndex = commandHistory.Count;
                txTextBox.Clear();
            }
        }
        
        protected override void OnNotify(INotification notification)
        {
            switch (notification.Message)
            {
                case NotificationMessage.CommPortReceiveOnline:
                case NotificationMessage.CommPortReceiveOffline:
                    // Receive notifications carry a per-line type array as the third parameter.
                    // Send notifications imply a single type from the message itself.
                    AppendCommands((string[]) notification.Parameters[0], 
                                   (int)      notification.Parameters[1], 
                                   (CommPortCommandType[]) notification.Parameters[2]);  
                    break;
                    
                case NotificationMessage.CommPortSendOnline:
                    AppendCommands((string[]) notification.Parameters[0], 
                                   (int)      notification.Parameters[1], 
                                   CommPortCommandType.SendOnline);  
                    break;

                case NotificationMessage.CommPortSendOffline:
                    AppendCommands((string[]) notification.Parameters[0], 
                                   (int)      notification.Parameters[1], 
                                   CommPortCommandType.SendOffline);  
                    break;

                case NotificationMessage.CommPortError:
                    // Reference comparison: only errors from this view's own port are logged and
                    // flash the window.
                    if (notification.Parameters[0] == this.CommPort)
                    {
                        AppendCommands(new string[] {((TransportError)notification.Parameters[1]).Message },        1, CommPortCommandType.Error);  
                        FlashView(5);
                    }
                    break;
            }
            
            // Every notification is also forwarded to the base view, whether handled here or not.
            base.OnNotify (notification);
        }

        private void buttonClear_Click(object sender, System.EventArgs e)
        {
            // Clears all log text, including status lines; the command history is kept.
            rxTextBox.Clear();
            rxTextBox.ScrollToCaret();
        }

        private void buttonProperties_Click(object sender, EventArgs e)
        {
            DocViewFactory factory = DocViewFactory.Instance;
            IView          appView = factory.FindView("AppView", factory.Root);            
            // Opens the document's default view as a separate nonmodal window centered on this
            // one.
            IView   view  = factory.CreateView(this.Document.Template.DefaultViewTemplate.ViewClassName,
                                               this.Document,
                                               null);
            
            view.CenterView(this);
            view.ShowView(ShowViewMode.Nonmodal);
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            SendCurrentCommand();
        }

        private void menuItemCopyRichText_Click(object sender, System.EventArgs e)
        {
            // The third argument is false for rich text and true for plain text.
            ClipboardUtil.CopyCurrentSelection(this, rxTextBox, false);
        }

        private void menuItemCopyPlainText_Click(object sender, System.EventArgs e)
        {
            ClipboardUtil.CopyCurrentSelection(this, rxTextBox, true);
        }

        private void contextMenu_Popup(object sender, System.EventArgs e)
        {
            // Both copy items share one enabled state: on only when some log text is selected.
            menuItemCopyPlainText.Enabled = rxTextBox.SelectedText.Length > 0;
            menuItemCopyRichText.Enabled  = menuItemCopyPlainText.Enabled;    
        }
    }
}
