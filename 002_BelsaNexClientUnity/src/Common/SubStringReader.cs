/*
 * Reads the part of a string that runs from start for length characters as a TextReader, without
 * copying it, by moving position toward the exclusive bound max. Close and Dispose drop the text,
 * and after that every read throws ObjectDisposedException.
 */
using System;
using System.IO;

namespace BelsaNex.ClientUnity.Common
{
	public class SubStringReader : TextReader
	{
		/// <summary>
		/// The max position considered valid.
		/// </summary>
		private readonly int max;

		private string text;
		private int position;

		/// <summary>
		/// SubStringReader constructor.
		/// </summary>
		public SubStringReader(string text, int start, int length)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			this.text = text;
			position = start;
			max = start + length;
			// The span must fit inside text and hold at least one character, because a length of 0
			// or less makes position >= max and throws.
			if (max > text.Length)
				throw new ArgumentException("Position out of bounds.");
			if (position < 0 || position >= max)
				throw new ArgumentException("Invalid position.");
		}

		/// <inheritdoc/>
		public override int Peek()
		{
			if (text == null)
				throw new ObjectDisposedException("SubStringReader");

			if (position == max)
				return -1;

			return text[position];
		}

		/// <inheritdoc/>
		public override int Read()
		{
			if (text == null)
				throw new ObjectDisposedException("SubStringReader");

			if (position == max)
				return -1;

			return text[position++];
		}

		/// <inheritdoc/>
		public override int Read(char[] buffer, int index, int count)
		{
			if (text == null)
				throw new ObjectDisposedException("SubStringReader");
			if (buffer == null)
				throw new ArgumentNullException("buffer");

			if (index < 0)
				throw new ArgumentOutOfRangeException("index");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count");
			if (buffer.Length - index < count)
				throw new ArgumentException("Buffer size is not the correct size");

			// position never passes max, so available is at least 0. With 5 characters left and
			// count 3, three are copied and 3 is returned; at the end, 0 is returned.
			int available = max - position;
			if (available > 0) {
				if (available > count)
					available = count;
				text.CopyTo (position, buffer, index, available);
				position += available;
			}

			return available;
		}

		/// <inheritdoc/>
		public override string ReadToEnd()
		{
			if (text == null)
				throw new ObjectDisposedException("SubStringReader");

			string value;

			// When position is 0, max - position equals max, so both branches take the same span.
			if (position == 0) {
				value = text.Substring(position, max);
			} else {
				value = text.Substring(position, max - position);
			}
			position = max;

			return value;
		}

		/// <inheritdoc/>
		public override string ReadLine()
		{
			if (text == null)
				throw new ObjectDisposedException("SubStringReader");

			int i = position;
			while (i < max)
			{
				char ch = text[i];
				// A line ends at '\r', '\n' or "\r\n", and the pair is joined only when the '\n'
				// lies inside the span. "a\n\nb" gives "a", "", "b".
				if (ch == '\r' || ch == '\n')
				{
					string result = text.Substring(position, i - position);
					position = i + 1;
					if (ch == '\r' && position < max && text[position] == '\n')
						position++;
					return result;
				}
				i++;
			}
			// A last line without a terminator is still returned; null comes only when nothing is
			// left.
			if (i > position)
			{
				string result = text.Substring(position, i - position);
				position = i;
				return result;
			}
			return null;
		}

		/// <inheritdoc/>
		public override void Close()
		{
			Dispose(true);
		}

		protected override void Dispose(bool disposing)
		{
			text = null;
			position = 0;
			base.Dispose(disposing);
		}
	}
}
