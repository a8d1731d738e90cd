// The start: does the engine's part (first scene, player loop, taps) and reads commands from standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "./userdata", scene = null;
        int? seed = null;
        // Options come in pairs. A trailing word without a value is ignored, an unknown option
        // exits with code 2, and a non-numeric seed throws.
        for (var i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--scene": scene = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Game.Start(data, seed, scene);
        string line;
        // Runs commands until end of input, a quit (null output) or an application quit request.
        // Output is flushed after each command so a reader sees it at once.
        while ((line = Console.ReadLine()) != null)
        {
            var output = Commands.Run(line);
            if (output == null) break;
            Console.Write(output);
            Console.Out.Flush();
            if (UnityEngine.Application.quitRequested) break;
        }
        return 0;
    }
}
