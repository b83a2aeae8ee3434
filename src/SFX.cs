/// <summary>
/// Keys that AudioManager matches to clips, for both effects and music.
/// </summary>
public enum SFX
{
	BUTTON_1,
	BUTTON_2,
	BUTTON_3,
	BUTTON_4,
	DOOR_OPEN,
	ROOM_CHANGE,
	SPAWN_ENEMY,
	KILLED_BY_ENEMY,
	REVIVAL,
	KILL_ENEMY,
	BGM_MENU,
	BGM_GAME
};
