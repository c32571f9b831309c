using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CyveDex
{
	/// <summary>
	/// Asks the designer's user for the licence key of a type and stores it in the registry, where
	/// the type's LicenseProvider reads it. The provider, not this form, judges the key.
	/// </summary>
	public class LicenceForm : Form
	{
		private string		typeName;		// the licensed type
		private TextBox		keyBox;			// the key typed in

		public LicenceForm(string typeName)
		{
			this.typeName = typeName;

			Label label = new Label();
			label.Text = "Enter the licence key for " + typeName;
			label.SetBounds(10, 10, 370, 20);

			keyBox = new TextBox();
			keyBox.SetBounds(10, 35, 370, 20);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(220, 65, 75, 25);
			ok.Click += new EventHandler(OnOk);

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(305, 65, 75, 25);

			Text = "Licence";
			ClientSize = new Size(390, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new System.Windows.Forms.Control[] { label, keyBox, ok, cancel });
		}

		/// <summary>
		/// Stores the key where the LicenseProvider looks for it
		/// </summary>
		private void OnOk(object sender, EventArgs e)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZENLETRA Dordano\" + typeName))
				key.SetValue("RegKey", keyBox.Text);
		}
	}
}
