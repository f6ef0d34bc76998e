/*
 * Integer codes shared with the eAudio window: playback modes, music presets, and the command IDs
 * the menu posts or receives in window messages.
 */
namespace eAudioMenuPlugin
{
	public enum MODE : int
	{
		MODE_MOVIE = 0,
		MODE_MUSIC = 1,
		MODE_GAME  = 2,
	}

	/// <summary>
	/// A music value plus one gives its menu row, so Default through Classical land on rows 1 to 4.
	/// </summary>
	public enum MUSIC_MODE : int
	{
		MUSIC_MODE_DEFAULT = 0,
		MUSIC_MODE_ROCK = 1,
		MUSIC_MODE_POP = 2,
		MUSIC_MODE_CLASSICAL = 3,
	}
	public enum MESSAGE : int
	{
		ID_MODE_MOVIE = 40001,
		ID_MODE_MUSIC = 40002,
		ID_MODE_GAME = 40003,
		ID_MODE_IM_VOIP = 40005,
		ID_MODE_MUSIC_ROCK = 40021,
		ID_MODE_MUSIC_POP = 40022,
		ID_MODE_MUSIC_CLASSIC= 40023,
		ID_MODE_MUSIC_JAZZ = 40024,
		ID_MODE_MUSIC_DEFAULT = 40025,

		ID_QUERY_AUDIO_MODE = 41000,
		ID_QUERY_EQ = 41001,

		ID_REGISTER_HWND = 41010,

		ID_UPDATE_AUDIO_MODE = 41020,
		ID_UPDATE_EQ = 41021,

		// Sync UI and eAudio.exe always.
		ID_NOTIFY_SHOW_WINDOW = 41030,
		ID_NOTIFY_LANGUAGE = 41031, 
	}
}
