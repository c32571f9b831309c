using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

using CyveDex;
using CyveDex.Channels;
using CyveDex.Controls;
using CyveDex.GUI;
using CyveDex.Values;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IndicatorTests
{
	/// <summary>
	/// A channel of the tests' own, as a host program would hand one in
	/// </summary>
	class TestChannel : IInfoChannel
	{
		private Value	value = Values.Zero;
		private string	description;

		public event ValueChangedEventHandler		ValueChanged;
		public event PropertyChangedEventHandler	PropertyChanged;

		public string ToolTip { get; set; }

		public Value Value
		{
			get { return value; }
			set { this.value = value; ValueChanged?.Invoke(this, value); }
		}

		public string Description
		{
			get { return description; }
			set { description = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Description")); }
		}
	}

	public class IndicatorTests
	{
		static Value Num(double d) => new CyveDex.Values.Double(d);

		static Bitmap Paint(Indicator ind)
		{
			Bitmap bmp = new Bitmap(ind.Width, ind.Height);
			ind.DrawToBitmap(bmp, ind.ClientRectangle);
			return bmp;
		}

		/// <summary>
		/// Paints the control and checks the colours it drew with
		/// </summary>
		static void AssertColours(Indicator ind, Color back, Color border)
		{
			using (Bitmap bmp = Paint(ind))
			{
				Assert.Equal(back.ToArgb(), bmp.GetPixel(ind.Width / 2, 8).ToArgb());
				Assert.Equal(border.ToArgb(), bmp.GetPixel(ind.Width / 2, 1).ToArgb());
			}
			Assert.Equal(back, ind.CurrentBackColor);
			Assert.Equal(border, ind.CurrentBorderColor);
		}

		static void Raise(Indicator ind, string method, DragEventArgs e)
		{
			typeof(System.Windows.Forms.Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ind, new object[] { e });
		}

		[Fact]
		public void ColourFollowsTheFirstMatchingEnabledState()
		{
			Indicator ind = new Indicator { BackColor = Color.White, BorderColor = Color.Gray };
			AssertColours(ind, Color.Red, Color.Red);

			ind.States.AddRange(new[]
			{
				new State(Color.Green) { SingleValueType = false, RangeMinimum = 10, RangeMaximum = 20, BorderColor = Color.Navy },
				new State(Color.Blue) { SingleValue = 15 },
				new State(Color.Yellow) { SingleValueType = false, RangeMinimum = 20, RangeMaximum = 30, Enabled = false },
			});

			ind.Value = 10.0;
			AssertColours(ind, Color.Green, Color.Navy);
			ind.Value = 15.0;
			AssertColours(ind, Color.Green, Color.Navy);
			ind.Value = 20.0;
			AssertColours(ind, Color.White, Color.Gray);
			ind.Value = 0.0;
			ind.Value = "0";
			AssertColours(ind, Color.White, Color.Gray);
		}

		[Fact]
		public void RoundedShapeClipsItsCornersAfterAResize()
		{
			Indicator ind = new Indicator { Size = new Size(80, 80) };
			Assert.False(ind.Region.IsVisible(79, 79));
			Assert.True(ind.Region.IsVisible(79, 40));
			ind.Shape = Shapes.Square;
			Assert.Null(ind.Region);
		}

		[Fact]
		public void ChannelDrivesValueAndFormat()
		{
			TestChannel chan = new TestChannel { Value = Num(5), Description = "Tank", ToolTip = "Level" };
			Indicator ind = new Indicator { BackColor = Color.White };
			ind.States.AddState(Color.Green);
			ind.States[1].SingleValue = 5;

			ind.SourceChannel = chan;
			Assert.Equal("Tank", ind.Text);
			Assert.Equal("Level", ind.ToolTipText);
			AssertColours(ind, Color.Green, Color.Green);
			chan.Value = Values.TypeMismatch;
			AssertColours(ind, Color.White, Color.Black);

			chan.Description = "Pump";
			Assert.Equal("Pump", ind.Text);
			ind.UseSourceFormat = false;
			chan.Description = "Valve";
			Assert.Equal("Pump", ind.Text);

			TestChannel other = new TestChannel();
			ind.SourceChannel = other;
			chan.Value = Num(5);
			Assert.Same(other.Value, ind.Value);
		}

		[Fact]
		public void ValueFromAnotherThreadRedrawsOnTheControlsThread()
		{
			TestChannel chan = new TestChannel();
			Indicator ind = new Indicator { SourceChannel = chan };
			ind.CreateControl();
			int uiThread = System.Threading.Thread.CurrentThread.ManagedThreadId, redrawnOn = 0;
			ind.Invalidated += (s, e) => redrawnOn = System.Threading.Thread.CurrentThread.ManagedThreadId;

			System.Threading.Tasks.Task.Run(() => chan.Value = Num(5)).Wait();
			Application.DoEvents();
			Assert.Equal(uiThread, redrawnOn);
		}

		[Fact]
		public void SourceIsResolvedByNameThroughObjectSearch()
		{
			TestChannel chan = new TestChannel();
			Indicator ind = new Indicator();
			ind.ObjectSearch += name => name == "Tank" ? chan : null;

			ind.Source = "Tank";
			Assert.Same(chan, ind.SourceChannel);
			ind.Disconnect();
			Assert.Null(ind.SourceChannel);
			ind.Connect();
			Assert.Same(chan, ind.SourceChannel);
			ind.Source = "Nothing";
			Assert.Null(ind.SourceChannel);
		}

		[Fact]
		public void DroppedTextBecomesTheSource()
		{
			TestChannel chan = new TestChannel();
			Indicator ind = new Indicator { AllowDrop = true };
			ind.ObjectSearch += name => name == "Tank" ? chan : null;

			DragEventArgs file = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "Tank" }), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
			Raise(ind, "OnDragEnter", file);
			Raise(ind, "OnDragDrop", file);
			Assert.Equal(DragDropEffects.None, file.Effect);
			Assert.Equal("", ind.Source);

			DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "Tank"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Raise(ind, "OnDragEnter", text);
			Raise(ind, "OnDragDrop", text);
			Assert.Equal(DragDropEffects.Copy, text.Effect);
			Assert.Same(chan, ind.SourceChannel);
		}

		[Fact]
		public void EditedStatesRedrawAndReportChanges()
		{
			Indicator ind = new Indicator();
			ind.CreateControl();
			bool redrawn = false;
			List<string> changed = new List<string>();
			ind.Invalidated += (s, e) => redrawn = true;
			ind.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

			ind.States[0].BackColor = Color.Blue;
			Assert.True(redrawn);
			AssertColours(ind, Color.Blue, Color.Red);

			redrawn = false;
			ind.States.AddRange(new[] { new State(Color.Green) { SingleValue = 5 } });
			Assert.True(redrawn);
			ind.Value = 5.0;
			ind.Source = "Tank";
			ind.Text = "Level";
			AssertColours(ind, Color.Green, Color.Green);
			Assert.Equal(new[] { "BackColor", "Item[]", "Value", "Source", "Text" }, changed.Where(n => n != "SourceChannel"));
		}

		[Fact]
		public void DesignerWritesStatesOnlyOnceChanged()
		{
			Indicator ind = new Indicator();
			PropertyDescriptor states = TypeDescriptor.GetProperties(ind)["States"];
			Assert.False(states.ShouldSerializeValue(ind));
			ind.States[0].SingleValue = 5;
			Assert.True(states.ShouldSerializeValue(ind));
			ind.States[0].SingleValue = 0;
			ind.States.AddState(Color.Green);
			Assert.True(states.ShouldSerializeValue(ind));

			InstanceDescriptor desc = (InstanceDescriptor) TypeDescriptor.GetConverter(ind.States).ConvertTo(ind.States, typeof(InstanceDescriptor));
			StateCollection copy = (StateCollection) desc.Invoke();
			Assert.Equal(ind.States.Cast<State>(), copy.Cast<State>());

			InstanceDescriptor stateDesc = (InstanceDescriptor) TypeDescriptor.GetConverter(ind.States[1]).ConvertTo(ind.States[1], typeof(InstanceDescriptor));
			Assert.False(stateDesc.IsComplete);
			Assert.IsType<State>(stateDesc.Invoke());
		}

		[Fact]
		public void UnlicensedControlRunsInDemoMode()
		{
			Indicator ind = new Indicator();
			License lic;
			Assert.True(LicenseManager.IsValid(typeof(Indicator), ind, out lic));
			Assert.Equal("None", lic.LicenseKey);
			Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Indicator), ind));
			using (Bitmap bmp = Paint(ind))		// the demo mark, white on the default red
				Assert.Contains(Color.White.ToArgb(), Enumerable.Range(0, 40 * 40).Select(i => bmp.GetPixel(i % 40, i / 40).ToArgb()));
		}

		[Fact]
		public void DesignerAsksForTheKeyAndStoresIt()
		{
			const string subKey = @"SOFTWARE\ZENLETRA Dordano\CyveDex.Controls.Indicator";
			Registry.LocalMachine.DeleteSubKeyTree(subKey, false);
			DesigntimeLicenseContext design = new DesigntimeLicenseContext();
			string asked = null;
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				LicenceForm frm = Application.OpenForms.OfType<LicenceForm>().FirstOrDefault();
				if (frm == null)
					return;
				timer.Stop();
				asked = frm.Controls.OfType<Label>().Single().Text;
				frm.Controls.OfType<TextBox>().Single().Text = "not-a-key";
				((Button) frm.AcceptButton).PerformClick();
			};
			timer.Start();
			try
			{
				License lic = new Indicator.LicenseProvider().GetLicense(design, typeof(Indicator), null, true);
				Assert.Equal("None", lic.LicenseKey);
				Assert.Contains("CyveDex.Controls.Indicator", asked);
				Hashtable saved = (Hashtable) typeof(DesigntimeLicenseContext).GetField("savedLicenseKeys", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(design);
				Assert.Equal("not-a-key", saved[typeof(Indicator).AssemblyQualifiedName]);
				Assert.Equal("not-a-key", Registry.LocalMachine.OpenSubKey(subKey).GetValue("RegKey"));
			}
			finally
			{
				timer.Dispose();
				Registry.LocalMachine.DeleteSubKeyTree(subKey, false);
			}
		}
	}
}
