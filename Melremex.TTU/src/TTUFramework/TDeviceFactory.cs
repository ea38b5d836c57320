/*
 * Keeps a single registry that maps each DeviceType to a factory. A static constructor fills it by
 * finding and creating each concrete factory class in this assembly. Callers get a factory through
 * GetInstance and then call CreateDevice or CreateEmpty on it. Subclasses supply the device type
 * and the creation logic.
 */
using OPSupport;
using OPSupport.App;
using System;
using System.Collections.Generic;
using System.Reflection;
using Melremex.TTU.Data;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
    public abstract class TDeviceFactory : IDeviceFactory
    {
        #region Fields

        private static Dictionary<DeviceType, IDeviceFactory> m_Factories;

        #endregion

        #region Properties

        public abstract DeviceType DeviceFactoryType { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once before the first use. Every enum value is first set to null, so GetInstance
        /// returns null for a type with no factory instead of throwing. If several factories report
        /// the same type, the first one found keeps the slot, and the order of GetTypes is not
        /// fixed.
        /// </summary>
        static TDeviceFactory()
        {
            m_Factories = new Dictionary<DeviceType, IDeviceFactory>();

            //Add all member of the enum
            foreach (DeviceType l_deviceType in Enum.GetValues(typeof(DeviceType)))
                m_Factories[l_deviceType] = null;

            //Assign potential factories
            IDeviceFactory l_FactoryInstance;
            foreach (Type l_Type in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                if (ValidateFactoryType(l_Type))
                {
                    l_FactoryInstance = (IDeviceFactory)Activator.CreateInstance(l_Type);
                    DeviceType l_DeviceTypeOfFactory = l_FactoryInstance.DeviceFactoryType;

                    if (!m_Factories.ContainsKey(l_DeviceTypeOfFactory) || m_Factories[l_DeviceTypeOfFactory] == null)
                    {
                        m_Factories[l_DeviceTypeOfFactory] = l_FactoryInstance;
                    }

                }
            }
        }
        #endregion

        public static IDeviceFactory GetInstance(DeviceType deviceType)
        {           
            return m_Factories[deviceType];
        }

        /// <summary>
        /// Only public, non-abstract types that implement IDeviceFactory and have a parameterless
        /// constructor are created. This excludes the abstract base class itself.
        /// </summary>
        private static bool ValidateFactoryType(System.Type factoryType)
        {
            return factoryType.IsPublic && !factoryType.IsAbstract
            && (factoryType.GetInterface(typeof(IDeviceFactory).FullName, true) != null)
            && (factoryType.GetConstructor(Type.EmptyTypes) != null);
        }

        public abstract IDevice CreateDevice(IConnectionInfo a_connectionInfo, IAbout a_about,TObixLobby a_Lobby);

        public abstract IDevice CreateDevice(string a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about,TObixLobby a_Lobby);
        
        public virtual IDevice CreateOffline(IConnectionInfo a_connectionInfo)
        {
            return null;
        }

        /// <summary>
        /// The default empty device is a plain TDevice tagged with this factory's type.
        /// </summary>
        public virtual IDevice CreateEmpty()
        {
            return new TDevice { DeviceType = DeviceFactoryType };
        }
    }
}
