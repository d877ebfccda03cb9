using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;

namespace GPS
{
	/// <summary>
	/// Defines a text box for inputting and validating
	/// coordinates in different coordinate systems.
	/// </summary>
	class CoordinateBox : TextBox
	{
		/// <summary>
		/// Defines the different available coordinate systems.
		/// </summary>
		public enum CoordinateSystem { None = -1, DegreeDecimalMinutes, DegreeMinuteSecond, DecimalDegrees, UTM }
		/// <summary>
		/// Defines latitude or longitude as coordinate types.
		/// </summary>
		public enum CoordinateType { LATITUDE, LONGITUDE }
		/// <summary>
		/// Represents the data in the degree decimal minutes coordinate system.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public struct DecimalMinutesData
		{
			/// <summary>
			/// Degree part of the GPS coordinate.
			/// </summary>
			public int degree;
			/// <summary>
			/// Minute part of the GPS coordinate.
			/// </summary>
			public int min;
			/// <summary>
			/// Decimal Minute part of the GPS coordinate.
			/// </summary>
			public int decMin;
			/// <summary>
			/// Determines the direction of the GPS coordinate.
			/// </summary>
			public bool posDir;

			/// <summary>
			/// Degree part of the GPS coordinate.
			/// </summary>
			public int Degree { get { return degree; } }
			/// <summary>
			/// Minute part of the GPS coordinate.
			/// </summary>
			public int Min { get { return min; } }
			/// <summary>
			/// Decimal Minute part of the GPS coordinate.
			/// </summary>
			public int DecMin { get { return decMin; } }

			/// <summary>
			/// Returns the quad of the coordinate.
			/// North, south, east or west.
			/// </summary>
			/// <param name="lat">true if latitude, false if longitude</param>
			/// <returns>direction present as a character</returns>
			public char GetQuad(bool lat)
			{
				if (lat)
				{
					if (posDir)
						return 'N';
					else
						return 'S';
				}
				else
				{
					if (posDir)
						return 'E';
					else
						return 'W';
				}
			}

			/// <summary>
			/// Constructs a DecimalMinutesData object.
			/// </summary>
			/// <param name="degree">Degree part of the GPS coordinate.</param>
			/// <param name="min">Minute part of the GPS coordinate.</param>
			/// <param name="decMin">Decimal Minute part of the GPS coordinate.</param>
			/// <param name="posDir">Determines the direction of the GPS coordinate.</param>
			public DecimalMinutesData(int degree, int min, int decMin, bool posDir)
			{
				this.degree = degree;
				this.min = min;
				this.decMin = decMin;
				this.posDir = posDir;
			}
		}
		/// <summary>
		/// Defines the methods and fields that a 
		/// class needs to implement to be a valid coordinate converter.
		/// </summary>
		public interface ICoordinateConverter
		{
			/// <summary>
			/// Defines the direction of the coordinate converter (latitude or longitude).
			/// </summary>
			CoordinateType Direction { get; set; }
			/// <summary>
			/// Validates an input string.
			/// </summary>
			/// <param name="str">string to validate</param>
			/// <returns>true if string is valid, false otherwise</returns>
			bool Validate(string str);
			/// <summary>
			/// Returns the internal value as a tuple of integers.
			/// </summary>
			/// <param name="degree">degree part</param>
			/// <param name="min">minute part</param>
			/// <param name="decMin">decimal minute part</param>
			/// <param name="posDir">true if direction is positive, false otherwise</param>
			bool GetValue(out int degree, out int min, out int decMin, out bool posDir);
			/// <summary>
			/// Sets the value internally.
			/// </summary>
			/// <param name="degree">degree part</param>
			/// <param name="min">minute part</param>
			/// <param name="decMin">decimal minute part</param>
			/// <param name="posDir">true if direction is positive, false otherwise</param>
			bool SetValue(int degree, int min, int decMin, bool posDir);
			/// <summary>
			/// Defines the internal value of the coordinate converter.
			/// Returns a DecimalMinutesData struct.
			/// </summary>
			DecimalMinutesData Value { get; set; }
			/// <summary>
			/// Returns the string representation of the internal value.
			/// </summary>
			/// <returns>the string representation</returns>
			string ToString();
		}
		/// <summary>
		/// An internal coordinate converter for the DegreeDecimalMinutes system.
		/// </summary>
		private class DegreeDecimalMinutesConv : ICoordinateConverter
		{
			private DecimalMinutesData data;
			private bool valid;
			private string[] masks = new string[]
			{
				@"(\d+)\s*[ °]\s*(\d+)[,\.](\d+)\s*[ ']?\s*([NS])",
				@"(\d+)\s*[ °]\s*(\d+)[,\.](\d+)\s*[ ']?\s*([EW])"
			};

			/// <summary>
			/// Defines the direction of the coordinate converter (latitude or longitude).
			/// </summary>
			public CoordinateType Direction { get; set; }

			private bool Validate(int degree, int min, int decMin)
			{
				return (degree <= (Direction == CoordinateType.LONGITUDE ? 180 : 90) && degree >= 0 && min < 60 && min >= 0 && decMin < 10000 && decMin >= 0);
			}

