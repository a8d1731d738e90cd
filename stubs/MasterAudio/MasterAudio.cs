// Replacement for Master Audio (DarkTonic): the volume level, and sounds reported on standard output.
using System;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        public static float MasterVolumeLevel { get; set; } = 1f;

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null,
            float delaySoundTime = 0f, string variationName = null, bool isChainLoop = false,
            bool isSingleSubscribedPlay = false)
        {
            if (MasterVolumeLevel > 0f)
            {
                Console.WriteLine("MasterAudio.PlaySound: " + sType);
            }
        }
    }
}
