namespace CyveDex.Values
{
	/// <summary>
	/// A value carried by a CyveDex Channel
	/// </summary>
	public abstract class Value
	{
		/// <summary>
		/// Returns 0 when other is of the same kind and holds the same content
		/// </summary>
		public abstract int CompareTo(Value other);

		/// <summary>
		/// Returns the value as a number
		/// </summary>
		public abstract double ToDouble();
	}

	/// <summary>
	/// A numeric Value
	/// </summary>
	public class Double : Value
	{
		private double	value;		// the number

		public Double(double value)
		{
			this.value = value;
		}

		public override int CompareTo(Value other)
		{
			Double dbl = other as Double;
			return (dbl == null) ? 1 : value.CompareTo(dbl.value);
		}

		public override double ToDouble()
		{
			return value;
		}
	}

	/// <summary>
	/// An error Value, which has no number
	/// </summary>
	public class Error : Value
	{
		private string	name;		// the kind of error

		public Error(string name)
		{
			this.name = name;
		}

		public override int CompareTo(Value other)
		{
			Error err = other as Error;
			return (err == null) ? -1 : string.CompareOrdinal(name, err.name);
		}

		public override double ToDouble()
		{
			return double.NaN;
		}
	}

	/// <summary>
	/// The common Values
	/// </summary>
	public static class Values
	{
		public static readonly Value Zero = new Double(0.0);
		public static readonly Value TypeMismatch = new Error("TypeMismatch");
	}
}
