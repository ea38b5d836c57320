/*
 * Declares the identity and version details a device exposes, each through a get-only property
 * typed TAbout.AboutItem or AboutSoftware, plus a list of operator displays and a string-keyed
 * dictionary of software entries. Only ReadLobbyAbout and UpdateAboutItem are methods; the rest
 * are properties.
 */
namespace OPSupport
{
    using System.Collections.Generic;
    using TOPBase;
    using TOPKernel;
    using TObjectModel;
    using TMetadata;

    public interface IAbout
    {
        TAbout.AboutSoftware ApplicationSoftware { get; }
        TAbout.AboutSoftware BootSoftware { get; }
        TAbout.AboutSoftware BuildInformation { get; }
        TAbout.AboutItem HardwarePartNumber { get; }
        TAbout.AboutItem HardwareSerialNumber { get; }
        TAbout.AboutItem HardwareType { get; }
        bool IsRunningBackupApp { get; }
        TAbout.AboutItem ProductName { get; }
        TAbout.AboutItem ProductVersion { get; }
        void ReadLobbyAbout();
        TAbout.AboutItem RotarySettings { get; }
        TAbout.AboutItem ServerName { get; }
        TAbout.AboutItem ServerTime { get; }
        System.Collections.Generic.List<TAbout.AboutOperatorDisplay> OperatorDisplays { get; }
        System.Collections.Generic.Dictionary<string, TAbout.AboutSoftware> SoftwareItems { get; }
        TAbout.AboutItem UnitModelNumber { get; }
        TAbout.AboutItem UnitName { get; }
        TAbout.AboutItem UnitSalesOrderNumber { get; }
        TAbout.AboutItem UnitSerialNumber { get; }
        /// <summary>
        /// Takes a single TObjectMgr.TSmartValue, unlike ReadLobbyAbout, which takes no arguments.
        /// </summary>
        void UpdateAboutItem(TObjectModel.TObjectMgr.TSmartValue a_svAbout);
    }
}
