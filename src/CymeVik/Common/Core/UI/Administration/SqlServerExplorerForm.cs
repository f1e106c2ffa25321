/*
 * A dialog that lists the SQL Servers registered in the local SQL-DMO server groups and lets the
 * user pick one. On load it fills the list box through the SQL-DMO COM object. OK and Cancel set
 * DialogResult and close the form, and SqlServer gives the chosen name afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SQLDMO;


namespace CymeVik.Common.Core.UI.Administration
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SqlServerExplorerForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox SqlServerListBox;
        private System.Windows.Forms.Button MyCancelButton;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        
        /// <summary>
        /// Returns the selected server name, or null when nothing is selected.
        /// </summary>
        public string SqlServer
        {
            get
            {
                return (String)SqlServerListBox.SelectedItem;
            }
        }


        public SqlServerExplorerForm()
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
                if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SqlServerExplorerForm));
            this.SqlServerListBox = new System.Windows.Forms.ListBox();
            this.MyCancelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // SqlServerListBox
            // 
            this.SqlServerListBox.Location = new System.Drawing.Point(7, 83);
            this.SqlServerListBox.Name = "SqlServerListBox";
            this.SqlServerListBox.Size = new System.Drawing.Size(273, 121);
            this.SqlServerListBox.TabIndex = 0;
            // 
            // MyCancelButton
            // 
            this.MyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MyCancelButton.Location = new System.Drawing.Point(213, 236);
            this.MyCancelButton.Name = "MyCancelButton";
            this.MyCancelButton.Size = new System.Drawing.Size(63, 20);
            this.MyCancelButton.TabIndex = 2;
            this.MyCancelButton.Text = "Cancel";
            this.MyCancelButton.Click += new System.EventHandler(this.MyCancelButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(147, 236);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(62, 20);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Registered SQL Servers:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(266, 35);
            this.label2.TabIndex = 3;
            this.label2.Text = "This tool will only show SQL servers that have been registered through Enterprise" +
                " Manager.";
            // 
            // SqlServerExplorerForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.MyCancelButton;
            this.ClientSize = new System.Drawing.Size(286, 263);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.MyCancelButton);
            this.Controls.Add(this.SqlServerListBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SqlServerExplorerForm";
            this.ShowInTaskbar = false;
            this.Text = "Select a SQL Server";
            this.Load += new System.EventHandler(this.SqlServerExplorer_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void SqlServerExplorer_Load(object sender, System.EventArgs e)
        {
            SQLDMO.ApplicationClass SQLServerApp = new SQLDMO.ApplicationClass();
			
            // SQL-DMO collections are 1-based, so both loops run from 1 through Count inclusive.
            // Each group's registered servers are added in order, with no duplicates removed.
            for( int i =  1; i <= SQLServerApp.ServerGroups.Count; i++)
            {
                ServerGroup cursg =  SQLServerApp.ServerGroups.Item( i );
                RegisteredServers regsrvs =  cursg.RegisteredServers;
                for(int j = 1; j <= regsrvs.Count; j++)
                {
                    RegisteredServer regsrv =  regsrvs.Item( j );
                    SqlServerListBox.Items.Add( regsrv.Name );
                }
            }
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // OkButton has no DialogResult of its own, unlike MyCancelButton, so this handler sets
            // OK before closing; ShowDialog then returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void MyCancelButton_Click(object sender, System.EventArgs e)
        {
            // Sets Cancel explicitly, the same result the button's DialogResult already gives.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

    }
}
