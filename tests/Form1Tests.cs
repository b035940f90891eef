/*
 * Builds Form1 against a registry tree under HKCU that SetUp resets before each test, then checks
 * control state, clicks buttons and reads back the F5 value. A WinForms timer polls open forms for
 * a message box's caption, closes it and records in a static flag that it appeared, so tests can
 * assert whether a message was shown. The unreadable-registry test runs Main in its own AppDomain
 * and passes that flag back through domain data.
 */
using System;
using System.IO;
using System.Reflection;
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

		static bool bMessageShown;

		[SetUp]
		public void SetUp()
		{
			// Passing false avoids an exception when the tree is missing on a first run;
			// recreating just these two keys is what the start test expects to see checked and
			// enabled.
			Registry.CurrentUser.DeleteSubKeyTree(Privero, false);
			Registry.CurrentUser.CreateSubKey(CAM);
			Registry.CurrentUser.CreateSubKey(VMPlus);
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			// Searches nested containers too; an unknown name throws rather than returning null.
			return (T)form.Controls.Find(name, true)[0];
		}

		static object ReadF5(string key)
		{
			// Gives null when F5 was never written, which the IsNull assertions rely on.
			return Registry.CurrentUser.OpenSubKey(key).GetValue("F5");
		}

		// Starts a timer that records and closes the message box with the caption given.
		static Timer CloseMessage(string caption)
		{
			bMessageShown = false;
			Timer timer = new Timer();
			timer.Interval = 100;
			// Ticks run on the UI thread, so they only fire while a message loop pumps, such as
			// the one inside a modal message box.
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.Text == caption)
					{
						bMessageShown = true;
						open.Close();
						break;
					}
			};
			timer.Start();
			return timer;
		}

		// Clicks the button while the "Registry updated" message is closed as it appears.
		static void Click(Form form, string button)
		{
			form.Show();
			Timer timer = CloseMessage("Registry updated");
			// Returns only once any modal box raised by the handler is closed, so the timer can be
			// disposed straight after.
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
			// The cases map radNew to 0 and radTraditional to 1.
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
		public void StartWithAnUnreadableRegistryShowsTheErrorAndEnds()
		{
			// Main runs in a domain of its own, which opens the registry afresh while .mono is a plain file.
			string mono = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono");
			Directory.Move(mono, mono + ".aside");
			File.WriteAllText(mono, "");
			// Reusing the current setup information lets the new domain load the same assemblies.
			AppDomain domain = AppDomain.CreateDomain("Main", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(RunMain);
				Assert.IsTrue((bool)domain.GetData("bMessageShown"));
			}
			finally
			{
				AppDomain.Unload(domain);
				File.Delete(mono);
				Directory.Move(mono + ".aside", mono);
			}
		}

		static void RunMain()
		{
			Timer timer = CloseMessage("Error reading registry");
			// Main is found as a static non-public method and invoked with no arguments.
			typeof(Form1).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			timer.Dispose();
			// Each domain has its own copy of the static flag, so it is copied into domain data
			// for the caller's GetData.
			AppDomain.CurrentDomain.SetData("bMessageShown", bMessageShown);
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
