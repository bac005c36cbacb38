using System;

public static class DateWidget
{
    /// <summary>
    /// Milliseconds since 1970 (UTC) as local time.
    /// </summary>
    public static DateTime ConvertLongDateTime(long time)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
    }
}
