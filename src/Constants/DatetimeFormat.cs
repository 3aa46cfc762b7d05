/*
 * Holds date format strings: month/day/four-digit year, optionally with 24-hour hours and minutes.
 */
namespace NetMauiDocxResumeCreator.Constants;
public static class DatetimeFormat
{
    public const string Fomat = "MM/dd/yyyy";
    public static string FomatWithTime = "MM/dd/yyyy HH:mm";
}
