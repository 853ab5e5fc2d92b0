/// <summary>
/// Server APIs the client asks for content; the asset-bundle API number is the version the start-up bundles are cached with.
/// </summary>
public enum RY_SERVER_API
{
    API_GET_ASSET_BUNDLE = 1
}
