/*
 * Event data holding a scale multiplier set once in the constructor.
 */
using System;

public class ScaleChangedEventArgs : EventArgs
{
	public float scaleMultiplier { get; private set; }

	public ScaleChangedEventArgs(float multiplier)
	{
		scaleMultiplier = multiplier;
	}
}