			private bool Validate(DecimalMinutesData d)
			{
				return Validate(d.degree, d.min, d.decMin);
			}
			/// <summary>
			/// Defines the internal value of the coordinate converter.
			/// Returns a DecimalMinutesData struct.
			/// </summary>
			public DecimalMinutesData Value
			{
				get
				{
					return data;
				}
				set
				{
					SetValue(value.degree, value.min, value.decMin, value.posDir);
				}
			}
			/// <summary>
			/// Validates an input string.
			/// </summary>
			/// <param name="str">string to validate</param>
			/// <returns>true if string is valid, false otherwise</returns>
			public bool Validate(string str)
			{
				valid = false;
				Regex r = new Regex(masks[(int)Direction]);
				var m = r.Match(str);
				if (m.Success)
				{
					if (!int.TryParse(m.Groups[1].Value, out data.degree))
						return false;
					if (!int.TryParse(m.Groups[2].Value, out data.min))
						return false;
					if (!int.TryParse(m.Groups[3].Value.PadRight(4, '0'), out data.decMin))
						return false;
					char z = m.Groups[4].Value[0];
					if (Direction == CoordinateType.LATITUDE)
					{
						if (z == 'N')
							data.posDir = true;
						else if (z == 'S')
							data.posDir = false;
						else
							return false;
					}
					else
					{
						if (z == 'E')
							data.posDir = true;
						else if (z == 'W')
							data.posDir = false;
						else
							return false;
					}

					if (!Validate(data))
						return false;
					valid = true;
					return true;
				}
				return false;
			}
			/// <summary>
			/// Returns the string representation of the internal value.
			/// </summary>
			/// <returns>the string representation</returns>
			public override string ToString()
			{
				return string.Format("{0:D}° {1:D}{2}{3:D4}'{4}", data.degree, data.min, global::System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, data.decMin, data.GetQuad(Direction == CoordinateType.LATITUDE));
			}
			/// <summary>
			/// Returns the internal value as a tuple of integers.
			/// </summary>
			/// <param name="degree">degree part</param>
			/// <param name="min">minute part</param>
			/// <param name="decMin">decimal minute part</param>
			/// <param name="posDir">true if direction is positive, false otherwise</param>
			public bool GetValue(out int degree, out int min, out int decMin, out bool posDir)
			{
				degree = data.degree;
				min = data.min;
				decMin = data.decMin;
				posDir = data.posDir;
				return valid;
			}
			/// <summary>
			/// Sets the value internally.
			/// </summary>
			/// <param name="degree">degree part</param>
			/// <param name="min">minute part</param>
			/// <param name="decMin">decimal minute part</param>
			/// <param name="posDir">true if direction is positive, false otherwise</param>
			public bool SetValue(int degree, int min, int decMin, bool posDir)
			{
				if (Validate(degree, min, decMin))
				{
					data.degree = degree;
					data.min = min;
					data.decMin = decMin;
					data.posDir = posDir;
					return true;
				}
				return false;
			}
		}

		private CoordinateType direction;
		private DecimalMinutesData currentValue;
		private CoordinateSystem currentSystem = CoordinateSystem.None;
		private Dictionary<CoordinateSystem, ICoordinateConverter> converters = new Dictionary<CoordinateSystem, ICoordinateConverter>();

		/// <summary>
		/// Constructs a new Coordinate Box.
		/// </summary>
		public CoordinateBox()
			: this(CoordinateSystem.DegreeDecimalMinutes)
		{
		}
		/// <summary>
		/// Constructs a new Coordinate Box with the given coordinate system.
		/// </summary>
		/// <param name="system">coordinate system to base upon</param>
		public CoordinateBox(CoordinateSystem system)
		{
			this.Validating += new global::System.ComponentModel.CancelEventHandler(text_validating);
			if (DesignMode)
				this.TextChanged += CoordinateBox_TextChanged;
			converters.Add(CoordinateSystem.DegreeDecimalMinutes, new DegreeDecimalMinutesConv());
			this.CausesValidation = true;
			UpdateSystem(system);
		}

		private void CoordinateBox_TextChanged(object sender, EventArgs e)
		{
			text_validating(this.Text, new global::System.ComponentModel.CancelEventArgs());
		}

		/// <summary>
		/// Determines the coordinate system of the coordinate box.
		/// </summary>
		public CoordinateSystem System
		{
			get
			{
				return currentSystem;
			}
			set
			{
				UpdateSystem(value);
			}
		}

		/// <summary>
		/// Determines the type of the coordinate (latitude or longitude).
		/// </summary>
		public CoordinateType Type
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
				updateText();
			}
		}
		/// <summary>
		/// Determines the value in the degree decimal minutes coordinate system.
		/// </summary>
		public DecimalMinutesData Value
		{
			get
			{
				return currentValue;
			}
			set
			{
				currentValue = value;
				updateText();
			}
		}
		private void updateText()
		{
			if (converters.ContainsKey(currentSystem))
			{
				converters[currentSystem].Direction = direction;
				converters[currentSystem].Value = currentValue;
				this.CausesValidation = false;
				this.Text = converters[currentSystem].ToString();
				this.CausesValidation = true;
			}
		}
		private void UpdateSystem(CoordinateSystem system)
		{
			if (currentSystem == system)
				return;
			if (converters.ContainsKey(currentSystem))
			{
				currentValue = converters[currentSystem].Value;
			}
			currentSystem = system;
			updateText();
		}
		private void text_validating(object sender, global::System.ComponentModel.CancelEventArgs e)
		{
			var tb = (TextBox)sender;
			if (converters.ContainsKey(currentSystem))
			{
				var conv = converters[currentSystem];
				if (conv.Validate(tb.Text))
				{
					currentValue = conv.Value;
					this.CausesValidation = false;
					tb.Text = conv.ToString();
					this.CausesValidation = true;
				}
				else
					e.Cancel = true;
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				updateText();
				return;
			}
			base.OnKeyDown(e);
		}
	}
}
