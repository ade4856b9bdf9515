/*
 * Takes audio sample blocks and offers a normalize multiplier, with IsCalibrated as a flag.
 */
namespace VelroZa.Core.WordRecognition
{
    internal interface ILoudnessLimitsRegulator
    {
        bool IsCalibrated { get; }

        double RecommendedNormalizeMultiplier { get; }

        void RegisterAudioBlockContainer(AudioSampleContainer audioSampleContainer);
    }
}
