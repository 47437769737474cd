/*
 * The app's resource ids, in the form the Android build generates them (aapt, 0x7fTTNNNN: TT the
 * resource type, NNNN the entry in name order). It holds the ids that the app's code uses.
 */
namespace PridaVan.AndroidController
{
	public partial class Resource
	{
		public partial class Attribute
		{
			public const int RadialMenuBackColor = 0x7f040000;
			public const int colorAccent = 0x7f040001;
			public const int shadow_radius_on_pressed = 0x7f040002;
			public const int text_size_on_pressed = 0x7f040003;
		}

		public partial class Color
		{
			public const int addtional_color_1 = 0x7f060000;
			public const int addtional_color_2 = 0x7f060001;
			public const int defaultDarkColor = 0x7f060002;
			public const int menu_connect_color = 0x7f060003;
			public const int menu_disconnect_color = 0x7f060004;
			public const int white = 0x7f060005;
		}

		public partial class Drawable
		{
			public const int HpgDarkControllerFragmentPreview = 0x7f080000;
			public const int HpgJoysticksControllerPreview = 0x7f080001;
			public const int HpgLightControllerFragmentPreview = 0x7f080002;
			public const int HpgPsPadPreview = 0x7f080003;
			public const int button_h_hole_boost = 0x7f080004;
			public const int button_h_hole_pressed = 0x7f080005;
			public const int card_buy = 0x7f080006;
			public const int card_free_connection = 0x7f080007;
			public const int card_watch_ad = 0x7f080008;
			public const int disappointedFaceIc2 = 0x7f080009;
			public const int ic_error_outline_black_24dp = 0x7f08000a;
			public const int ic_search_wifi = 0x7f08000b;
			public const int searching_on_the_network_message = 0x7f08000c;
		}

		public partial class Font
		{
			public const int pridavan_android = 0x7f090000;
			public const int segoe_shell_common = 0x7f090001;
		}

