using System;

namespace GARDETOR.Systems
{
	public static class ArrayUtil
	{
		/// <summary>A new array of the same element type and newLength, holding the items that fit.</summary>
		public static Array Resize(Array array, int newLength)
		{
			Array result = Array.CreateInstance(array.GetType().GetElementType(), newLength);
			Array.Copy(array, result, Math.Min(array.Length, newLength));
			return result;
		}

		/// <summary>"text;value" items as rows of [text, value].</summary>
		public static string[,] SplittedList(string[] list)
		{
			string[,] result = new string[list.Length, 2];
			for (int i = 0; i < list.Length; i++)
			{
				string[] parts = list[i].Split(new char[] { ';' }, 2);
				result[i, 0] = parts[0];
				result[i, 1] = parts.Length > 1 ? parts[1] : string.Empty;
			}
			return result;
		}
	}
}
