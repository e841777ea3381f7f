using Galaxy.Api;


/// Looks after the GOG Galaxy client.
public class GogGalaxyManager
{
    /// true once the Galaxy client has started
    public static bool IsInitialized()
    {
        return GalaxyInstance.IsInitialized();
    }
}
