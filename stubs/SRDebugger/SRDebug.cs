// Replacement for SRDebugger: the in-game debug console, started (printed).
public static class SRDebug
{
    public static void Init()
    {
        System.Console.WriteLine("SRDebug.Init");
    }
}
