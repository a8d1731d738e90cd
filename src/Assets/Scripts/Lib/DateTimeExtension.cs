using System;

public static class DateTimeExtension
{
    public static bool IsFutureOf(this DateTime dateTime, DateTime other)
    {
        return dateTime > other;
    }

    public static DateTime ToDateTime(this double unixMilliseconds)
    {
        return DateTime.UnixEpoch.AddMilliseconds(unixMilliseconds);
    }
}
