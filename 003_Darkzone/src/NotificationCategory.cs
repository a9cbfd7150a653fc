/*
 * Groups notifications into five categories, from Alliance (0) to Passive (4).
 */
using System;

public enum NotificationCategory
{
	Alliance,
	General,
	Progress,
	Hostile,
	Passive
}
