using System.ComponentModel;
using System.IO;

using TOPBase;

namespace OPSupport.Roles.Documents
{
	///<summary>c_Role RW Interface</summary>
	public interface IRolePersistence
	{
		#region methods to read/write roles

		///	<summary>read role document</summary>
		///	<returns>c_bPASS is successfull</returns>
		TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);
		///	<summary>write role document</summary>
		///	<returns>c_bPASS is successfull</returns>
		TStatus WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		///	<summary>read role file from a stream</summary>
		///	<returns>c_bPASS is successfull</returns>
		bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream);
		///	<summary>write role file to a stream</summary>
		///	<returns>c_bPASS is successfull</returns>
		bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream);

		#endregion
	}
}
