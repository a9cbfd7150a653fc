/*
 * Sorts notifications into five broad types, Social (0) to Alliance (4).
 */
using System;

public enum NotificationType
{
	Social,
	Progress,
	March,
	Misc,
	Alliance
}
