using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "hexario-tests", Guid.NewGuid().ToString("N"));
    }

    public static string Start(string data = null, int seed = 1)
    {
        data = data ?? NewData();
        Game.Start(data, seed);
        return data;
    }

    public static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Commands.Run));
    }
}
