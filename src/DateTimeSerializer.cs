/*
 * Stores a DateTime as one 64-bit value that keeps both ticks and kind.
 */
using System;

public static class DateTimeSerializer
{
		public static object Serialize (DateTime date)
		{
				return date.ToBinary ();
		}

		public static DateTime Deserialize (object o)
		{
				return DateTime.FromBinary (System.Convert.ToInt64 (o));
		}
}
