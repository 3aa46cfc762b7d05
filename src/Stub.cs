/*
 * Holds one global mutable flag, IsRenewDatabase, which starts as false.
 */
namespace NetMauiDocxResumeCreator;

public static class Stub
{
    public static bool IsRenewDatabase = false;
}
