/*
 * A button that plays a sound from the app's assets. The asset path is the audioTag passed in, or
 * else the view's Tag. Every constructor runs Initialize, which inflates the layout and wires the
 * click handler. The first click lazily prepares a MediaPlayer, and later clicks reuse it. Losing
 * window focus or leaving the window releases the player, so the next click prepares a new one.
 */
using System;

using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using VelroZa.Core.Diagnostics;

using MvvmCross;

namespace PriteBex.Droid.Views
{
    public class PlayButtonView : FrameLayout
    {
        private string audioTag;
        private MediaPlayer player;

        /// <summary>
        /// The audio tag is the path of a file in the app's assets folder, opened with
        /// Assets.OpenFd.
        /// </summary>
        public PlayButtonView(Context context, string audioTag)
            : base(context)
        {
            this.audioTag = audioTag;
            Initialize();
        }

        /// <summary>
        /// Used when the Java side recreates the managed wrapper around an existing view.
        /// </summary>
        protected PlayButtonView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        public PlayButtonView(Context context)
            : base(context)
        {
            Initialize();
        }

        public PlayButtonView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public PlayButtonView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public PlayButtonView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Inflating must come first, because the play button looked up next only exists once
            // the layout is attached to this view; a rebuilt peer finds it attached already.
            if (ChildCount == 0)
            {
                View.Inflate(Context, Resource.Layout.play_button_layout, this);
            }

            // Initialize runs once per constructed wrapper, and each run adds one handler to the
            // button it finds.
            ImageButton playButton = FindViewById<ImageButton>(Resource.Id.play_button_layout);
            playButton.Click += PlayButton_Click;

            // An explicit tag from the constructor wins over Tag. The XAML and attribute
            // constructors rely on Tag being set.
            if (string.IsNullOrEmpty(this.audioTag) && this.Tag != null)
            {
                this.audioTag = this.Tag.ToString();
            }
        }

        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            base.OnWindowFocusChanged(hasWindowFocus);

            // Release if focus is lost
            if (!hasWindowFocus && this.player != null)
            {
                this.player.Release();
                this.player = null;
            }
        }

        /// <summary>
        /// A view taken off its screen frees the native player too, as it may not lose focus first.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            this.player?.Release();
            this.player = null;
        }

        /// <summary>
        /// Opens the asset's file descriptor with its offset and length, because asset data may sit
        /// inside the packaged archive. The descriptor is closed once the data source is set, and
        /// Prepare runs synchronously on the calling thread.
        /// </summary>
        private MediaPlayer GetMediaPlayer()
        {
            // if there's alread a player - no need for a new one
            if (player == null)
            {
                var player = new MediaPlayer();
                var afd = Context.Assets.OpenFd(this.audioTag);
                player.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                afd.Close();
                player.Prepare();

                this.player = player;
            }

            return this.player;
        }

        /// <summary>
        /// Clicks do nothing while no tag is known. Otherwise a button event is logged with the tag
        /// in its action name, and playback starts on the current or a newly prepared player.
        /// </summary>
        private void PlayButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.audioTag))
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>().LogButtonEvent("PlaySound", $"Play {this.audioTag}");
            var player = this.GetMediaPlayer();
            player.Start();
        }
    }
}
