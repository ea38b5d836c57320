namespace Melremex.TracerTU.Enums
{
    /// <summary>
    /// The modal dialogs Services.Show opens.
    /// </summary>
    public enum Dialog
    {
        About,
        RegisterLicense,
        DeviceDiscovery
    }

    /// <summary>
    /// The utilities Services.Show and Services.Close take; the host names them after its menu
    /// items ("mnu" + name).
    /// </summary>
    public enum Utility
    {
        ChillerReport,
        AshraeReport,
        AlarmsReport,
        LLIDBindingReport,
        EventLogsReport,
        TGPConvertionUtility,
        GraphicUtilityEditor
    }
}

namespace Melremex.TracerTU
{
    /// <summary>
    /// State of the connection held in Services.ConnectResult; the host's menus leave items out
    /// while a network update is initializing.
    /// </summary>
    public enum ConnectStatus
    {
        None,
        NETWORK_UPDATE_INITIALIZING
    }
}
