/*
 * Holds a sign-in outcome as plain settable properties: the account, a success flag with its
 * message, then feature flags.
 */
namespace Weldania.Video.Subtitles.Serialize
{
    public class SignInResult
    {
        public string account { get; set; }
        public bool result { get; set; }
        public string msg { get; set; }

        /// <summary>
        /// Each feature flag is followed by its own message string.
        /// </summary>
        public bool isSubRegOpen { get; set; }
        public string subRegMsg { get; set; }

        public bool isAudioRegOpen { get; set; }
        public string audioRegMsg { get; set; }

        public bool isAlignOpen { get; set; }
        public string alignMsg { get; set; }

        public bool isAutoTranslateOpen { get; set; }
        public string autoTranslateMsg { get; set; }
    }
}
