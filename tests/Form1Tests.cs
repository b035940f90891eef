using System;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace SetF5Menu.Tests
{
	/// <summary>
	/// Drives Form1 as Main creates it, against the registry of the HOME that the test command sets.
	/// </summary>
	[TestFixture]
	public class Form1Tests
	{
		const string Privero = "SOFTWARE\\Privero";
		const string CAM = Privero + "\\CAMMaster\\Settings";
		const string VMPlus = Privero + "\\ViewMasterPlus\\Settings";

		bool bMessageShown;

		[SetUp]
		public void SetUp()
		{
			Registry.CurrentUser.DeleteSubKeyTree(Privero, false);
			Registry.CurrentUser.CreateSubKey(CAM);
			Registry.CurrentUser.CreateSubKey(VMPlus);
			bMessageShown = false;
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		static object ReadF5(string key)
		{
			return Registry.CurrentUser.OpenSubKey(key).GetValue("F5");
		}

		// Clicks the button with a timer running that records and closes the "Registry updated" message.
		void Click(Form form, string button)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.Text == "Registry updated")
					{
						bMessageShown = true;
						open.Close();
						break;
					}
			};
			form.Show();
			timer.Start();
			Find<Button>(form, button).PerformClick();
			timer.Dispose();
		}

		[Test]
		public void StartChecksInstalledProductsAndDisablesTheOthers()
		{
			Form1 form = new Form1();
			foreach (string name in new string[] { "chkCAM", "chkVMPlus" })
			{
				Assert.IsTrue(Find<CheckBox>(form, name).Checked, name);
				Assert.IsTrue(Find<CheckBox>(form, name).Enabled, name);
			}
			foreach (string name in new string[] { "chkVMPRO", "chkVM", "chkViewMate" })
			{
				Assert.IsFalse(Find<CheckBox>(form, name).Checked, name);
				Assert.IsFalse(Find<CheckBox>(form, name).Enabled, name);
			}
			Assert.IsTrue(Find<RadioButton>(form, "radTraditional").Checked);
			form.Dispose();
		}

		[TestCase(false, 0)]
		[TestCase(true, 1)]
		public void OKWritesTheStyleIntoCheckedProductsOnly(bool bTraditional, int nExpected)
		{
			Form1 form = new Form1();
			Find<RadioButton>(form, bTraditional ? "radTraditional" : "radNew").Checked = true;
			Find<CheckBox>(form, "chkCAM").Checked = false;
			Click(form, "btnOK");
			Assert.AreEqual(nExpected, ReadF5(VMPlus));
			Assert.IsNull(ReadF5(CAM));
			Assert.IsTrue(bMessageShown);
			Assert.IsTrue(form.IsDisposed);
		}

		[Test]
		public void OKWithNoProductCheckedWritesNothingAndCloses()
		{
			Form1 form = new Form1();
			Find<CheckBox>(form, "chkCAM").Checked = false;
			Find<CheckBox>(form, "chkVMPlus").Checked = false;
			Click(form, "btnOK");
			Assert.IsNull(ReadF5(CAM));
			Assert.IsNull(ReadF5(VMPlus));
			Assert.IsFalse(bMessageShown);
			Assert.IsTrue(form.IsDisposed);
		}

		[Test]
		public void ExitClosesAndWritesNothing()
		{
			Form1 form = new Form1();
			Click(form, "btnExit");
			Assert.IsNull(ReadF5(CAM));
			Assert.IsNull(ReadF5(VMPlus));
			Assert.IsTrue(form.IsDisposed);
		}
	}
}
