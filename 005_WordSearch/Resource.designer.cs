// Android's build writes this file from Resources/; no Android build tool runs here, so it is
// checked in, with an id for each resource.
namespace WordSearch
{
	public partial class Resource
	{
		public partial class Animation
		{
			public const int popin = 2130968576;
			public const int popinout = 2130968577;
		}

		public partial class Drawable
		{
			public const int bgdim = 2130837504;
			public const int help = 2130837505;
			public const int icon = 2130837506;
			public const int mail = 2130837507;
			public const int star = 2130837508;
			public const int wiki = 2130837509;
		}

		public partial class Layout
		{
			public const int Tabbar = 2130903040;
			public const int Toolbar = 2130903041;
		}

		public partial class Style
		{
			public const int Theme_Splash = 2131034112;
		}
	}
}
