/// <summary>
/// Slides a menu item in when its screen opens.
/// </summary>
public class MenuItemEntryAnim : MenuItemAnim
{
}
