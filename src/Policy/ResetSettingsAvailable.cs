namespace Valbetra.Dornezo.Configurator.Policy
{
    /// <summary>
    /// Whether the settings page's reset applies to a part.
    /// </summary>
    public enum ResetSettingsAvailable
    {
        Allowed,
        NotAllowed
    }
}