		public partial class Id
		{
			public const int CustomSelectionCloseButton = 0x7f0a0000;
			public const int MenuItemIcon = 0x7f0a0001;
			public const int PadRootLayout = 0x7f0a0002;
			public const int TitleText = 0x7f0a0003;
			public const int buttonA = 0x7f0a0004;
			public const int buttonACustomButton = 0x7f0a0005;
			public const int buttonBCustomButton = 0x7f0a0006;
			public const int buttonBuyPro = 0x7f0a0007;
			public const int buttonConnectWithFreeTime = 0x7f0a0008;
			public const int buttonDownCustomButton = 0x7f0a0009;
			public const int buttonL1 = 0x7f0a000a;
			public const int buttonL2 = 0x7f0a000b;
			public const int buttonLeftCustomButton = 0x7f0a000c;
			public const int buttonLeftStickCustomButton = 0x7f0a000d;
			public const int buttonR1 = 0x7f0a000e;
			public const int buttonR2 = 0x7f0a000f;
			public const int buttonRightCustomButton = 0x7f0a0010;
			public const int buttonRightStickCustomButton = 0x7f0a0011;
			public const int buttonSendEmail = 0x7f0a0012;
			public const int buttonUpCustomButton = 0x7f0a0013;
			public const int buttonWatchAdd = 0x7f0a0014;
			public const int buttonX = 0x7f0a0015;
			public const int buttonXCustomButton = 0x7f0a0016;
			public const int buttonY = 0x7f0a0017;
			public const int buttonYCustomButton = 0x7f0a0018;
			public const int button_hole = 0x7f0a0019;
			public const int cardFragmentCenter = 0x7f0a001a;
			public const int cardFragmentLeft = 0x7f0a001b;
			public const int cardFragmentRight = 0x7f0a001c;
			public const int centerButtonsControl = 0x7f0a001d;
			public const int closeButton = 0x7f0a001e;
			public const int editTextPart1 = 0x7f0a001f;
			public const int editTextPart2 = 0x7f0a0020;
			public const int editTextPart3 = 0x7f0a0021;
			public const int editTextPart4 = 0x7f0a0022;
			public const int editTextPlayerName = 0x7f0a0023;
			public const int errorImageView = 0x7f0a0024;
			public const int errorTextView = 0x7f0a0025;
			public const int gamePadContainer = 0x7f0a0026;
			public const int headerImageView = 0x7f0a0027;
			public const int hole_shape = 0x7f0a0028;
			public const int imageView = 0x7f0a0029;
			public const int imageView_searchWifi = 0x7f0a002a;
			public const int joystick = 0x7f0a002b;
			public const int joystickArrowsControl = 0x7f0a002c;
			public const int joystickLeftControl = 0x7f0a002d;
			public const int joystickLeftLayout = 0x7f0a002e;
			public const int joystickRightControl = 0x7f0a002f;
			public const int joystickRightLayout = 0x7f0a0030;
			public const int listViewGameServers = 0x7f0a0031;
			public const int listViewPlaceholders = 0x7f0a0032;
			public const int mainDialogContainer = 0x7f0a0033;
			public const int manualConnectButton = 0x7f0a0034;
			public const int pager = 0x7f0a0035;
			public const int progressBarBlue = 0x7f0a0036;
			public const int progressBarRed = 0x7f0a0037;
			public const int progressText = 0x7f0a0038;
			public const int selected_theme_text_control = 0x7f0a0039;
			public const int selected_theme_text_control_icon = 0x7f0a003a;
			public const int sliding_tabs = 0x7f0a003b;
			public const int switchVibrations = 0x7f0a003c;
			public const int textAppVersion = 0x7f0a003d;
			public const int textErrorServerAddress = 0x7f0a003e;
			public const int textGamename = 0x7f0a003f;
			public const int textIP = 0x7f0a0040;
			public const int textView2 = 0x7f0a0041;
			public const int themeJoysticks = 0x7f0a0042;
			public const int themeMivavikDark = 0x7f0a0043;
			public const int themeMivavikLight = 0x7f0a0044;
			public const int themePs = 0x7f0a0045;
			public const int themeRetroPs = 0x7f0a0046;
			public const int themesLayout = 0x7f0a0047;
			public const int titleIcon = 0x7f0a0048;
			public const int titleLayoutAutoSearch = 0x7f0a0049;
			public const int titleLayoutManualInput = 0x7f0a004a;
		}

		public partial class Layout
		{
			public const int HpgDarkControllerFragment = 0x7f0c0000;
			public const int HpgJoysticksControllerFragment = 0x7f0c0001;
			public const int HpgLightControllerFragment = 0x7f0c0002;
			public const int HpgLightFreeControllerFragment = 0x7f0c0003;
			public const int HpgPsControllerFragment = 0x7f0c0004;
			public const int MainControllerActivity = 0x7f0c0005;
			public const int arrows_layout = 0x7f0c0006;
			public const int buttons_control = 0x7f0c0007;
			public const int fragment_dialog_about = 0x7f0c0008;
			public const int fragment_dialog_before_connection_free = 0x7f0c0009;
			public const int fragment_dialog_card_buy_pro = 0x7f0c000a;
			public const int fragment_dialog_card_connect_with_free_time = 0x7f0c000b;
			public const int fragment_dialog_card_free_ad = 0x7f0c000c;
			public const int fragment_dialog_connection_server = 0x7f0c000d;
			public const int fragment_dialog_connection_server_auto_search = 0x7f0c000e;
			public const int fragment_dialog_connection_server_manual_connection = 0x7f0c000f;
			public const int fragment_dialog_contact_me = 0x7f0c0010;
			public const int fragment_dialog_error = 0x7f0c0011;
			public const int fragment_dialog_options = 0x7f0c0012;
			public const int fragment_dialog_pro = 0x7f0c0013;
			public const int fragment_dialog_select_theme = 0x7f0c0014;
			public const int fragment_dialog_start_guide = 0x7f0c0015;
			public const int fragment_game_pad_mivavik_light = 0x7f0c0016;
			public const int game_server_item = 0x7f0c0017;
			public const int game_server_placeholder_item = 0x7f0c0018;
			public const int joystick_arrows_control = 0x7f0c0019;
			public const int popup_before_connect = 0x7f0c001a;
			public const int popup_content = 0x7f0c001b;
			public const int popup_loading = 0x7f0c001c;
			public const int selected_theme_signed_icon = 0x7f0c001d;
			public const int settings_menu_item = 0x7f0c001e;
			public const int time_progress_control = 0x7f0c001f;
			public const int upper_buttons_control = 0x7f0c0020;
		}

