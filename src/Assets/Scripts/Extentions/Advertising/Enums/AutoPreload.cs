/*
 * Bit flags for the ad kinds that reload automatically: Interstitial is 1 and Video is 2.
 */
using UnityEngine;

namespace Advertising.Enums
{
    public static class AutoPreload
    {
        public static readonly int Interstitial = 1<<0;
        public static readonly int Video = 1<<1;
    }
}
