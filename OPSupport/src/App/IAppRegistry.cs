/*
 * Declares registry operations: add, delete, rename and change owner, plus lookups by URI, name or
 * owner that return a TSmartValue through an out parameter.
 */
using TOPBase;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    public interface IAppRegistry : IAppBase
    {
        TStatus Add();
        TStatus AddUnique();
        TStatus Delete();
        TStatus DeleteUri();
        TStatus QueryForUri(string a_Uri, out TSmartValue a_OutSV);
        TStatus QueryForName(string a_Name, out TSmartValue a_OutSV);
        TStatus QueryForOwner(string a_Uri, out TSmartValue a_OutSV);
        TStatus Rename();
        TStatus ChangeOwner();
    }
}
