/*
 * Throttles the storage-full voice line per currency. A clip is added, and optionally played, only
 * once server time reaches the finish time stored for that currency; the new finish time is then
 * recorded. Finish times live in a lazily created static dictionary keyed by the currency's int
 * value.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using UnityEngine;

namespace Scripts.AudioUtils
{
    public class ResourceSoundUtils
    {
        private static Dictionary<int, long> storageFullVoiceFinishTimes;

        // Play a voice FX when the storage is full
        public static void TryPlayStorageFullVoiceFX(CurrencyType currencyType, bool playImmediately = true)
        {
            long currentTime = TimerManager.GetServerTimeSeconds();

            if (currentTime >= GetLastVoiceFinishTime(currencyType))
            {
                AudioClip clip = SoundManager.instance.AddStorageFullVoiceFX(currencyType);

                // With playImmediately false the clip is only added, but its finish time is still
                // recorded, so it still blocks repeats.
                if (playImmediately)
                {
                    SoundManager.instance.PlayStorageFullVoiceFX();
                }

                // Clip length is rounded up to whole seconds to match the seconds-based server
                // clock; a 2.3 s clip at time 100 stores 103.
                AddVoiceFinishTime(currencyType, currentTime + Mathf.CeilToInt(clip.length));
            }
        }

        private static long GetLastVoiceFinishTime(CurrencyType currencyType)
        {
            if (storageFullVoiceFinishTimes == null)
            {
                // With no entries yet the finish time is 0, so the first call for a currency
                // passes the check.
                return 0;
            }

            long time = 0;
            // TryGetValue leaves time at 0 for a currency that has never played.
            storageFullVoiceFinishTimes.TryGetValue((int) currencyType, out time);
            return time;
        }

        private static void AddVoiceFinishTime(CurrencyType currencyType, long time)
        {
            if (storageFullVoiceFinishTimes == null)
            {
                storageFullVoiceFinishTimes = new Dictionary<int, long>();
            }

            storageFullVoiceFinishTimes[(int) currencyType] = time;
        }
    }
}
