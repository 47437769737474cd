#pragma warning disable 1591

namespace XamSvg
{
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.1.0.11")]
	public partial class Resource
	{
		
		/// <summary>
		/// Touching any nested class runs its own static constructor, which assigns the build-time
		/// ids.
		/// </summary>
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource()
		{
		}
		public partial class Attribute
		{
			
			// aapt resource value: 0x7f010000
			public static int colorMapping;

			
			// aapt resource value: 0x7f010001
			public static int colorMappingDisabled;

			
			// aapt resource value: 0x7f010002
			public static int colorMappingSelected;

			
			// aapt resource value: 0x7f010003
			public static int fillMode;

			
			// aapt resource value: 0x7f010004
			public static int loadAsync;

			
			// aapt resource value: 0x7f010005
			public static int svg;

			
			// aapt resource value: 0x7f010006
			public static int traceEnabled;

			/// <summary>
			/// These are the ids from the library build, assigned as defaults.
			/// </summary>
			static Attribute()
			{
				colorMapping = 2130771968;
				colorMappingDisabled = 2130771969;
				colorMappingSelected = 2130771970;
				fillMode = 2130771971;
				loadAsync = 2130771972;
				svg = 2130771973;
				traceEnabled = 2130771974;

                // Must run after the defaults are set, so the ids the app remaps at runtime are
                // not overwritten by them.
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Only static ids live here, so no instances are made.
			/// </summary>
			private Attribute()
			{
			}
		}

		
		public partial class Id
		{
			
			// aapt resource value: 0x7f020000
			public static int fill;

			
			// aapt resource value: 0x7f020001
			public static int fit;

			
			// aapt resource value: 0x7f020002
			public static int fit_crop;
			
			/// <summary>
			/// The values match the Attribute ids' pattern and are assigned before UpdateIdValues
			/// for the same reason.
			/// </summary>
			static Id()
			{
                fill = 2130837504;
                fit = 2130837505;
                fit_crop = 2130837506;

                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}

		
		public partial class Styleable
		{
			
			// aapt resource value: { 0x10100af,0x101011e,0x10103ea,0x7f010000,0x7f010001,0x7f010002,0x7f010003,0x7f010004,0x7f010005,0x7f010006 }
			public static int[] SvgImageView;

			
			// aapt resource value: 1
			public static int SvgImageView_android_adjustViewBounds;

			
			// aapt resource value: 2
			public static int SvgImageView_android_autoMirrored;

			
			// aapt resource value: 0
			public static int SvgImageView_android_gravity;

			
			// aapt resource value: 3
			public static int SvgImageView_colorMapping;

			
			// aapt resource value: 4
			public static int SvgImageView_colorMappingDisabled;

			
			// aapt resource value: 5
			public static int SvgImageView_colorMappingSelected;

			
			// aapt resource value: 6
			public static int SvgImageView_fillMode;

			
			// aapt resource value: 7
			public static int SvgImageView_loadAsync;

			
			// aapt resource value: 8
			public static int SvgImageView_svg;

			
			// aapt resource value: 9
			public static int SvgImageView_traceEnabled;
			
			/// <summary>
			/// Each SvgImageView_* value is an index into the SvgImageView array. SvgImageView_svg
			/// = 8 selects 2130771973, which equals Attribute.svg.
			/// </summary>
			static Styleable()
			{
                // The order of this array must match the index constants below. Reordering it
                // makes styled attribute lookups read the wrong attribute.
                SvgImageView = new int[] {
                                                 16842927,
                                                 16843038,
                                                 16843754,
                                                 2130771968,
                                                 2130771969,
                                                 2130771970,
                                                 2130771971,
                                                 2130771972,
                                                 2130771973,
                                                 2130771974};

					// aapt resource value: 1
					SvgImageView_android_adjustViewBounds = 1;

					// aapt resource value: 2
					SvgImageView_android_autoMirrored = 2;

					// aapt resource value: 0
					SvgImageView_android_gravity = 0;

					// aapt resource value: 3
					SvgImageView_colorMapping = 3;

					// aapt resource value: 4
					SvgImageView_colorMappingDisabled = 4;

					// aapt resource value: 5
					SvgImageView_colorMappingSelected = 5;

					// aapt resource value: 6
					SvgImageView_fillMode = 6;

					// aapt resource value: 7
					SvgImageView_loadAsync = 7;

					// aapt resource value: 8
					SvgImageView_svg = 8;

					// aapt resource value: 9
					SvgImageView_traceEnabled = 9;

                // Runs last so runtime remapping can adjust the array and indexes after the
                // defaults are set.
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
