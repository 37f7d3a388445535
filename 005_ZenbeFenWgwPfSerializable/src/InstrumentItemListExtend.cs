/*
 * Keeps an InstrumentItemList together with an ArrayList working copy of its items. AddDevice and
 * RemoveDevice change only that copy, and UpdateDeviceList writes it back into
 * List.InstrumentItems, which must happen before List is serialized.
 */
using System.Collections;
using ZenbeFen.Wgw.Pf.Serializable;

namespace ZenbeFen.Wgw.Pf.Serializable
{
    public class InstrumentItemListExtend
    {
        /* 构造函数 */
        public InstrumentItemListExtend()
        {
            List = new InstrumentItemList();
        }

        /// <summary>
        /// 使用已分配的地址初始化一个新得实例
        /// </summary>
        public InstrumentItemListExtend(InstrumentItemList list)
        {
            // The caller's object is adopted, not copied; a null argument throws on the next line.
            List = list;
            if (List.InstrumentItems != null)
            {
                _ArrayList.AddRange(List.InstrumentItems);
            }
        }

        /* 方法 */
        /// <summary>
        /// 用于更新链路列表
        /// </summary>
        public void UpdateDeviceList()
        {
            List.InstrumentItems = (InstrumentItemType[])_ArrayList.ToArray(typeof(InstrumentItemType));
        }

        /// <summary>
        /// 用于将链路列表中添加链路
        /// </summary>
        /// <param name="item">链路</param>
        public void AddDevice(InstrumentItemType item)
        {
            _ArrayList.Add(item);
        }

        /// <summary>
        /// 用于将链路移除链路列表
        /// </summary>
        /// <param name="item">链路</param>
        public void RemoveDevice(InstrumentItemType item)
        {
            // InstrumentItemType does not override Equals, so only the first entry that is the
            // same instance is removed; an unknown item is ignored.
            _ArrayList.Remove(item);
        }

        /* 字段 */
        public readonly InstrumentItemList List;
        private ArrayList _ArrayList = new ArrayList();
    }
}