		public partial class String
		{
			public const int adMessage = 0x7f0d0000;
			public const int ad_failed_to_load_info = 0x7f0d0001;
			public const int ad_not_loaded_info = 0x7f0d0002;
			public const int auto_search_server = 0x7f0d0003;
			public const int before_connect_msg_toast = 0x7f0d0004;
			public const int check_form_server_address_manual = 0x7f0d0005;
			public const int connect_hint = 0x7f0d0006;
			public const int connected_message = 0x7f0d0007;
			public const int connection_error = 0x7f0d0008;
			public const int connection_error_server_not_compatibility = 0x7f0d0009;
			public const int disconnected = 0x7f0d000a;
			public const int disconnection_discribe = 0x7f0d000b;
			public const int help = 0x7f0d000c;
			public const int manual_input_server = 0x7f0d000d;
			public const int menu_about = 0x7f0d000e;
			public const int menu_about_icon = 0x7f0d000f;
			public const int menu_cancel_icon = 0x7f0d0010;
			public const int menu_connect = 0x7f0d0011;
			public const int menu_connect_icon = 0x7f0d0012;
			public const int menu_connexion_mode = 0x7f0d0013;
			public const int menu_connexion_mode_icon = 0x7f0d0014;
			public const int menu_contact_me = 0x7f0d0015;
			public const int menu_contact_me_icon = 0x7f0d0016;
			public const int menu_disconnect = 0x7f0d0017;
			public const int menu_disconnect_icon = 0x7f0d0018;
			public const int menu_help = 0x7f0d0019;
			public const int menu_help_icon = 0x7f0d001a;
			public const int menu_options = 0x7f0d001b;
			public const int menu_options_icon = 0x7f0d001c;
			public const int menu_power_off = 0x7f0d001d;
			public const int menu_power_off_icon = 0x7f0d001e;
			public const int menu_pro = 0x7f0d001f;
			public const int menu_pro_icon = 0x7f0d0020;
			public const int menu_tutorial = 0x7f0d0021;
			public const int menu_tutorial_icon = 0x7f0d0022;
			public const int menu_videos = 0x7f0d0023;
			public const int menu_videos_icon = 0x7f0d0024;
			public const int msg_play_store_error = 0x7f0d0025;
			public const int msg_send_email_error = 0x7f0d0026;
			public const int msg_youtube_error = 0x7f0d0027;
			public const int no = 0x7f0d0028;
			public const int no_connection_available = 0x7f0d0029;
			public const int power_off_popup_hint = 0x7f0d002a;
			public const int power_off_popup_text = 0x7f0d002b;
			public const int question = 0x7f0d002c;
			public const int selected_theme = 0x7f0d002d;
			public const int selected_theme_icon = 0x7f0d002e;
			public const int time_text_message = 0x7f0d002f;
			public const int title_connection_free_message = 0x7f0d0030;
			public const int view_ad = 0x7f0d0031;
			public const int wait_to_load_ad = 0x7f0d0032;
			public const int youtube_video_id = 0x7f0d0033;
		}

		public partial class Style
		{
			public const int AlertDialogCustom = 0x7f0e0000;
			public const int AppThemeAndroidController = 0x7f0e0001;
			public const int AppThemeAndroidFreeController = 0x7f0e0002;
			public const int AppThemeAndroidRetroPsController = 0x7f0e0003;
		}

		public partial class Styleable
		{
			public static int[] ControllerButton = new int[] {
					0x7f040002,
					0x7f040003};
			public const int ControllerButton_shadow_radius_on_pressed = 0;
			public const int ControllerButton_text_size_on_pressed = 1;
		}
	}
}
