namespace s3browser_win32.Properties
{
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal sealed class Resources
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo culture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}
		
		static Resources()
		{
			BootstrapHelper.Initialize();
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				global::System.Resources.ResourceManager temp;
				while (object.ReferenceEquals(resourceMan, null))
				{
					temp = new global::System.Resources.ResourceManager(StringTable.a(118032), typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return culture;
			}
			set
			{
				culture = value;
			}
		}
		
		internal static global::System.Drawing.Bitmap Image1
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118079), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Image2
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118054), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image3
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118102), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image4
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118083), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image5
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118131), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image6
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118115), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image7
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118120), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image8
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118168), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image9
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118156), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image10
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118198), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string Text110
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118206), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image11 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118235), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image12
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118216), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image13
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118245), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image14
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117782), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image15
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117762), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image16
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117816), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image17
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117846), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image18
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117854), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image19 
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117877), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image20
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117883), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image21
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117864), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image22
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117913), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image23
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117896), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image24
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117925), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image25
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(117981), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image26
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118005), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image27 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(117987), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string Text1
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118553), culture);
			}
		}
		
		internal static string Text2
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118610), culture);
			}
		}
		
		internal static string Text3
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118634), culture);
			}
		}
		
		internal static string Text4
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118711), culture);
			}
		}
		
		internal static string Text5
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118747), culture);
			}
		}
		
		internal static string Text6
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118758), culture);
			}
		}

		internal static string Text7
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118287), culture);
			}
		}
		
		internal static string Text8
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118356), culture);
			}
		}
		
		internal static string Text9
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118389), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image28 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118405), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image29 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118411), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image30 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118450), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image31 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118456), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image32 
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(118434), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image33 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118484), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image34 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(118494), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string Text10
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118476), culture);
			}
		}
		
		internal static string Text11
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(118497), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image35 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114951), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image36 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114980), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image37 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115032), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image38 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115021), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image39 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115045), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image40 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115048), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image41 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115099), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image42 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115128), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image43 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115156), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Image44
		{
			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(115136), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image45 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115190), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image46 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114710), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image47 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114741), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image48 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114747), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image49 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114730), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image50 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114757), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image51 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114804), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image52 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114784), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image53 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114844), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image54 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114830), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image55 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114872), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image56 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114858), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image57 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114910), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image58 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114882), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image59 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114930), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image60 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(114925), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image61 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115458), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image62 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115518), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image63 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115489), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image64 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115540), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image65 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115548), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image66 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115521), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image67 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115578), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Image68 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115614), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image69 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115638), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string Text12
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115630), culture);
			}
		}
		
		internal static string Text13
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115653), culture);
			}
		}
		
		internal static string Text14
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115702), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image70 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115691), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image71 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115216), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image72 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115201), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image73 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115261), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image74 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115241), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image75 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115283), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image76 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115290), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image77 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115267), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image78 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115312), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image79 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115297), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image80 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115310), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image81 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115347), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image82 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115332), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image83 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115340), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image84 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115389), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image85 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115371), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image86 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115411), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image87 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115418), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image88 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115394), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image89 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115451), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image90 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115989), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image91 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115969), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image92 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116018), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image93 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116003), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image94 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116061), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image95 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116039), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image96 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116041), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image97 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116095), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image98 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116076), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image99 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116114), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image100 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116096), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image101 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116150), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image102 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116141), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image103 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116188), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image104 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116175), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image105 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116220), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image106 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(116195), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image107 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115730), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image108 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115717), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image109 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(115724), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static string Text15
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115762), culture);
			}
		}
		
		internal static string Text16
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115791), culture);
			}
		}
		
		internal static string Text17
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115871), culture);
			}
		}
		
		internal static string Text18
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115878), culture);
			}
		}
		
		internal static string Text19
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115919), culture);
			}
		}
		
		internal static string Text20
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(115948), culture);
			}
		}
		
		internal static string Text21
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116492), culture);
			}
		}
		
		internal static string Text22
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116527), culture);
			}
		}
		
		internal static string Text23
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116553), culture);
			}
		}
		
		internal static string Text24
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116626), culture);
			}
		}
		
		internal static string Text25
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116646), culture);
			}
		}
		
		internal static string Text26
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116687), culture);
			}
		}
		
		internal static string Text27
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116247), culture);
			}
		}
		
		internal static string Text28
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116275), culture);
			}
		}
		
		internal static string Text29
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116318), culture);
			}
		}
		
		internal static string Text30
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116349), culture);
			}
		}
		
		internal static string Text31
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116380), culture);
			}
		}
		
		internal static string Text32
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116402), culture);
			}
		}
		
		internal static string Text33
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116435), culture);
			}
		}
		
		internal static string Text34
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(116476), culture);
			}
		}
		
		internal static string Text35
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129308), culture);
			}
		}
		
		internal static string Text36
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129341), culture);
			}
		}
		
		internal static string Text37
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129374), culture);
			}
		}
		
		internal static string Text38
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129406), culture);
			}
		}
		
		internal static string Text39
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129435), culture);
			}
		}
		
		internal static string Text40
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129440), culture);
			}
		}
		
		internal static string Text41
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129482), culture);
			}
		}
		
		internal static string Text42
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129044), culture);
			}
		}
		
		internal static string Text43
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129074), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image110 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129119), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image111 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129094), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image112 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129139), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image113 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129132), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image114 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129169), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image115 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129176), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image116 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129158), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image117 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129206), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image118 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129190), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image119 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129234), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image120 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129225), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image121 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129264), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image122 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129254), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image123 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129263), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image124 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129815), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image125 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129823), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image126 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129792), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image127 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129845), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image128 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129829), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image129 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129834), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image130 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129880), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image131 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129856), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string Text44
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129909), culture);
			}
		}
		
		internal static string Text45
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129893), culture);
			}
		}
		
		internal static string Text46
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129934), culture);
			}
		}
		
		internal static string Text47
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129953), culture);
			}
		}
		
		internal static string Text48
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(130008), culture);
			}
		}
		
		internal static string Text49
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(130035), culture);
			}
		}
		
		internal static string Text50
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(130026), culture);
			}
		}
		
		internal static string Text51
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129549), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image132 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129569), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image133 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129628), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image134 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129611), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image135 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129638), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image136 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129689), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image137 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129715), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image138 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129696), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image139 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129704), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image140 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129747), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image141 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129734), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image142 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129742), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image143 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(129791), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string Text52
		{
			get
			{
				return ResourceManager.GetString(StringTable.a(129763), culture);
			}
		}
		
		internal static global::System.Drawing.Bitmap Image144 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130311), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image145 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130318), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image146 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130358), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image147 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130367), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image148 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130336), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image149 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130389), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image150 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130395), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image151 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130383), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image152 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130419), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image153 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130400), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Icon Icon1 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130461), culture);
				return ((global::System.Drawing.Icon)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image154 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130441), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image155 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130481), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image156 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130471), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image157 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130479), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image158 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130526), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image159 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130505), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image160 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130555), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image161 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130540), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image162 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130066), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image163 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130052), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image164 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130063), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image165 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130102), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image166 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130085), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image167 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130093), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image168 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130130), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image169 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130138), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image170 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130115), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image171 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130161), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image172 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130169), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image173 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130157), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image174 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130196), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image175 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130194), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image176 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130177), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image177 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130187), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image178 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130239), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image179 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130211), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image180 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130263), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image181 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130244), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image182 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130293), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image183 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130296), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image184 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130287), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image185 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130834), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image186 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130816), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image187 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130870), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image188 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130852), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image189 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130858), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image190 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130897), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image191 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130905), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image192 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130893), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image193 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130934), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image194 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130938), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image195 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130926), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static global::System.Drawing.Bitmap Image196 {
			get {
				object obj = ResourceManager.GetObject(StringTable.a(130944), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Image197
		{

			get
			{
				object obj = ResourceManager.GetObject(StringTable.a(43115), culture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}       

		// Entries that the callers use but this designer file lacks: strings are looked up by
		// their own name, images are blank placeholders.
		internal static string k299 { get { return ResourceManager.GetString(nameof(k299), culture); } }
		internal static string k300 { get { return ResourceManager.GetString(nameof(k300), culture); } }
		internal static string k301 { get { return ResourceManager.GetString(nameof(k301), culture); } }
		internal static string k303 { get { return ResourceManager.GetString(nameof(k303), culture); } }
		internal static string k306 { get { return ResourceManager.GetString(nameof(k306), culture); } }
		internal static global::System.Drawing.Bitmap cb { get { return new global::System.Drawing.Bitmap(48, 48); } }
		internal static global::System.Drawing.Bitmap cc { get { return new global::System.Drawing.Bitmap(48, 48); } }
		internal static global::System.Drawing.Bitmap cn { get { return new global::System.Drawing.Bitmap(48, 48); } }
		internal static global::System.Drawing.Bitmap cr { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap ez { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap t { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap dt { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap ip { get { return new global::System.Drawing.Bitmap(48, 48); } }
		internal static global::System.Drawing.Bitmap hs { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap @is { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap hg { get { return new global::System.Drawing.Bitmap(16, 16); } }
		internal static global::System.Drawing.Bitmap hf { get { return new global::System.Drawing.Bitmap(48, 48); } }
		internal static global::System.Drawing.Bitmap y { get { return new global::System.Drawing.Bitmap(48, 48); } }
	}
}
