// Replacement for SRDebugger: the in-game debug console, which has nothing to show here.
public static class SRDebug
{
    public static void Init()
    {
    }
}
