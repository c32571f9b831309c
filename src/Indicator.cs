using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Microsoft.Win32;

using CyveDex;
using CyveDex.GUI;
using CyveDex.Values;
using CyveDex.Channels;

namespace CyveDex.Controls
{
	/// <summary>
	/// A Control used to display the value of CyveDex Channels
	/// </summary>
	[LicenseProvider(typeof(Indicator.LicenseProvider))]
	[DefaultProperty("Value")]	
	[
	ToolboxBitmap(typeof(Controls.Indicator))
	]
	public class Indicator : CyveDex.Control
	{
        #region LicenceProvider
        public class LicenseProvider : System.ComponentModel.LicenseProvider
        {            
            private class License : System.ComponentModel.License
            {
                private string key;
                public License(string key)
                {
                    this.key = key;
                }

                public override string LicenseKey { get { return key;}}

                public override void Dispose() {}
            }

            /// <summary>
            /// Returns null when there is no context. At design time the key is read from the
            /// registry, and the user is asked for it if it is missing or not recognised. The
            /// result is saved in the context so that at run time the key is read from there
            /// instead.
            /// </summary>
            public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
            {
                License lic = null;

                if (context != null)
                {
                    string key = null;
                    if (context.UsageMode == LicenseUsageMode.Designtime)
                    {
                        RegistryKey SubKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZENLETRA Dordano\" + type.FullName);

                        if (null != SubKey)
                        {
                            key = SubKey.GetValue("RegKey") as string;
                        }

                        // If no key or wrong then show entry form
                        if (key == null || (key != "REG_KEY_PLACEHOLDER_1" && key != "REG_KEY_PLACEHOLDER_2"))
                        {
                            CyveDex.LicenceForm frm = new CyveDex.LicenceForm(type.FullName);
                            frm.ShowDialog();

                            SubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZENLETRA Dordano\" + type.FullName);

                            if (null != SubKey)
                            {
                                key = SubKey.GetValue("RegKey") as string;
                            }
                        }

                        if (key != null && (key == "REG_KEY_PLACEHOLDER_1" || key == "REG_KEY_PLACEHOLDER_2"))
                            key = "{LICENSE_KEY_PLACEHOLDER}";

                        // Save key in context
                        context.SetSavedLicenseKey(typeof(Controls.Indicator), key);
                    }
                         
                    // At run time no key has been read yet, so the one saved at design time is
                    // used.
                    if (key == null)
                    {
                        // Get key from context
                        key = context.GetSavedLicenseKey(typeof(Controls.Indicator), null);
                    }

                    // If key is ok, create private license class
                    if (key == "{LICENSE_KEY_PLACEHOLDER}")
                    {
                        lic = new License("Run");
                    }
                    else
                    {
                        // An unrecognised key throws only at run time and only when exceptions are
                        // allowed; otherwise a "None" licence is returned, which puts the control
                        // into demo mode.
                        if (allowExceptions && (context.UsageMode != LicenseUsageMode.Designtime))
                        {
                            throw new LicenseException(type, instance, type.FullName + ": Invalid Licence Key - Please contact www.vendor.example");
                        }
                        else
                        {
                            lic = new License("None");
                        }
                    }
                }
                return lic;
            }
        }
        #endregion

		private License							license = null;			// the license

		private StateCollection					states;					// Collection of States
		private object							value;					// Current Value
		private IChannel						sourceChannel;			// Source
		private string							source;					// Source
		private bool							useSourceFormat;		// True if the control should use the format of the source object
		private string							text;
		private StringFormat					stringFormat;
		private bool							demoMode;
		private Color							lastBackColor;
		private Color							lastBorderColor;
		private CyveDex.Values.Value			krtValue;

		// Event Handlers
		private CyveDex.Channels.ValueChangedEventHandler	srcHdlr;
		private PropertyChangedEventHandler						srcPropertyHdlr;
		private PropertyChangedEventHandler						propertyHdlr;
		private CyveDex.ObjectSearchEventHandler				searchHdlr;

		private System.ComponentModel.Container	components = null;

