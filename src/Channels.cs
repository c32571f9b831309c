using System.ComponentModel;
using CyveDex.Values;

namespace CyveDex.Channels
{
	/// <summary>
	/// Raised by a Channel when its Value changes
	/// </summary>
	public delegate void ValueChangedEventHandler(IChannel sender, Value newValue);

	/// <summary>
	/// A source of Values, provided by the host program
	/// </summary>
	public interface IChannel
	{
		Value Value { get; }
		event ValueChangedEventHandler ValueChanged;
		event PropertyChangedEventHandler PropertyChanged;
	}

	/// <summary>
	/// A Channel that also describes itself
	/// </summary>
	public interface IInfoChannel : IChannel
	{
		string ToolTip { get; }
		string Description { get; }
	}
}
