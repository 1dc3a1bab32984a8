/*
 * Holds DeviceDesc items in an ObservableCollection, which raises the change events that WPF
 * bindings follow when items are added or removed.
 */
using System;
using System.Collections.ObjectModel;
namespace RenvoLix.CommonControls
{
    public class DeviceDescs : ObservableCollection<DeviceDesc>
    {
        public DeviceDescs()
        {
        }

        public void OnRepondRemove(String file)
        {

        }
        public delegate void OnRepondRemoveDelegate(string file);
    }
}
