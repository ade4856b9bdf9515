//------------------------------------------------------------------------------
// The resource id table that Xamarin.Android's build generates from Resources/**
// (Resource.designer.cs), kept by hand here: one int constant per resource that the
// code or the layouts name. Add a constant here when a resource file or an @+id is added.
//------------------------------------------------------------------------------

namespace PriteBex.Droid
{
    public partial class Resource
    {
        public static partial class Animation
        {
            public const int anim_scale_button_down = 0x7f010000;
            public const int anim_scale_button_up = 0x7f010001;
        }

        public static partial class Attribute
        {
            public const int fontSrc = 0x7f020000;
        }

        public static partial class Color
        {
            public const int almostWhite = 0x7f030000;
            public const int background_grey = 0x7f030001;
            public const int background_white = 0x7f030002;
            public const int black = 0x7f030003;
            public const int blueText = 0x7f030004;
            public const int border = 0x7f030005;
            public const int coach_card = 0x7f030006;
            public const int coach_message_text = 0x7f030007;
            public const int coach_message_warning_text = 0x7f030008;
            public const int cream = 0x7f030009;
            public const int grayBrown = 0x7f03000a;
            public const int mainGray = 0x7f03000b;
            public const int mainWhite = 0x7f03000c;
            public const int mic_active = 0x7f03000d;
            public const int mic_deactive = 0x7f03000e;
            public const int secondaryTextColor = 0x7f03000f;
            public const int shadow = 0x7f030010;
            public const int shadowOpacity40 = 0x7f030011;
            public const int tertiaryTextColor = 0x7f030012;
            public const int transparent = 0x7f030013;
            public const int warning = 0x7f030014;
            public const int white = 0x7f030015;
        }

        public static partial class Dimension
        {
            public const int too_loud_text_size = 0x7f040000;
        }

        public static partial class Drawable
        {
            public const int background = 0x7f050000;
            public const int ic_burpy_icon = 0x7f050001;
            public const int ic_error_outline_24dp = 0x7f050002;
            public const int ic_hungry_icon = 0x7f050003;
            public const int ic_irritated_icon = 0x7f050004;
            public const int ic_sleepy_icon = 0x7f050005;
            public const int ic_windy_icon = 0x7f050006;
        }

        public static partial class Id
        {
            public const int backgroundView = 0x7f060000;
            public const int barContainer = 0x7f060001;
            public const int burpy_layout = 0x7f060002;
            public const int coach_message_card = 0x7f060003;
            public const int coach_message_textview = 0x7f060004;
            public const int coach_message_textview_frame = 0x7f060005;
            public const int constraintLayout2 = 0x7f060006;
            public const int description = 0x7f060007;
            public const int dialog_approve_button = 0x7f060008;
            public const int dialog_checkbox = 0x7f060009;
            public const int dialog_markdown_content_placeholder = 0x7f06000a;
            public const int dialog_message = 0x7f06000b;
            public const int dialog_title = 0x7f06000c;
            public const int fragmentLoadingScreen = 0x7f06000d;
            public const int headerText = 0x7f06000e;
            public const int hiddenBarStool = 0x7f06000f;
            public const int hungry_layout = 0x7f060010;
            public const int image = 0x7f060011;
            public const int imageBarBackgroundOuterShadowView = 0x7f060012;
            public const int imageBarBackgroundShadowView = 0x7f060013;
            public const int imageBarBackgroundView = 0x7f060014;
            public const int ImageView = 0x7f060015;
            public const int imageView = 0x7f060016;
            public const int imageViewContainer = 0x7f060017;
            public const int indicatorView = 0x7f060018;
            public const int irritated_layout = 0x7f060019;
            public const int language_name = 0x7f06001a;
            public const int LanguageSelectionList = 0x7f06001b;
            public const int lock_container_root = 0x7f06001c;
            public const int lockedBarView = 0x7f06001d;
            public const int mic_btn_checked = 0x7f06001e;
            public const int mic_btn_indicator = 0x7f06001f;
            public const int mic_btn_record = 0x7f060020;
            public const int mic_btn_record_mic = 0x7f060021;
            public const int mic_btn_unchecked = 0x7f060022;
            public const int mic_btn_unchecked_outer = 0x7f060023;
            public const int mic_line_left = 0x7f060024;
            public const int mic_line_right = 0x7f060025;
            public const int micButton = 0x7f060026;
            public const int moodDetailsImage = 0x7f060027;
            public const int moodDetailsScrollContentLayout = 0x7f060028;
            public const int play_button_layout = 0x7f060029;
            public const int progress_bar_layout = 0x7f06002a;
            public const int relativeLayout = 0x7f06002b;
            public const int share_facebook_button = 0x7f06002c;
            public const int share_other_button = 0x7f06002d;
            public const int share_twitter_button = 0x7f06002e;
            public const int sleep_layout = 0x7f06002f;
            public const int tablayout = 0x7f060030;
            public const int title = 0x7f060031;
            public const int title_textview = 0x7f060032;
            public const int toolTipButton = 0x7f060033;
            public const int tooltipLockView = 0x7f060034;
            public const int topIcon = 0x7f060035;
            public const int touchBarObstructView = 0x7f060036;
            public const int touchHighlightImageButton = 0x7f060037;
            public const int touchView = 0x7f060038;
            public const int viewPager = 0x7f060039;
            public const int windy_layout = 0x7f06003a;
        }

