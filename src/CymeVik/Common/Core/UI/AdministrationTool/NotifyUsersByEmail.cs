/*
 * A modal dialog for writing an e-mail to chosen users, which itself sends nothing. The caller
 * sets UsersDataSet before showing it, and on Load the rows of that set's first table fill a
 * multi-select list by their DisplayName column. Send closes with OK and Cancel with Cancel. After
 * that the caller reads EmailMessage, which on its first read joins the selected names into the To
 * line and copies the text boxes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CymeVik.Common.Core.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Email;

namespace CymeVik.Common.Core.UI.AdministrationTool
{
    /// <summary>
    /// Dialog for composing an e-mail message to selected users.
    /// </summary>
    public class NotifyUsersByEmail : Form
    {
        #region Fields (14) 

        private Label label1;
        private Label label2;
        /// <summary>
        /// Only the items selected here become recipients, not the whole bound table.
        /// </summary>
        private ListBox ToList;
        private TextBox CcText;
        private Label label3;
        private TextBox SubjectText;
        private TextBox BodyText;
        private Button SendButton;
        /// <summary>
        /// Built once on first read of EmailMessage and then cached; changes made in the dialog
        /// afterwards are not picked up.
        /// </summary>
        private EmailMessage _emailMessage;
        private Label label4;
        private TextBox FromText;
        private Button CancelButton2;
        /// <summary>
        /// Must be set before the form loads; Load binds its first table to the To list.
        /// </summary>
        private DataSet _usersDataSet;

        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private Container components;

        #endregion Fields 

        #region Constructors (1) 

        public NotifyUsersByEmail()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Read this after the dialog closes with OK; the first read takes the current selection
        /// and text box values.
        /// </summary>
        public EmailMessage EmailMessage
        {
            get
            {
                if (_emailMessage == null)
                {
                    string to = "";

                    // Items are DataRowViews because the list is bound to a DataTable, so each row
                    // supplies its DisplayName column.
                    foreach (DataRowView row in ToList.SelectedItems)
                    {
                        // Each recipient is followed by ';', e.g. two users give "A;B;", and no
                        // users give an empty To.
                        to = to + row["DisplayName"] + ";";
                    }

                    // Text box values are copied as typed, and an empty box gives an empty string
                    // rather than null.
                    _emailMessage = new EmailMessage();
                    _emailMessage.From = FromText.Text;
                    _emailMessage.To = to;
                    _emailMessage.CC = CcText.Text;
                    _emailMessage.Subject = SubjectText.Text;
                    _emailMessage.TextBody = BodyText.Text;
                }
                return _emailMessage;
            }
        }

        public DataSet UsersDataSet
        {
            get
            {
                return _usersDataSet;
            }
            set
            {
                _usersDataSet = value;
            }
        }

        #endregion Properties 

        #region Methods (5) 

        // Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the disposing path, and base.Dispose then
            // frees the form's own window and controls.
            if (disposing)
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        // Private Methods (4) 

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Lays out From, To, Cc, Subject, a multiline Body, and Cancel and Send at the bottom.
        /// ControlBox is off, so the title bar has no close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ToList = new System.Windows.Forms.ListBox();
            this.CcText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SubjectText = new System.Windows.Forms.TextBox();
            this.BodyText = new System.Windows.Forms.TextBox();
            this.SendButton = new System.Windows.Forms.Button();
            this.CancelButton2 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.FromText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "To";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Cc";
            // 
            // ToList
            // 
            this.ToList.Location = new System.Drawing.Point(80, 32);
            this.ToList.MultiColumn = true;
            this.ToList.Name = "ToList";
            this.ToList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.ToList.Size = new System.Drawing.Size(480, 56);
            this.ToList.TabIndex = 2;
            // 
            // CcText
            // 
            this.CcText.Location = new System.Drawing.Point(80, 96);
            this.CcText.Name = "CcText";
            this.CcText.Size = new System.Drawing.Size(480, 20);
            this.CcText.TabIndex = 3;
            this.CcText.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Subject";
            // 
            // SubjectText
            // 
            this.SubjectText.Location = new System.Drawing.Point(80, 120);
            this.SubjectText.Name = "SubjectText";
            this.SubjectText.Size = new System.Drawing.Size(480, 20);
            this.SubjectText.TabIndex = 5;
            this.SubjectText.Text = "";
            // 
            // BodyText
            // 
            this.BodyText.Location = new System.Drawing.Point(8, 152);
            this.BodyText.Multiline = true;
            this.BodyText.Name = "BodyText";
            this.BodyText.Size = new System.Drawing.Size(552, 224);
            this.BodyText.TabIndex = 6;
            this.BodyText.Text = "";
            // 
            // SendButton
            // 
            this.SendButton.Location = new System.Drawing.Point(480, 384);
            this.SendButton.Name = "SendButton";
            this.SendButton.TabIndex = 7;
            this.SendButton.Text = "Send";
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // CancelButton2
            // 
            this.CancelButton2.Location = new System.Drawing.Point(392, 384);
            this.CancelButton2.Name = "CancelButton2";
            this.CancelButton2.TabIndex = 8;
            this.CancelButton2.Text = "Cancel";
            this.CancelButton2.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 23);
            this.label4.TabIndex = 9;
            this.label4.Text = "From";
            // 
            // FromText
            // 
            this.FromText.Location = new System.Drawing.Point(80, 8);
            this.FromText.Name = "FromText";
            this.FromText.Size = new System.Drawing.Size(480, 20);
            this.FromText.TabIndex = 10;
            this.FromText.Text = "";
            // 
            // NotifyUsersByEmail
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 416);
            this.ControlBox = false;
            this.Controls.Add(this.FromText);
            this.Controls.Add(this.BodyText);
            this.Controls.Add(this.SubjectText);
            this.Controls.Add(this.CcText);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.CancelButton2);
            this.Controls.Add(this.SendButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ToList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "NotifyUsersByEmail";
            this.ShowInTaskbar = false;
            this.Text = "NotifyUsersByEmail";
            this.Load += new System.EventHandler(this.NotifyUsersByEmail_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A null UsersDataSet, or one with no tables, makes this handler throw. The bound table
        /// also needs a DisplayName column, which EmailMessage reads from each selected row.
        /// </summary>
        private void NotifyUsersByEmail_Load(object sender, EventArgs e)
        {
            ToList.DisplayMember = "DisplayName";
            // DisplayMember is set before DataSource so the list shows names from the first bind
            // rather than row objects.
            ToList.DataSource = _usersDataSet.Tables[0];
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            // OK tells the caller to read EmailMessage, which is built from the controls as they
            // stand at that point.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion Methods 
    }
}
