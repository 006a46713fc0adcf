/// <summary>
/// Notification permission states, with NotDetermined as the zero default value.
/// </summary>
public enum OSNotificationPermission
{
	NotDetermined,
	Authorized,
	Denied
}
