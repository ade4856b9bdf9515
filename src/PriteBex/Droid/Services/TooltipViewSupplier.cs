/*
 * Builds native Android views for tooltip markdown on top of NormalViewSupplier: thematic breaks
 * yield no view, and images take their width weight and maximum height from w and h values parsed
 * out of the image id, with any caption stacked above the image.
 */
using Android.Views;
using Android.Widget;
using Xamarin.MarkdownParser.Core;
using Activity = Android.App.Activity;
using PriteBex.Droid.Helpers;
using VelroZa.Core.Common;

namespace PriteBex.Droid.Services
{
	public class TooltipViewSupplier : NormalViewSupplier
	{
		public TooltipViewSupplier(Activity activity) : base(activity)
		{

		}

		public override View GetThematicBreak()
		{
			return null;
		}

		public override View GetImageView(string url, string subscription, string imageId)
		{
			// The fallback ImageView gets Resource.Id.ImageView so the FindViewById below finds it
			// either way.
			var view = Settings.ImageViewLayoutResourceId > 0 ? Activity.LayoutInflater.Inflate(Settings.ImageViewLayoutResourceId, null) : new ImageView(Activity) { LayoutParameters = DefaultLayout, Id = Resource.Id.ImageView };

			var imageView = view.FindViewById<ImageView>(Resource.Id.ImageView);

			if (url.EndsWith(".svg"))
			{
				ImageHelper.SetVectorXmlFromDrawableResource(imageView, url);	
			}
			else
			{
				ImageHelper.SetImageFromAssets(imageView, url);	
			}

			imageView.Tag = imageId;

			var values = DictionaryHelper.SplitValues(imageId);
			// Width 0 plus a weight gives the image a proportional share of its LinearLayout
			// parent; weight defaults to 100.
			var weight = values.ContainsKey("w") ? values["w"] : 100;
			imageView.LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, weight);

			if (ScreenHeight > 0 && values.ContainsKey("h"))
			{
				// Integer division runs first: ScreenHeight 1920 and h 30 give 19 * 30 = 570, not
				// 576.
				var maxHeight = ScreenHeight / 100 * values["h"];
				imageView.SetMaxHeight(maxHeight);
			}

			if (!string.IsNullOrWhiteSpace(subscription))
			{
				var subscriptionView = Settings.ImageViewSubcriptionStyleResourceId > 0 ? (TextView)Activity.LayoutInflater.Inflate(Settings.ImageViewSubcriptionStyleResourceId, null) : new TextView(Activity) { LayoutParameters = DefaultLayout };

				subscriptionView.Text = subscription;

				var stackLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical, LayoutParameters = DefaultLayout };
				stackLayout.AddView(subscriptionView);
				stackLayout.AddView(view);

				view = stackLayout;
			}

			return view;
		}
	}
}
