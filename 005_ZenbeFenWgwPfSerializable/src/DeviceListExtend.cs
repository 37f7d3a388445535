/*
 * Wraps a DeviceList with two ArrayLists that collect devices and paths, then writes them back
 * into the root's arrays. AddDevice and AddPath change only the ArrayLists, so UpdateDeviceList
 * must run before the DeviceList property is serialized; until then the root still holds its old
 * arrays.
 */
using System.Collections;
using ZenbeFen.Wgw.Pf.Serializable;

namespace ZenbeFen.Wgw.Pf.Serializable
{
    public class DeviceListExtend
    {
        /* 构造函数 */
        public DeviceListExtend()
        {
            _DeviceList = new DeviceList();
        }

        /// <summary>
        /// 使用已分配的地址初始化一个新得实例
        /// </summary>
        public DeviceListExtend(DeviceList devicelist)
        {
            // Adopts the caller's object instead of copying it, so UpdateDeviceList later replaces
            // that object's arrays; a null argument throws on the next line.
            _DeviceList = devicelist;
            if (_DeviceList.Path != null)
            {
                _path.AddRange(_DeviceList.Path);
            }

            if (_DeviceList.Device != null)
            {
                _device.AddRange(_DeviceList.Device);
            }
        }
        /* 方法 */
        /// <summary>
        /// 用于更新链路列表
        /// </summary>
        public void UpdateDeviceList()
        {
            // Builds new typed arrays on each call; an empty list yields zero-length arrays, not
            // null.
            _DeviceList.Device = (Device[])_device.ToArray(typeof(Device));
            _DeviceList.Path = (PathType[])_path.ToArray(typeof(PathType));
        }

        /// <summary>
        /// 用于将链路添加到链路列表
        /// </summary>
        /// <param name="device">链路</param>
        public void AddDevice(Device device)
        {
            _device.Add(device);
        }

        /// <summary>
        /// 用于将路添加到链路列表
        /// </summary>
        /// <param name="path">路</param>
        public void AddPath(PathType path)
        {
            _path.Add(path);
        }

        /* 属性 */
        /// <summary>
        /// 用于获取当前链路列表
        /// </summary>
        public DeviceList DeviceList
        {
            get { return _DeviceList; }
        }

        /* 字段 */
        public readonly DeviceList _DeviceList;
        private ArrayList _device = new ArrayList();
        private ArrayList _path = new ArrayList();
    }
}
