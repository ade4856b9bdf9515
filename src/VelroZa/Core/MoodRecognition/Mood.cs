/*
 * The five mood categories, numbered 0 through 4.
 */
namespace VelroZa.Core.MoodRecognition
{
    public enum Mood
    {
        Hungry = 0,
        Windy = 1,
        Burpy = 2,
        Sleepy = 3,
        Irritated = 4
    }
}
