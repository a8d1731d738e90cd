/*
 * Date helpers; ToDateTime reads the number as milliseconds since the Unix epoch and returns UTC.
 */
using System;

public static class DateTimeExtension
{
	public static bool IsFutureOf(this DateTime dateTime, DateTime other)
	{
		return dateTime > other;
	}

	public static DateTime ToDateTime(this double unixMilliseconds)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(unixMilliseconds);
	}
}
