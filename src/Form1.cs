/*
 * Lets the user pick which of five products get an F5 menu style, then writes that choice as a
 * registry value under each product's Settings key for the current user. The constructor checks
 * each key first. It enables and pre-checks only the boxes whose key already exists. Pressing OK
 * turns the radio choice into 1 or 0, writes it to every checked product's key, then closes the
 * form. If the startup check throws, the form closes itself and Main does not run it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SetF5Menu
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// Only one of these can be on at a time within their group. Traditional starts checked, so
		/// by default the value written is 1.
		/// </summary>
		private System.Windows.Forms.RadioButton radTraditional;
		private System.Windows.Forms.RadioButton radNew;
		/// <summary>
		/// Each check box stands for one product. Its registry path is used both at startup and in
		/// btnOK_Click.
		/// </summary>
		private System.Windows.Forms.CheckBox chkViewMate;
		private System.Windows.Forms.CheckBox chkVMPlus;
		private System.Windows.Forms.CheckBox chkVMPRO;
		private System.Windows.Forms.CheckBox chkVM;
		private System.Windows.Forms.CheckBox chkCAM;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Check registry for options
			bool bSuccess = true;
			// The keys are opened writable, so a lack of write rights throws instead of returning
			// null, and the whole check lands in the catch.
			try
			{
				RegistryKey rKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Privero\\CAMMaster\\Settings", true);
				// A null key means that product has no Settings key. Its box stays unchecked and
				// is disabled, so OK never writes to that path.
				if (rKey != null)
				{
					chkCAM.Checked = true;
					rKey.Close();
				}
				else
                    chkCAM.Enabled = false;

				rKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Privero\\ViewMaster PRO\\Settings", true);
				if (rKey != null)
				{
					chkVMPRO.Checked = true;
					rKey.Close();
				}
				else
					chkVMPRO.Enabled = false;

				rKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Privero\\ViewMasterPlus\\Settings", true);
				if (rKey != null)
				{
					chkVMPlus.Checked = true;
					rKey.Close();
				}
				else
					chkVMPlus.Enabled = false;

				rKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Privero\\ViewMaster\\Settings", true);
				if (rKey != null)
				{
					chkVM.Checked = true;
					rKey.Close();
				}
				else
					chkVM.Enabled = false;

				rKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Privero\\ViewMate\\Settings", true);
				if (rKey != null)
				{
					chkViewMate.Checked = true;
					rKey.Close();
				}
				else
					chkViewMate.Enabled = false;
			}
			catch (Exception)
			{
				MessageBox.Show(this, "Unable to read the registry.  You must have adminstrator privileges to set the menu style", "Error reading registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bSuccess = false;
			}

			// If we cannot read the registry, then close the app
			if (bSuccess == false)
				Close();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkCAM = new System.Windows.Forms.CheckBox();
			this.chkVM = new System.Windows.Forms.CheckBox();
			this.chkVMPlus = new System.Windows.Forms.CheckBox();
			this.chkViewMate = new System.Windows.Forms.CheckBox();
			this.chkVMPRO = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radNew = new System.Windows.Forms.RadioButton();
			this.radTraditional = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkCAM);
			this.groupBox1.Controls.Add(this.chkVM);
			this.groupBox1.Controls.Add(this.chkVMPlus);
			this.groupBox1.Controls.Add(this.chkViewMate);
			this.groupBox1.Controls.Add(this.chkVMPRO);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(136, 184);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Select Product(s)";
			// 
			// chkCAM
			// 
			this.chkCAM.Location = new System.Drawing.Point(16, 152);
			this.chkCAM.Name = "chkCAM";
			this.chkCAM.Size = new System.Drawing.Size(112, 24);
			this.chkCAM.TabIndex = 4;
			this.chkCAM.Text = "CAMMaster";
			// 
			// chkVM
			// 
			this.chkVM.Location = new System.Drawing.Point(16, 56);
			this.chkVM.Name = "chkVM";
			this.chkVM.Size = new System.Drawing.Size(112, 24);
			this.chkVM.TabIndex = 3;
			this.chkVM.Text = "ViewMaster";
			// 
			// chkVMPlus
			// 
			this.chkVMPlus.Location = new System.Drawing.Point(16, 88);
			this.chkVMPlus.Name = "chkVMPlus";
			this.chkVMPlus.Size = new System.Drawing.Size(112, 24);
			this.chkVMPlus.TabIndex = 1;
			this.chkVMPlus.Text = "ViewMasterPlus";
			// 
			// chkViewMate
			// 
			this.chkViewMate.Location = new System.Drawing.Point(16, 24);
			this.chkViewMate.Name = "chkViewMate";
			this.chkViewMate.Size = new System.Drawing.Size(112, 24);
			this.chkViewMate.TabIndex = 0;
			this.chkViewMate.Text = "ViewMate";
			// 
			// chkVMPRO
			// 
			this.chkVMPRO.Location = new System.Drawing.Point(16, 120);
			this.chkVMPRO.Name = "chkVMPRO";
			this.chkVMPRO.Size = new System.Drawing.Size(112, 24);
			this.chkVMPRO.TabIndex = 2;
			this.chkVMPRO.Text = "ViewMasterPro";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.radNew);
			this.groupBox2.Controls.Add(this.radTraditional);
			this.groupBox2.Location = new System.Drawing.Point(152, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(128, 104);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Select F5 Menu Style";
			// 
			// radNew
			// 
			this.radNew.Location = new System.Drawing.Point(24, 56);
			this.radNew.Name = "radNew";
			this.radNew.Size = new System.Drawing.Size(48, 24);
			this.radNew.TabIndex = 1;
			this.radNew.Text = "New";
			// 
			// radTraditional
			// 
			this.radTraditional.Checked = true;
			this.radTraditional.Location = new System.Drawing.Point(24, 24);
			this.radTraditional.Name = "radTraditional";
			this.radTraditional.Size = new System.Drawing.Size(80, 24);
			this.radTraditional.TabIndex = 0;
			this.radTraditional.TabStop = true;
			this.radTraditional.Text = "Traditional";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(192, 120);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Location = new System.Drawing.Point(192, 160);
			this.btnExit.Name = "btnExit";
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "&Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// Form1
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnExit;
			this.ClientSize = new System.Drawing.Size(288, 198);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set F5 Menu Style";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The constructor may already have closed the form after a registry failure. Checking
			// IsDisposed means Application.Run is only reached with a usable form.
			Form1 form = new Form1();
			if (!form.IsDisposed)
				Application.Run(form);
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		// Apply settings
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			bool bSuccess = false;

			// Determine if the trad menu is to be used
			int nMenuStyle=0;
			// New maps to 0 and Traditional to 1. For example, Traditional selected with two
			// products ticked writes F5 = 1 under both of their keys.
			if (radTraditional.Checked == true)
				nMenuStyle=1;

			try
			{
				// Write setting to registry
				RegistryKey rKey;

				// CreateSubKey opens the key or creates it if absent, and SetValue with an int
				// stores a DWORD. Only a checked product sets bSuccess, so with none checked no
				// confirmation is shown.
				if (chkCAM.Checked == true)
				{
					rKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Privero\\CAMMaster\\Settings");
					rKey.SetValue("F5", nMenuStyle);
					rKey.Close();
					bSuccess = true;
				}

				if (chkVMPRO.Checked == true)
				{
					rKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Privero\\ViewMaster PRO\\Settings");
					rKey.SetValue("F5", nMenuStyle);
					rKey.Close();
					bSuccess = true;
				}

				if (chkVMPlus.Checked == true)
				{
					rKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Privero\\ViewMasterPLUS\\Settings");
					rKey.SetValue("F5", nMenuStyle);
					rKey.Close();
					bSuccess = true;
				}

				if (chkVM.Checked == true)
				{
					rKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Privero\\ViewMaster\\Settings");
					rKey.SetValue("F5", nMenuStyle);
					rKey.Close();
					bSuccess = true;
				}

				if (chkViewMate.Checked == true)
				{
					rKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Privero\\ViewMate\\Settings");
					rKey.SetValue("F5", nMenuStyle);
					rKey.Close();
					bSuccess = true;
				}
			}
			catch (Exception)
			{
				// If a failure happens part way through, keys written before it keep their new
				// value. Only this error is shown and no confirmation follows.
				MessageBox.Show(this, "Unable to write to the registry.  You must have adminstrator privileges to set the menu style.", "Error writing to registry", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bSuccess = false;
			}

			// Tell user to restart the application
			if (bSuccess == true)
				MessageBox.Show(this, "The registry has been updated.  Please restart your TeldeVan product to view the F5 menu.", "Registry updated", MessageBoxButtons.OK, MessageBoxIcon.Information);
			// The form closes after OK whether or not anything was written.
			Close();
		}
	}
}
