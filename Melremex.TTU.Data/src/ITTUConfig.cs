/*
 * Declares stored TTU configuration: the device unit system, unsealed points, user-created trends,
 * TGP2 program states and a point config status string. Each update, retrieve, unregister and
 * delete method returns a bool.
 */
using System.Collections.Generic;
using OPSupport;

namespace Melremex.TTU.Data
{
    public interface ITTUConfig
    {
        TUnitSystem? DeviceUnit { get; }
        IList<string> UnSealedPoints { get; }
        IList<int> UserCreatedTrends { get; }
        IList<ITGPProgramState> TGP2ProgramsState { get; }
        string PointConfigStatus { get; }

        bool UpdateDeviceUnit(TUnitSystem a_unitSystem);
        /// <summary>
        /// One overload takes only the list; the other also takes a UserAction.
        /// </summary>
        bool UpdateUnsealedPoints(List<string> a_unsealedPoints);
        bool UpdateUnsealedPoints(List<string> a_updatedUserData, UserAction a_action);
        bool UpdateUserCreatedTrends(List<int> a_userCreatedTrends, UserAction a_action);
        bool UnRegisterEvents();
        bool RetrieveUserCreatedTrends();
        bool DeleteAllUnsealedAndTGP2Entries();

    }
}
