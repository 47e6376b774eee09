namespace ChartboostSDK
{
	//ChartboostEnums
	//====================================================
	// due to the way the object is created Unity has to 
	// have both namespace and class at the top of the 
	// file for serialization to function even if they
	// were already added in the C# file or that namespace
	// and class had already been added to Unity
	
	// ios does not use these enums


	/// <summary>
	/// Controls the status bar behavior on Chartboost views.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// This behavior keeps the status bar visibility as-is when showing or hiding 
		/// a Chartboost web-view. The developer could, for example, have the status bar
		/// shown before the web-view appears, and after it closes, it will remain shown.
		/// </summary>
		Ignore,

		/// <summary>
		/// This behavior hides the status bar when the web-view is shown, but respects 
		/// the visibility of any iOS Navigation Buttons embedded into the status bar that 
		/// might block user input to the web-view. The developer could, for example, be
		/// willing to hide the status bar and support on-screen buttons that would be 
		/// blocked by the status bar. The web-view will show these buttons if visible 
		/// upon closing.
		/// </summary>
		RespectButtons,

		/// <summary>
		/// This behavior hides the status bar when the web-view is shown, and ignores
		/// the visibility of any iOS Navigation Buttons embedded into the status bar.  
		/// The developer could, for example, be OK with iOS Navigation Buttons being 
		/// hidden by the web-view, or just not use the Buttons. The web-view will show
		/// these buttons if visible upon closing.
		/// </summary>
		Respect,
	};
	
	/// <summary>
	/// Specifies the click error.
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// This error indicates the clickURI is invalid.
		/// Code : 0
		/// </summary>
		UriInvalid,

		/// <summary>
		/// This error indicates clickURI cannot be handled.
		/// Code : 1
		/// </summary>
		UriUnrecognized,

		/// <summary>
		/// This error indicates an age check failure.
		/// Code : 2
		/// </summary>
		AgeGateFailure,

		/// <summary>
		/// This error indicates internal server issue.
		/// Code : 3
		/// </summary>
		Internal,
	};

	//=========================
	// Androi Levels Enums are here for visility they are not currently supported in ios
	
	/// <summary>
	/// Controls the different possible levels types.
	/// </summary>
	public enum CBLevelType 
	{
		/// <summary>
		/// This is for levels stored as a sequential value from 1 to N, where 1 indicates the lowest value and N indicates the highest reached so far.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		
		/// <summary>
		/// This is for levels stored as a sequential value, where higher numbers are more advanced.
		/// </summary>
		CURRENT_AREA = 2,
		
		/// <summary>
		/// This is for levels stored as a sequential value, where higher numbers are more advanced.
		/// </summary>
		CHARACTER_LEVEL = 3,
		
		/// <summary>
		/// This is for advancing levels that do not fit the above categories.
		/// </summary>
		OTHER_SEQUENTIAL = 4,
		
		/// <summary>
		/// This is for non-sequential levels, such as tower defense map 5, castle theme, hard.
		/// </summary>
		OTHER_NONSEQUENTIAL = 5,
	};
	
	

}
