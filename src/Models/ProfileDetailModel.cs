/*
 * Describes one profile detail entry, whose visibility flag is kept in device preferences under
 * its Name.
 */
namespace NetMauiDocxResumeCreator.Models;

public class ProfileDetailModel
{
    public string Name { get; set; }
    public string ImageUrl { get; set; }
    public string Route { get; set; }
    public bool IsCheckable { get; set; }

    /// <summary>
    /// Defaults to true when nothing is stored yet, and entries that share a Name share one flag.
    /// </summary>
    public bool IsVisible
    {
        get => Preferences.Default.Get(Name, true);
        set => Preferences.Default.Set(Name, value);
    }
}
