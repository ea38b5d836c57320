/*
 * Controls a TGP app at one server address through two clients built in the constructor: a
 * ControllerOperation that refreshes the app, and an AppTGP2Info whose PauseRuntime flag pauses or
 * resumes its runtime.
 */
namespace Melremex.TTU.Data.TGP
{
   using System;
   using OPSupport;
   using OPSupport.App;
   using TOPBase;

   internal class TTgp : ITGP
   {
      private readonly ControllerOperation m_controllerOperations;
      private readonly AppTGP2Info m_TGP2Info;

      public TTgp(string a_serverAddress)
      {
         // A null or empty address is rejected before either client is created.
         if (string.IsNullOrEmpty(a_serverAddress))
         {
            throw new ArgumentNullException("a_serverAddress");
         }
         m_controllerOperations = new ControllerOperation();
         m_controllerOperations.ServerAddress = a_serverAddress;

         m_TGP2Info = new AppTGP2Info();
         m_TGP2Info.ServerAddress = a_serverAddress;
      }

      #region Implementation of ITGP

      public TStatus Refresh()
      {
         return m_controllerOperations.RefreshTGPApp();
      }

      public void PauseRuntime()
      {
         // Setting the flag is the whole operation; unlike Refresh, no status comes back.
         m_TGP2Info.PauseRuntime = true;
      }

      public void ResumeRuntime()
      {
         m_TGP2Info.PauseRuntime = false;
      }
      #endregion
   }
}
