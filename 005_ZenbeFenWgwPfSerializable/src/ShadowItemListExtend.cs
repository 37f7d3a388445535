/*
 * Keeps a ShadowItemList together with an ArrayList working copy of its items. AddDevice and
 * RemoveDevice change only that copy, and UpdateDeviceList writes it back into _List.ShadowItems,
 * so it must run before _List is serialized.
 */
using System.Collections;
using ZenbeFen.Wgw.Pf.Serializable;

namespace ZenbeFen.Wgw.Pf.Serializable
{
    public class ShadowItemListExtend
    {
        /* 构造函数 */
        public ShadowItemListExtend()
        {
            _List = new ShadowItemList();
        }

        /// <summary>
        /// 使用已分配的地址初始化一个新得实例
        /// </summary>
        public ShadowItemListExtend(ShadowItemList list)
        {
            // The caller's object is adopted, not copied; a null argument throws on the next line.
            _List = list;
            if (_List.ShadowItems != null)
            {
                _ArrayList.AddRange(_List.ShadowItems);
            }
        }

        /* 方法 */
        /// <summary>
        /// 用于更新链路列表
        /// </summary>
        public void UpdateDeviceList()
        {
            // Creates a new typed array on each call, zero-length when the list is empty.
            _List.ShadowItems = (ShadowItemType[])_ArrayList.ToArray(typeof(ShadowItemType));
        }

        /// <summary>
        /// 用于将链路添加到链路列表
        /// </summary>
        /// <param name="item">链路</param>
        public void AddDevice(ShadowItemType item)
        {
            _ArrayList.Add(item);
        }

        /// <summary>
        /// 用于从链路列表移除链路
        /// </summary>
        /// <param name="item">链路</param>
        public void RemoveDevice(ShadowItemType item)
        {
            _ArrayList.Remove(item);
        }

        /* 字段 */
        public readonly ShadowItemList _List;
        private ArrayList _ArrayList = new ArrayList();
    }
}
