/*
 * Keeps a DtmItemList together with an ArrayList working copy of its items. AddDevice and
 * RemoveDevice change only the ArrayList, and UpdateDeviceList copies it back into the _List
 * array, which must happen before _List is serialized.
 */
using System.Collections;
using ZenbeFen.Wgw.Pf.Serializable;

namespace ZenbeFen.Wgw.Pf.Serializable
{
    public class DtmItemListExtend
    {
        /* 构造函数 */
        public DtmItemListExtend()
        {
            _List = new DtmItemList();
        }

        /// <summary>
        /// 使用已分配的地址初始化一个新得实例
        /// </summary>
        public DtmItemListExtend(DtmItemList list)
        {
            _List = list;

            // Here a null argument falls back to a new empty list instead of throwing.
            if (_List == null)
            {
                _List = new DtmItemList();
            }

            if (_List.DtmItems != null)
            {
                _ArrayList.AddRange(_List.DtmItems);
            }
        }

        /* 方法 */
        /// <summary>
        /// 用于更新链路列表
        /// </summary>
        public void UpdateDeviceList()
        {
            _List.DtmItems = (DtmItemType[])_ArrayList.ToArray(typeof(DtmItemType));
        }

        /// <summary>
        /// 用于将链路添加到链路列表中
        /// </summary>
        /// <param name="item">链路</param>
        public void AddDevice(DtmItemType item)
        {
            _ArrayList.Add(item);
        }

        /// <summary>
        /// 用于从链路列表中移除链路
        /// </summary>
        /// <param name="item">链路</param>
        public void RemoveDevice(DtmItemType item)
        {
            // DtmItemType does not override Equals, so only the same instance is removed, and only
            // its first occurrence; an unknown item is ignored.
            _ArrayList.Remove(item);
        }

        /* 字段 */
        public readonly DtmItemList _List;
        private ArrayList _ArrayList = new ArrayList();
    }
}