		/// <summary>
		/// Constructor checks the licence and sets up the defaults
		/// </summary>
		public Indicator()
		{
			InitializeComponent();

			// Run in demo mode unless a valid runtime licence is found
			demoMode = !LicenseManager.IsValid(GetType(), this, out license) || license.LicenseKey != "Run";

			stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Alignment = StringAlignment.Center;

			lastBackColor = Color.Empty;
			lastBorderColor = Color.Empty;
			krtValue = CyveDex.Values.Values.Zero;
			value = 0;
			sourceChannel = null;
			source = "";
			useSourceFormat = true;
			text = "";

			srcHdlr = new CyveDex.Channels.ValueChangedEventHandler(OnValueChanged);
			srcPropertyHdlr = new PropertyChangedEventHandler(OnSourcePropertyChanged);

			// Set through the property so the base class applies the shape, matching the
			// DefaultValue declared on Shape.
			Shape = Shapes.RoundedSquare;

			states = new StateCollection();
			propertyHdlr = new PropertyChangedEventHandler(OnChildPropertyChanged);
			searchHdlr = new CyveDex.ObjectSearchEventHandler(OnObjectSearch);
			states.PropertyChanged += propertyHdlr;
			states.ObjectSearch += searchHdlr;
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The licence is released whether or not disposing is true.
			if (license != null)
			{
				license.Dispose();
				license = null;
			}

			if (disposing && components != null)
				components.Dispose();
			if (disposing)
				stringFormat.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Name = "Indicator";
			this.Size = new Size(40, 40);
		}

		#region Serialisation
		
		/// <summary>
		/// Gets or sets the Shape of the control
		/// </summary>
		[
		DescriptionAttribute("Gets or sets the Shape of the control"), 
		CategoryAttribute("Control"),	
		DefaultValue(Shapes.RoundedSquare)
		]
		public override Shapes Shape
		{
			get	{ return base.Shape;}
			set { base.Shape = value; }
		}

		/// <summary>
		/// Gets the Background Color that corresponds to the current Value
		/// </summary>
		[
		DescriptionAttribute("Gets the Background Color that corresponds to the current Value"),
		CategoryAttribute("Indicator")
		]
		public Color CurrentBackColor
		{
			get 
			{ 
				return (lastBackColor.IsEmpty) ? BackColor : lastBackColor;
			}
		}

		/// <summary>
		/// Gets the Border Color that corresponds to the current Value
		/// </summary>
		[
		DescriptionAttribute("Gets the Border Color that corresponds to the current Value"),
		CategoryAttribute("Indicator")
		]
		public Color CurrentBorderColor
		{
			get 
			{ 
				return (lastBorderColor.IsEmpty) ? BorderColor : lastBorderColor;
			}
		}