        public static partial class Layout
        {
            public const int control_value_bar2 = 0x7f070000;
            public const int custom_tab_layout = 0x7f070001;
            public const int custom_toolbar = 0x7f070002;
            public const int customtitlebar = 0x7f070003;
            public const int dialog_single_button_custom_title = 0x7f070004;
            public const int dialog_two_button_with_title = 0x7f070005;
            public const int dialogmarkdowncontentview = 0x7f070006;
            public const int dialogshareview = 0x7f070007;
            public const int dialogviewbase = 0x7f070008;
            public const int element_language_selection = 0x7f070009;
            public const int fragment_mood_details = 0x7f07000a;
            public const int Idpf2020BlockQuoteViewLayout = 0x7f07000b;
            public const int Idpf2020ColoredHeader1Layout = 0x7f07000c;
            public const int Idpf2020ColoredHeader2Layout = 0x7f07000d;
            public const int Idpf2020ColoredHeader3Layout = 0x7f07000e;
            public const int Idpf2020ColoredHeader4Layout = 0x7f07000f;
            public const int Idpf2020ColoredHeader5Layout = 0x7f070010;
            public const int Idpf2020ColoredHeader6Layout = 0x7f070011;
            public const int Idpf2020Header1Layout = 0x7f070012;
            public const int Idpf2020Header2Layout = 0x7f070013;
            public const int Idpf2020Header3Layout = 0x7f070014;
            public const int Idpf2020Header4Layout = 0x7f070015;
            public const int Idpf2020Header5Layout = 0x7f070016;
            public const int Idpf2020Header6Layout = 0x7f070017;
            public const int Idpf2020HorizontalRuleLayout = 0x7f070018;
            public const int Idpf2020ImageLayout = 0x7f070019;
            public const int Idpf2020ListItemBulletTextViewLayout = 0x7f07001a;
            public const int Idpf2020ListItemLayout = 0x7f07001b;
            public const int Idpf2020ListItemTextViewLayout = 0x7f07001c;
            public const int Idpf2020ListLayout = 0x7f07001d;
            public const int Idpf2020TextViewLayout = 0x7f07001e;
            public const int Idpf2020TooltipHeader2Layout = 0x7f07001f;
            public const int Idpf2020TooltipListItemBulletTextViewLayout = 0x7f070020;
            public const int Idpf2020TooltipListLayout = 0x7f070021;
            public const int item_language_option = 0x7f070022;
            public const int MoodOverviewView = 0x7f070023;
            public const int play_button_layout = 0x7f070024;
            public const int SplashScreen = 0x7f070025;
            public const int view_markdown_horizontalRule = 0x7f070026;
            public const int view_markdown_moodDetailsHeaderLevel1 = 0x7f070027;
            public const int view_markdown_moodDetailsHeaderLevel2 = 0x7f070028;
            public const int view_markdown_moodDetailsHeaderLevel3 = 0x7f070029;
            public const int view_markdown_moodDetailsHeaderLevel4 = 0x7f07002a;
            public const int view_markdown_moodDetailsHeaderLevel5 = 0x7f07002b;
            public const int view_markdown_moodDetailsHeaderLevel6 = 0x7f07002c;
            public const int view_markdown_moodDetailsImage = 0x7f07002d;
            public const int view_markdown_moodDetailsList = 0x7f07002e;
            public const int view_markdown_moodDetailsListBullet = 0x7f07002f;
            public const int view_markdown_moodDetailsListItem = 0x7f070030;
            public const int view_markdown_moodDetailsListText = 0x7f070031;
            public const int view_markdown_moodDetailsQuote = 0x7f070032;
            public const int view_markdown_moodDetailsSubcription = 0x7f070033;
            public const int view_markdown_moodDetailsText = 0x7f070034;
            public const int view_markdown_moodDetailsTextImage = 0x7f070035;
            public const int view_moodDetailsTabView = 0x7f070036;
            public const int widget_mood_menu_record = 0x7f070037;
        }

        public static partial class String
        {
            public const int ApplicationName = 0x7f080000;
        }

        public static partial class Style
        {
            public const int AppThemeDetail = 0x7f090000;
            public const int AppThemeDetail_Night = 0x7f090001;
            public const int AppThemeOverview = 0x7f090002;
            public const int BuilderAlertDialog_borderless = 0x7f090003;
            public const int BuilderAlertDialog_borderless_light = 0x7f090004;
            public const int BuilderAlertDialog_default = 0x7f090005;
            public const int BuilderAlertDialog_default_light = 0x7f090006;
            public const int FullscreenTransparentDialog = 0x7f090007;
            public const int MyAlertDialogDarkTheme = 0x7f090008;
            public const int MyAlertDialogTheme = 0x7f090009;
            public const int MyDialogThemeDark = 0x7f09000a;
            public const int MyDialogThemeLight = 0x7f09000b;
            public const int SubcriptionStyle_chapter = 0x7f09000c;
            public const int SubcriptionStyle_tooltip = 0x7f09000d;
            public const int Theme_App_Dark = 0x7f09000e;
            public const int Theme_Splash = 0x7f09000f;
        }

        public static partial class Styleable
        {
            public static int[] CustomFonts = new int[] { Attribute.fontSrc };
            public const int CustomFonts_fontSrc = 0;
        }
    }
}
