using System;

namespace GenericMenus
{
	/// <summary>
	/// What the menus read from the game: its cash and level, set by each scene's controller.
	/// </summary>
	public static class GM_UIConstants
	{
		public static Action<int> setUserCash;
		public static Func<int> getUserCash;
		public static Func<UserLevelInfo> getUserLevelInfo;

		public class UserLevelInfo
		{
			public int USER_LEVEL;
			public int USER_LEVEL_CURRENT_XP;
			public int USER_LEVEL_MAX_XP;
			public int USER_LEVEL_MIN_XP;
		}

		public enum UI_Screens
		{
			STORE,
			GAMEPLAY
		}
	}
}
