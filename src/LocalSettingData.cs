/// <summary>
/// The player's on/off settings, loaded by GlobalSystem.LoadLocalSettingData.
/// </summary>
public class LocalSettingData
{
	public bool isMusicON;
	public bool isSoundON;
	public bool isVibrationON;
	public bool isEffectON;
	public bool isPushNotifON;
}
