/*
 * Bit flags choosing which of position, scale and euler rotation a shake affects.
 */
using System;


[Flags]
public enum GoShakeType
{
	Position = 1,
	Scale = 2,
	Eulers = 4
}
