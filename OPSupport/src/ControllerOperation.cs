using System;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace OPSupport
{
    /// <summary>
    /// Operations on graphical (TGP) programs on the controller. Each one is a PerformOperation
    /// call on an /evox/tgp URI.
    /// </summary>
    public class ControllerOperation : AppOperation
    {
        static readonly string TGP_PROGRAMS_URI = @"/evox/tgp/progs/";

        public TStatus RefreshTGPApp(string a_serverAddress)
        {
            ServerAddress = a_serverAddress;
            // This overload also changes ServerAddress, so later calls on this instance go to that
            // address too.
            return PerformOperation("/evox/tgp/refresh", null, null, null,null);
        }

        public TStatus RefreshTGPApp()
        {
            return PerformOperation("/evox/tgp/refresh", null, null, null, null);
        }
        /// <summary>
        /// Method for Deleteing the TGPPrograms. This method will delete
        /// the TGPPrograms along with the Associated point and Task Uris'
        /// from the controller
        /// </summary>
        public bool DeleteTGPProgram(string programName)
        { 
          
            // The ".bc" suffix is stripped to form the program URI. For example, "pump.bc" gives
            // "/evox/tgp/progs/pump/delete". The refresh only runs if the delete succeeds, because
            // && short-circuits.
            if( PerformOperation(ControllerOperation.TGP_PROGRAMS_URI
                + programName.Replace(".bc","")
                + @"/delete", null, null, null, null) == TStatus.OK   &&
                 PerformOperation("/evox/tgp/refresh", null, null, null, null) == TStatus.OK)
            { return true; }

            return false;
        } 
        /// <summary>
        /// Method for Deleteing the TGPPrograms. This method will delete
        /// the TGPPrograms A needs manually delet the associated Us'
        /// from the controller
        /// </summary>
        public bool DeleteTGPProgramOnly(string programName)
        {         
                // Unlike DeleteTGPProgram, this does not refresh afterwards.
                return (PerformOperation(ControllerOperation.TGP_PROGRAMS_URI
                    + programName.Replace(".bc", "")
                    + @"/delete", null, null, null, null)== TStatus.OK);                         
          } 
                  
    }
}
