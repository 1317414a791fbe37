// Plain stand-in for NBidi's LogicalToVisual, not the full bidi algorithm: each line holding
// right-to-left letters is reversed, and runs of digits and Latin letters keep their reading order.
using System;

namespace NBidi
{
	public static class NBidi
	{
		public static string LogicalToVisual(string logicalString)
		{
			if (logicalString == null)
				return null;
			string[] lines = logicalString.Split('\n');
			for (int l = 0; l < lines.Length; l++)
			{
				char[] c = lines[l].ToCharArray();
				if (Array.FindIndex(c, IsRtl) < 0)
					continue;
				Array.Reverse(c);
				for (int i = 0; i < c.Length; i++)
				{
					if (!IsLtr(c[i]))
						continue;
					int end = i;
					for (int j = i; j < c.Length && !IsRtl(c[j]); j++)
						if (IsLtr(c[j]))
							end = j;
					Array.Reverse(c, i, end - i + 1);
					i = end;
				}
				lines[l] = new string(c);
			}
			return string.Join("\n", lines);
		}

		static bool IsRtl(char c)
		{
			return (c >= '\u0590' && c <= '\u08FF' && !char.IsDigit(c)) || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}

		static bool IsLtr(char c) { return char.IsDigit(c) || (char.IsLetter(c) && !IsRtl(c)); }
	}
}
