#pragma warning disable 1591

namespace Alnotor.AdminInstaller {
	
	
	/// <summary>Glue class for generated Android resource identifiers</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		/// <summary>Convenience class for updating Resource identifiers returned by Android at
		/// runtime</summary>
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues() {
		}
		
		
		/// <summary>Glue class for generated Android color resource identifiers</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Color {
			
			// aapt resource value: 0x7f010000
			public const int colorAccent = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int colorPrimary = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int colorPrimaryDark = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int ic_launcher_background = 2130771971;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		/// <summary>Glue class for generated Android mipmap resource identifiers</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Mipmap {
			
			// aapt resource value: 0x7f020000
			public const int ic_launcher = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int ic_launcher_foreground = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int ic_launcher_round = 2130837506;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		/// <summary>Glue class for generated Android string resource identifiers</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class String {
			
			// aapt resource value: 0x7f030000
			public const int action_settings = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int app_name = 2130903041;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		/// <summary>Glue class for generated Android xml resource identifiers</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Xml {
			
			// aapt resource value: 0x7f040000
			public const int dummy_admin_receiver = 2130968576;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		/// <summary>Glue class for generated Android attribute resource identifiers</summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
	}
}
#pragma warning restore 1591
