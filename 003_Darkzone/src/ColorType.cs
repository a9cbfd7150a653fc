/*
 * Six colour roles, marked obsolete so that any reference to them is flagged.
 */
using System;

[Obsolete("Delete me, unused")]
public enum ColorType
{
	Main,
	Secondary,
	Secondary2,
	Problem,
	Highlighted,
	Inactive
}
