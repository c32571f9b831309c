using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyveDex.Channels;
using CyveDex.Controls;
using CyveDex.Values;

namespace IndicatorExample
{
	/// <summary>
	/// A named Value of the example's own, set by the user
	/// </summary>
	class ExampleChannel : IInfoChannel
	{
		private Value	value = Values.Zero;	// current Value

		public ExampleChannel(string name, string description)
		{
			Name = name;
			Description = description;
			ToolTip = name + ": " + description;
		}

		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ToolTip { get; private set; }

		public event ValueChangedEventHandler ValueChanged;
		public event PropertyChangedEventHandler PropertyChanged { add {} remove {} }	// the description never changes

		public Value Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (ValueChanged != null)
					ValueChanged(this, value);
			}
		}
	}

	/// <summary>
	/// The host's part: holds the channels, resolves their names and connects the Indicator
	/// </summary>
	class ExampleForm : Form
	{
		private ExampleChannel[]	channels = { new ExampleChannel("Tank", "Tank level"), new ExampleChannel("Pump", "Pump speed") };
		private Indicator			indicator = new Indicator();
		private ListBox				list = new ListBox();
		private TextBox				entry = new TextBox();

		public ExampleForm()
		{
			Text = "Indicator example";
			ClientSize = new Size(330, 160);

			indicator.SetBounds(10, 10, 140, 140);
			indicator.AllowDrop = true;
			indicator.States.Clear();
			indicator.States.AddRange(new[]
			{
				new State(Color.LimeGreen) { SingleValueType = false, RangeMinimum = 0, RangeMaximum = 50 },
				new State(Color.Orange) { SingleValueType = false, RangeMinimum = 50, RangeMaximum = 100 },
				new State(Color.Red) { SingleValue = 100 },
			});
			indicator.Source = channels[0].Name;
			indicator.ObjectSearch += name => Array.Find(channels, chan => chan.Name == name);

			// Drag a channel's name onto the Indicator to make it the source
			list.SetBounds(170, 10, 150, 60);
			list.Items.AddRange(new object[] { channels[0].Name, channels[1].Name });
			list.SelectedIndex = 0;
			list.MouseDown += (s, e) => list.DoDragDrop(list.SelectedItem, DragDropEffects.Copy);

			// Enter sets the typed number as the selected channel's Value
			entry.SetBounds(170, 80, 150, 20);
			entry.KeyDown += OnEntryKeyDown;

			Controls.AddRange(new Control[] { indicator, list, entry });
			Shown += (s, e) => indicator.Connect();
			FormClosing += (s, e) => indicator.Disconnect();
		}

		private void OnEntryKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter)
				return;

			double number;
			channels[list.SelectedIndex].Value = double.TryParse(entry.Text, out number) ? new CyveDex.Values.Double(number) : Values.TypeMismatch;
			e.SuppressKeyPress = true;
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
