using MisaTix.Unity;

/// <summary>
/// Opens the purchase history file: like the settings files, under Application.persistentDataPath.
/// </summary>
public class PurchaseHistoryFileManager : SettingsFileManager
{
}
