/*
 * Mutable value type pairing a notification class ID, name and priority with its TSmartValue.
 */
namespace OPSupport.App
{
    public struct NotificationClass
    {
        public int ID;
        public string Name;
        public int priority;
        public TObjectModel.TObjectMgr.TSmartValue NCSmartValue;
    }
}
