/*
 * Shared settings used across scenes: external page links, scene names, the tag that marks the
 * player's car, and the near-zero time scale that freezes play on the pause and finish screens.
 */
using UnityEngine;

public static class Constants  {

	public static string FB_LINK = "https://www.facebook.com/CalbetorGames/";
	public static string VK_LINK = "https://vk.com/calbetor_games";
	public static string RATE_LINK = "https://play.google.com/store/apps/details?id=com.CalbetorGames.FuriousDrift";
	public static string ACC_LINK = "https://play.google.com/store/apps/developer?id=Calbetor%20Games";
	public static string INIT_SCENE = "Init";
	public static string MENU_SCENE = "Menu";
	public static string GAME_SCENE = "Level";
	public static string SELECT_SCENE = "LevelSelect";
	public static string GARAGE_SCENE = "Garage";
	public static string PLAYER_TAG = "Player";
	public static float FREEZE_TIME = 1e-9f;
}
