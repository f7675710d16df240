using System.Collections.Generic;

/// <summary>
/// Class used to represent a BMFont glyph
/// </summary>

[System.Serializable]
public class BMGlyph
{
	public int index;
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int advance;
	public int channel;
	/// <summary>
	/// Kerning is stored as flat pairs: an even index holds the previous character and the next odd
	/// index holds its amount.
	/// </summary>
	public List<int> kerning;

	/// <summary>
	/// Returns 0 when the list is null or has no entry for previousChar.
	/// </summary>
	public int GetKerning (int previousChar)
	{
		if (kerning != null)
		{
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
				if (kerning[i] == previousChar) return kerning[i + 1];
		}
		return 0;
	}

	/// <summary>
	/// An existing entry for previousChar is overwritten, so each previous character appears at
	/// most once.
	/// </summary>
	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null) kerning = new List<int>();

		for (int i = 0; i < kerning.Count; i += 2)
		{
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}

		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Clips the glyph rectangle to the given bounds. A cut on the left or top also moves the
	/// offset, so the kept pixels draw in the same place. Example: x=5, xMin=8 gives x=8, width-3,
	/// offsetX+3.
	/// </summary>
	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			int change = xMin - x;
			x += change;
			width -= change;
			offsetX += change;
		}

		if (y < yMin)
		{
			int change = yMin - y;
			y += change;
			height -= change;
			offsetY += change;
		}

		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}

/// <summary>
/// Class used for parsing sequential data streams.
/// </summary>

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader (byte[] bytes) { mBuffer = bytes; }

	public ByteReader (UnityEngine.TextAsset asset) { mBuffer = asset.bytes; }

	public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }

	static string ReadLine (byte[] buffer, int start, int count)
	{
		return System.Text.Encoding.UTF8.GetString(buffer, start, count);
	}

	/// <summary>
	/// Reads an entire line from the buffer.
	/// </summary>

	public string ReadLine ()
	{
		int max = mBuffer.Length;

		// Skip empty characters
		while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;

		// Mark the beginning of the line
		int begin = mOffset;

		if (begin < max)
		{
			for (; ; )
			{
				if (mOffset == max)
				{
					// At the end of the buffer the offset steps one past max, so the "- 1" below
					// keeps the last byte when there is no line terminator.
					++mOffset;
					break;
				}

				byte b = mBuffer[mOffset++];
				if (b == '\n' || b == '\r')
					break;
			}
			// The length excludes the '\n' or '\r' that ended the line.
			return ReadLine(mBuffer, begin, mOffset - begin - 1);
		}
		mOffset = max;
		return null;
	}

	/// <summary>
	/// Reads the remaining lines as "key = value" pairs, skipping lines that start with "//".
	/// </summary>

	public Dictionary<string, string> ReadDictionary ()
	{
		var dict = new Dictionary<string, string>();
		char[] separator = new char[] { '=' };

		while (canRead)
		{
			string line = ReadLine();
			if (line == null) break;
			if (line.StartsWith("//")) continue;

			// Split the line by the equals sign
			string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);

			if (split.Length == 2)
			{
				// Trimmed key and value
				string key = split[0].Trim();
				// A literal backslash-n in the text becomes a real newline.
				string val = split[1].Trim().Replace("\\n", "\n");
				// A later duplicate key replaces the earlier value.
				dict[key] = val;
			}
		}
		return dict;
	}
}
