/*
 * Holds editor-set data that MainSettings reads: audio mixer, UI sound group, scene list, points
 * per coin and interstitial ad delay.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace GameSettingsInternal
{
    public class MainSettingsManager : ScriptableObjectSingleton<MainSettingsManager>
    {
        /* UI Information */
        public AudioMixer mainAudioMixer;
        public AudioMixerGroup UISoundfxGroup;

        /* Scenes */
        public SceneSettings[] scenes;

        /* points */
        public int pointsPerCoin = 10;

        /* Advertising */
        public float delayBetweenInterstitialAds = 120;
    }
}
