using System;

/// <summary>
/// How much a value changed by; negative for a decrease.
/// </summary>
public class ValueChangeEventArgs : EventArgs
{
	public ValueChangeEventArgs(long change)
	{
		Change = change;
	}

	public long Change { get; private set; }
}
