/*
 * Abstract fragment base that lets callers hand markdown, mood colour, mood, tab kind and layout
 * direction to any mood details tab view through one SetContent call.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using VelroZa.Core.MoodRecognition;
using Xamarin.MarkdownParser.Android;
using Xamarin.MarkdownParser.Core;

namespace PriteBex.Droid.Views
{
    public abstract class MarkdownView : Fragment
    {
        /// <summary>
        /// Gets or sets the <see cref="LayoutDirection"/> for the View.
        /// </summary>
        public LayoutDirection LayoutDirection { get; set; }

        public abstract void SetContent(string markdownContent, Color moodColor, Mood mood, string tabKind, LayoutDirection layoutDirection);
    }
}
