/*
 * Compares version strings section by section after splitting any leading letters off as a prefix,
 * and fails at once if the prefixes differ. Each comparison builds one reader per string and steps
 * both cursors together. ReadNextVersion parses each '.'-separated section as an integer, and
 * ReadNextVersionString returns it as text so the float variant can weigh digit counts. Both
 * static checks return true when the client is equal to or newer than the server.
 */
using System;
using UnityEngine;

namespace BelsaNex.ClientUnity.Common
{
	public class VersionReader
	{
		private static char separator = '.';
		private int position;
		private readonly string version;
		private string prefix = "";

		public VersionReader(string version)
		{
			// StripLeadingLetters sets prefix through out, so "v1.2" gives prefix "v" and version
			// "1.2".
			this.version = StripLeadingLetters(version, out this.prefix);
		}

		public static bool IsVersionValid(string serverVersion, string clientVersion)
		{
			VersionReader serverReader = new VersionReader(serverVersion);
			VersionReader clientReader = new VersionReader(clientVersion);
			// Make sure any letter prefixes match
			if (!serverReader.prefix.Equals(clientReader.prefix))
				return false;
			// Run through all the versions until a difference is found
			while (true)
			{
				long serverVersionValue = serverReader.ReadNextVersion();
				long clientVersionValue = clientReader.ReadNextVersion();
				// Both readers end together only when every section has matched, so equal versions
				// are valid.
				if (serverVersionValue == -1 && clientVersionValue == -1)
				{
					return true;
				}
				// A reader that ended early counts as 0, so "1.2" and "1.2.0" compare as equal.
				serverVersionValue = Math.Max(serverVersionValue, 0);
				clientVersionValue = Math.Max(clientVersionValue, 0);
				// For server "1.10" against client "1.9", the first sections tie on 1, then 10 > 9
				// returns false.
				if (serverVersionValue > clientVersionValue)
				{
					return false;
				}
				else if (serverVersionValue < clientVersionValue)
				{
					return true;
				}
				// If not different version, then continue
			}
		}

		public static bool IsVersionFloatValid(string serverVersion, string clientVersion)
		{
			VersionReader serverReader = new VersionReader(serverVersion);
			VersionReader clientReader = new VersionReader(clientVersion);
			// Make sure any letter prefixes match
			if (!serverReader.prefix.Equals(clientReader.prefix))
				return false;
			// Run through all the versions until a difference is found
			while (true)
			{
				// Read next version 
				string clientValue = clientReader.ReadNextVersionString();
				string serverValue = serverReader.ReadNextVersionString();
				// Set the string into an integer
				long clientValueInt = GetValueFromSection(clientValue);
				long serverValueInt = GetValueFromSection(serverValue);

				if (clientValueInt == -1 && serverValueInt == -1)
				{
					return true;
				}
				clientValueInt = Math.Max(clientValueInt, 0);
				serverValueInt = Math.Max(serverValueInt, 0);
				// Pad in case each value is a different length i.e 3.01 vs 3.1
				int clientValueLength = clientValue != null ? clientValue.Length : 0;
				int serverValueLength = serverValue != null ? serverValue.Length : 0;
				// Sections are compared as decimal digits. For server "3.01" against client "3.1",
				// both second sections have value 1 but lengths 2 and 1, so the client value
				// becomes 10, and 10 > 1 returns true.
				if (clientValueLength > serverValueLength)
				{
					serverValueInt = AppendZeroes(serverValueInt, clientValueLength -
						serverValueLength);
				}
				else if (clientValueLength < serverValueLength)
				{
					clientValueInt = AppendZeroes(clientValueInt, serverValueLength -
						clientValueLength);
				}

				if (clientValueInt > serverValueInt)
				{
					return true;
				}
				else if (clientValueInt < serverValueInt)
				{
					return false;
				}
				// If not different version, then continue
			}
		}

		public static long AppendZeroes(long number, int maxLength)
		{
			if (maxLength == 0)
				return number;
			// Multiplies by ten for each missing digit, so 1 with maxLength 2 gives 100.
			return number * (long)Math.Pow(10, (maxLength));
		}

		private static long GetValueFromSection(string section)
		{
			// Null means the reader is exhausted. An empty section comes from an empty version or
			// a leading '.', and it counts as zero.
			if (section == null)
				return -1;
			else if (section.Equals(""))
				return 0;
			long value = -1;
			// TryParse writes 0 when the text is not a number, so a section such as "x" reads as 0
			// rather than -1.
			Int64.TryParse(section, out value);
			return value;
		}

		public static string StripLeadingLetters(string text, out string prefix)
		{
			// Leading whitespace and letters are skipped, and the first other character splits the
			// prefix from the rest. A string of only letters becomes all prefix with an empty
			// version.
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if ((Char.IsWhiteSpace(c) || Char.IsLetter(c)) && c != separator)
					continue;
				if (i == 0)
				{
					prefix = "";
					return text;
				}
				prefix = text.Substring(0, i);
				return text.Substring(i);
			}
			prefix = text;
			return "";
		}

		public string ReadNextVersionString()
		{
			// Returns null once the cursor passes the end, so "1." ends after "1" without an empty
			// section.
			if (position > 0 && position >= version.Length)
				return null;

			// Special case for zero length string
			if (position == 0 && version.Length == 0)
			{
				position = 1;
				return "";
			}

			int position_separator = version.IndexOf(separator, position);

			if (position_separator == -1 && position < version.Length)
			{
				string remainderString = version.Substring(position);
				position = this.version.Length;
				return remainderString;
			}

			string section = version.Substring(position, position_separator - position);
			// Cater for case where version string starts with '.', i.e ".2.0.0"
			if (section.Length == 0)
			{
				position = position_separator + 1;
				return "";
			}
			position = position_separator + 1;

			return section;
		}

		public long ReadNextVersion()
		{
			// Follows the same steps as ReadNextVersionString but parses each section: -1 marks
			// the end, and empty sections read as 0.
			if (position > 0 && position >= version.Length)
				return -1;

			// Special case for zero length string
			if (position == 0 && version.Length == 0)
			{
				position = 1;
				return 0;
			}

			int position_separator = version.IndexOf(separator, position);

			if (position_separator == -1 && position < version.Length)
			{
				string remainderString = version.Substring(position);
				position = this.version.Length;
				long remainderValue = -1;
				Int64.TryParse(remainderString, out remainderValue);
				return remainderValue;
			}

			string section = version.Substring(position, position_separator - position);
			// Cater for case where version string starts with '.', i.e ".2.0.0"
			if (section.Length == 0)
			{
				position = position_separator + 1;
				return 0;
			}
			position = position_separator + 1;
			long value = -1;
			Int64.TryParse(section, out value);
			return value;
		}

		public int GetPosition()
		{
			return position;
		}
	}
}
