/*
 * Display data for one mood: a localized name, icon file names, and a brush value kept both as hex
 * text and as an integer.
 */
using VelroZa.Core.MoodRecognition;

namespace VelroZa.Core.Data
{
    public class MoodData
    {
        public Mood Mood { get; set; }
        public string Name { get; set; }
        public string IconFilename { get; set; }
        public string IconSvgFilename { get; set; }
        public string MoodBrush { get; set; }
        public int MoodBrushInt { get; set; }
    }
}