		/// <summary>
		/// Gets or sets the current Value
		/// </summary>
		[
		CategoryAttribute("Indicator"),
		DefaultValue(0),
		DescriptionAttribute("Gets or sets the current Value")
		]
		public object Value
		{
			get { return value;				}
			set 
			{ 
				// This is a reference comparison on object, not a value comparison. The conversion
				// below turns only CyveDex Double values or boxed doubles into numbers; anything
				// else becomes TypeMismatch, and Repaint then falls back to the control's own
				// colours.
				if (this.value != value)
				{
					this.value = value;
					CyveDex.Values.Value val = value as CyveDex.Values.Double;
					if (val == null)
						if (value is double)
							val = new CyveDex.Values.Double((double) value);

					if (val == null)
						val = CyveDex.Values.Values.TypeMismatch;

					// A redraw is queued only when the converted value actually differs from the
					// last one, but the Value property change is still raised whenever the
					// assigned object differs.
					if (val.CompareTo(krtValue) != 0)
					{
						krtValue = val;
						AddToQueue(false); 
					}

					OnPropertyChanged("Value"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the object that is the Source of the indicator's value
		/// </summary>
		[
		CategoryAttribute("Indicator"),
		DescriptionAttribute("Gets or sets the object that is the Source of the indicator's value")
		]
		public CyveDex.Channels.IChannel SourceChannel
		{
			get { return sourceChannel;		}
			set 
			{ 
				if (sourceChannel != value)
				{
					// The handlers are removed from the old channel before it is replaced, so a
					// channel that is no longer the source cannot keep updating this control.
					if (sourceChannel != null)
					{
						sourceChannel.ValueChanged -= srcHdlr;			// Stop listening for events
						sourceChannel.PropertyChanged -= srcPropertyHdlr;			
					}
					
					sourceChannel = value;

					if (sourceChannel != null)
					{
						sourceChannel.ValueChanged += srcHdlr;
						sourceChannel.PropertyChanged += srcPropertyHdlr;
						// Pull the channel's current value straight away rather than waiting for
						// its next ValueChanged event.
						this.Value = this.sourceChannel.Value;
						SetFormat();						
					}
	
					OnPropertyChanged("SourceChannel");
				}
			}
		}

        /// <summary>
        /// To prevent designer from persisting this property (from the associated Source string)
        /// </summary>
        private bool ShouldSerializeSourceChannel()
        {
            // Only the Source name is persisted; the channel object is found again from that name
            // when the control connects.
            return false;
        }

		/// <summary>
		/// Gets or sets the name of the object to be the Source
		/// </summary>
		[
		CategoryAttribute("Indicator"),
		DefaultValue(""),
		DescriptionAttribute("Gets or sets the name of the object to be the Source")
		]
		public string Source
		{
			get { return source;		}
			set 
			{
				if (source != value)
				{
					source = value;
					OnPropertyChanged("Source");
				}
			
				// The name is resolved again on every assignment, even when it is unchanged, so
				// setting the same name retries the lookup. A name that does not resolve leaves
				// SourceChannel null.
				SourceChannel = OnObjectSearch(source) as CyveDex.Channels.IChannel;
			}
		}

		/// <summary>
		/// Gets or sets a collection of State objects that define color/value correspondance
		/// </summary>
		[
		Category("Indicator"),
		Description("Gets or sets a collection of State objects that define color/value correspondance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public StateCollection States
		{
			get { return this.states;	}
			set 
			{ 
				if (states != null)
				{
					// Remove Event Handlers
					states.PropertyChanged -= propertyHdlr;
					states.ObjectSearch -= searchHdlr;
				}
				states = value; 
				// A null collection is accepted here; Connect and Disconnect check for it.
				if (states != null)
				{
					// Add event handlers
					states.PropertyChanged += propertyHdlr;
					states.ObjectSearch += searchHdlr;
				}
				OnPropertyChanged("States"); 
			}
		}
	
		/// <summary>
		/// To prevent designer from persisting the States collection if contains only the default state
		/// </summary>
		private bool ShouldSerializeStates()
		{
			// The constructor always adds one red State, so a collection that still holds only
			// that State does not need to be written out.
			return (!states.IsDefaultState());
		}

		/// <summary>
		/// True if the Indicator updates its Format from the Source
		/// </summary>
		[
		Category("Indicator"),
		DefaultValue(true),
		Description("Gets or sets whether the Indicator gets its ToolTip and Text from its Source channel")
		]
		public bool UseSourceFormat
		{
			get { return useSourceFormat;	}
			set 
			{ 
				if (useSourceFormat != value)
				{
					useSourceFormat = value;
					if (useSourceFormat)
						SetFormat();
					OnPropertyChanged("UseSourceFormat"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the Text displayed on the Indicator
		/// </summary>
		[
		Category("Indicator"),
		DefaultValue(""),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true),
		Description("Gets or sets the Text displayed on the Indicator")
		]
		public override string Text
		{
			get
			{ 
				return text;
			}
			set 
			{ 
				if (this.text != value)
				{
					this.text = value;
					this.AddToQueue(false); 
					OnPropertyChanged("Text"); 
				}
			}
		}

		#endregion		

		/// <summary>
		/// The main routine for drawing the control.  Passed a Graphics object to use
		/// </summary>
		protected override void Repaint(bool FullRedraw, Graphics g)
		{
            // Figure out how to draw
            Color clrBack;
            Color clrBorder; 
			// Only numeric values are looked up in the States; any other value, including
			// TypeMismatch, draws with the control's own background and border colours.
			if (krtValue is CyveDex.Values.Double)
			{
				if (!states.FindCurrentColors(krtValue.ToDouble(), out clrBack, out clrBorder) )
				{
					clrBack = BackColor;
					clrBorder = borderColor;
				}
			}
			else
			{
				clrBack = BackColor;
				clrBorder = borderColor;
			}

			CalculateDisplayRectangle(); // calc the display area

            // If redrawing or light colours have changed
			if (FullRedraw || lastBackColor != clrBack || lastBorderColor != clrBorder)
			{
                // fill the background
                Brush brush	= new SolidBrush(clrBack);
                needFullRedraw = false;
                lastBackColor  = clrBack;
                lastBorderColor = clrBorder;
				g.FillRectangle(brush, DisplayRectangle);

				// add border
				DrawBorder(g, clrBorder);

				// If the demo is running draw additional text
                if (demoMode)
                    DrawDemoText(g, DisplayRectangle, clrBack);

				brush.Dispose();
			}

			// The caption is drawn on every repaint, after the background, so it stays on top of
			// any fill done in this pass.
			if (text != "")			// If there's any text to draw
			{
				// Draw the text
				Brush  tbrush = new SolidBrush(this.ForeColor);
				g.DrawString(text, this.Font, tbrush, this.DisplayRectangle, stringFormat);
				tbrush.Dispose();
			}
		}


		/// <summary>
		/// Set the Text and ToolTip based on the source channel
		/// </summary>
		private void SetFormat()
		{
			if (useSourceFormat)
			{
				// This only applies to channels that also implement IInfoChannel; other channels
				// leave the tooltip and caption as they are. A null tooltip or description becomes
				// an empty string, and setting Text here queues a redraw.
				IInfoChannel infoChan = sourceChannel as IInfoChannel;
				if (infoChan != null)
				{
					this.ToolTipText	= infoChan.ToolTip == null ? "" : infoChan.ToolTip;
					this.Text		= infoChan.Description == null ? "" : infoChan.Description;
				}
			}
		}

		/// <summary>
		/// Standard Drag and Drop event handling
		/// </summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			// Only text drops are accepted; the dropped text is treated as a source name and is
			// resolved at once.
			if (AllowDrop && e.Data.GetDataPresent(DataFormats.Text))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
			base.OnDragEnter (e);
		}

		/// <summary>
		/// Standard Drag and Drop event handling
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (AllowDrop && e.Data.GetDataPresent(DataFormats.Text))
				Source = e.Data.GetData(DataFormats.Text).ToString();

			base.OnDragDrop(e);
		}

		/// <summary>
		/// The value of the source channel has changed
		/// </summary>
		private void OnValueChanged(CyveDex.Channels.IChannel sender, CyveDex.Values.Value newValue)
		{
			// Values from the channel are always stored as a boxed double, so the numeric branch
			// of the Value setter is the one that runs.
			Value = newValue.ToDouble();
		}

		/// <summary>
		/// Any property of the source channel has changed
		/// </summary>
		private void OnSourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			SetFormat();
		}

        /// <summary>
        /// Connecting is the act of resolving the Source string
        /// </summary>
        public override void Connect()
        {
			// An empty name leaves any current channel in place; Disconnect is what clears it.
			if (source != "") // Resolve the source name from the string
				SourceChannel = OnObjectSearch(source) as CyveDex.Channels.IChannel;

			if (states != null)
				states.Connect();
        }

        /// <summary>
        /// Disconnecting is the act of setting the Source to NULL to cause it to free up the object
        /// </summary>
        public override void Disconnect()
        {
			if (sourceChannel != null) // If already connected
				SourceChannel = null;

			if (states != null)
                states.Disconnect();
        }
	}

	/// <summary>
	/// A serializable collection of State objects
	/// </summary>
	[
	TypeConverter(typeof(CyveDex.Controls.StateCollection.StateCollConverter))
	]
	public class StateCollection : SubObjectCollection
	{
		/// <summary>
		/// Constructor that adds default State
		/// </summary>
		public StateCollection() : base()
		{
			// Add a solid red value/color correspondence
			AddState(Color.Red);
		}

		/// <summary>
		/// Constructor takes an array of State objects as the Collection content 
		/// </summary>
		public StateCollection(State[] states) : base()
		{
			AddRange(states);
		}

		#region Collection Indexing
		// Indexer 
		[ 
		DefaultValue(null), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public State this[int Index]
		{
			get { return (State) List[Index]; }
			set { if (value != List[Index]) List[Index] = value; }
		}
		#endregion

		/// <summary>
		/// Add a new State object specifying just its color
		/// </summary>
		public void AddState(Color StateColor)
		{
			List.Add(new State(StateColor));
		}

		/// <summary>
		/// Atomic add of a number of State objects to the existing collections members
		/// </summary>
		public void AddRange(State[] newStates)
		{
			for (int i = 0; i < newStates.Length; i++)
				List.Add(newStates[i]);
		}

		/// <summary>
		/// Find the colour corresponding to a value within the State collection
		/// </summary>
		public bool FindCurrentColors(double Value, out Color clrBack, out Color clrBorder)
		{
			// States are tested in collection order and the first match wins, so where States
			// overlap, the one placed earlier in the list takes precedence.
			foreach(State st in this)
			{
				if (st.FindCurrentColors(Value, out clrBack, out clrBorder))
					return true;
			}

			// Empty colors if no State matches
			clrBack = Color.Empty;
			clrBorder = Color.Empty;
			
			return false;
		}

        /// <summary>
        /// Custom converter to load/save text representation
        /// </summary>
        internal class StateCollConverter : ObjectTypeConverter
        {
            /// <summary>
            /// For designer code generation the collection is described as a call to the State[]
            /// constructor. That constructor does not add the default red State, so a reloaded
            /// collection holds exactly the States that were saved.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(InstanceDescriptor)) 
                {
                    StateCollection col = (StateCollection) value;
                    State[] States = new State[col.Count];

                    Type objType = typeof(StateCollection);
                    Type[] ctorParams = new Type[] {typeof(State[]), };
                    ConstructorInfo ctor = objType.GetConstructor(ctorParams);

                    for (int i=0; i < col.Count; i++)
                        States[i] = col[i];

                    object[] paramValues = new object[] {States, };
                    return new InstanceDescriptor(ctor, paramValues);
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }		
	}


    /// <summary>
    /// A State contains information describing a single color/range correlation
    /// </summary>
    [
    DefaultPropertyAttribute("BackColor"),
    TypeConverter(typeof(ObjectTypeConverter))
    ]	
    public class State : SubObjectBase
    {
		private Color	backColor;		// Background Color
		private Color	borderColor;	// Border Color
        private bool    enabled;        // Enabled
        private double  rangeMinimum;   // Minimum of Range
        private double  rangeMaximum;   // Maximum of Range
        private double  value;          // Single value
		private bool	singleValueType;// Type of State

		/// <summary>
		/// Constructor defaults
		/// </summary>
		public State() : base()
		{
			Initialise(Color.Red);
		}

		/// <summary>
		/// Constructor just requires the color to be specified
		/// </summary>
		public State(Color StateColor) : base()
		{
			Initialise(StateColor);
		}

		/// <summary>
		/// Main initialisation
		/// </summary>
		private void Initialise(Color Clr)
		{
			// A new State is red for both colours and is a single value State matching 0, which is
			// what the ShouldSerialize and Reset methods for the colours assume.
			backColor = Clr;
			borderColor = Clr;
			enabled = true;
			rangeMinimum = 0.0;
			rangeMaximum = 100.0;
			value = 0.0;
			singleValueType = true;
		}

		/// <summary>
		/// Gets or sets the Back Color associated with this State's value(s)
		/// </summary>
		[
		Description("Gets or sets the Back Color associated with this State's value(s)"),
		Category("State")
		]
		public Color BackColor
		{
			get{ return backColor;}
			set 
			{ 
				if (backColor != value)
				{
					backColor = value; 
					OnPropertyChanged("BackColor"); 
				}
			}
		}

        /// <summary>
        /// Will cause serialisation if anything is different from "Red"
        /// </summary>
        private bool ShouldSerializeBackColor()
        {
            return backColor != Color.Red;
        }

        /// <summary>
        /// Will cause default serialisation (invisibility) when called by the designer
        /// </summary>
        public void ResetBackColor()
        {
            backColor = Color.Red;
        }

		/// <summary>
		/// Gets or sets the Border Color associated with this State's value(s)
		/// </summary>
		[
		Description("Gets or sets the Border Color associated with this State's value(s)"),
		Category("State")
		]
		public Color BorderColor
		{
			get{ return borderColor;}
			set
			{ 
				if (borderColor != value)
				{
					borderColor = value; 
					OnPropertyChanged("BorderColor"); 
				}
			}
		}

        /// <summary>
        /// Will cause serialisation if anything is different from "Red"
        /// </summary>
        private bool ShouldSerializeBorderColor()
        {
            return borderColor != Color.Red;
        }

        /// <summary>
        /// Will cause default serialisation (invisibility) when called by the designer
        /// </summary>
        public void ResetBorderColor()
        {
            borderColor = Color.Red;
        }

        /// <summary>
        /// Gets or sets whether the State is enabled
        /// </summary>
        [
        DefaultValue(true), 
        Category("State"),
        Description("Gets or sets whether the State is enabled")
        ]
        public bool Enabled
        {
            get{ return enabled; }
            set 
            { 
                if (enabled != value)
                {
                    enabled = value; 
                    OnPropertyChanged("Enabled"); 
                }
            }
        }

		/// <summary>
		/// Gets or sets the minimum value included in a range
		/// </summary>
		[
		Description("Gets or sets the minimum value included in a range"),
		DefaultValue(0.0),
		Category("State"),
		]
		public double RangeMinimum
		{
			get{ return rangeMinimum;}
			set 
			{ 
				if (rangeMinimum != value)
				{
					rangeMinimum = value; 
					OnPropertyChanged("RangeMinimum"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum value in a range
		/// </summary>
		[
		Description("Gets or sets the maximum value in a range"),
		DefaultValue(100.0),
		Category("State"),
		]
		public double RangeMaximum
		{
			get{ return rangeMaximum;}
			set 
			{ 
				if (rangeMaximum != value)
				{
					rangeMaximum = value; 
					OnPropertyChanged("RangeMaximum"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the exact value to match for a single value State.
		/// </summary>
		[
		Description("Gets or sets the exact value to match for a single value State."),
		DefaultValue(0.0),
		Category("State")
		]
		public double SingleValue
		{
			get{ return value;}
			set
			{ 
				if (this.value != value)
				{
					this.value = value; 
					OnPropertyChanged("SingleValue"); 
				}
			}
		}
		/// <summary>
		/// Gets or sets the type of state.
		/// </summary>
		[
		DefaultValue(true), 
		Description("Gets or sets the type of state."),
		Category("State")
		]
		public bool SingleValueType
		{
			get{ return singleValueType;}
			set 
			{ 
				if (singleValueType != value)
				{
					singleValueType = value; 
					OnPropertyChanged("SingleValueType"); 
				}
			}
		}

		/// <summary>
		/// Determine if the given value falls into this State's Range or matches its Value
		/// </summary>
		public bool FindCurrentColors(double Value, out Color clrBack, out Color clrBorder)
		{
			if (enabled)
			{
				if (singleValueType) // This is a value based State
				{
					// Single value States use exact double equality, so a value that is only close
					// (for example 49.999999 against 50) does not match.
					if (Value == this.value)
					{
						clrBack	  = (this.backColor);
						clrBorder = (this.borderColor);
						return true;
					}
				}
				else // this is a Range State
				{
					if (Value >= rangeMinimum && Value < rangeMaximum)
					{
						clrBack = backColor;
						clrBorder = borderColor;
						return true;
					}
				}
			}			
			// Empty colors if State is Disabled or the value falls outside the range
			clrBack = Color.Empty;
			clrBorder = Color.Empty;			
			return false;
		}
    }
}
