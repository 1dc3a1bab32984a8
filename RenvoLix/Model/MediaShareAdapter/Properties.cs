/*
 * Wraps a MediaShareComLib.IProperties behind the IProperties interface, forwarding each call to
 * it and handing the wrapped object back through Self.
 */
using System;

namespace RenvoLix.Model.MediaShareAdapter
{
    public class Properties:IProperties
    {
        private MediaShareComLib.IProperties _properties;
        
        public Properties(MediaShareComLib.IProperties properties){ 
            _properties = properties;
        }

        public MediaShareComLib.IProperties Self() {
            return _properties;
        }
     
        public int GetCount()
        {
            // A null wrapped object counts as empty here; the other members call it without a null
            // check.
            if (null == _properties)
                return 0;

            return _properties.GetCount();
        }

        public String GetAt(int index)
        {
            return _properties.GetAt(index);
        }

        public object Read(String propname)
        {
            return _properties.Read(propname);
        }

        public void Write(string propname, ref object value)
        {
            _properties.Write(propname, ref value);
        }
    }
}
