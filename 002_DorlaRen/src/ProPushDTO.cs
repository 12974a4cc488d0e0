/*
 * Transfer objects for attachments, barcode printing, image upload, deletions, BOM coordinates,
 * file downloads, tooling import, part check data and task lists, together with MyListDTO, a
 * List<T> that records edits. The *ModifyState methods of MyListDTO mark items that implement
 * IDataState as Add or Delete, keep removed items in DeleteData, and raise events after the list
 * changes. ResetChange sets every item back to None and empties DeleteData. AnnexDTO exposes its
 * attachment list's DeleteData, so the removed files travel with the attachment object.
 */
using DormeTia.Server;
using DorlaRen;
using DorlaRen.Interface;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DorlaRen
{
    /// <summary>
    /// 附件对象
    /// </summary>
    public class AnnexDTO
    {
        /// <summary>
        /// 资源编号
        /// </summary>
        public string ResGuid { get; set; }

        /// <summary>
        /// Created lazily in the getter, so AnnexList never returns null, even after it has been
        /// set to null.
        /// </summary>
        private MyListDTO<El_ResFiles> _AnnexList;
        /// <summary>
        /// 附件列表
        /// </summary>
        public MyListDTO<El_ResFiles> AnnexList
        {
            get
            {
                if (_AnnexList == null)
                    _AnnexList = new MyListDTO<El_ResFiles>();
                return _AnnexList;
            }
            set
            {
                _AnnexList = value;
            }
        }

        

        /// <summary>
        /// Reading this goes through AnnexList, creating the list if needed, and returns the same
        /// DeleteData list that MyListDTO keeps, not a snapshot.
        /// </summary>
        public List<El_ResFiles> DeleteData => AnnexList.DeleteData;

        /// <summary>
        /// 构造
        /// </summary>
        public AnnexDTO()
        {
            // The constructor assigns a list straight away, so the lazy creation in the getter
            // only matters after AnnexList has been set to null.
            AnnexList = new MyListDTO<El_ResFiles>();
        }
    }

    public class BarcodeDataDTO
    {
        /// <summary>
        /// 单据信息
        /// </summary>
        public List<Sm_Bill>Bills { get; set; }
        /// <summary>
        /// 单据明细信息
        /// </summary>
        public List<Sm_BillListPrintDTO>BillLists { get; set; }
    }

    /// <summary>
    /// 上传8位Base64 图片
    /// </summary>
    public class Base64UploadImageDTO
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 图片(Bese64)
        /// </summary>
        public string FileContent { get; set; }
        public string FileSuffix { get; set; }
        /// <summary>
        /// Null 放在图片文件夹下
        /// </summary>
        public string FilePath { get; set; }
    }


    /// <summary>
    /// 删除坐标信息
    /// </summary>
    public class DelCoordinatePostDTO
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        public string PoleId { get; set; }

        public List<string> ComponentIds{ get; set; }
    }

    /// <summary>
    /// 删除电极检测信息
    /// </summary>
    public class DelElectrodeDetectionPostDTO
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        public List<string> PoleIds { get; set; }

        /// <summary>
        /// CNC (检测完成)  EDM （清角完成） 
        /// </summary>
        public string CheckType { get; set; }

    }


    /// <summary>
    /// 电极BOM清单坐标数据
    /// </summary>
    public class ElectrodeBomCoordPostDTO
    {
        /// <summary>
        /// 模具信息
        /// </summary>
        public List<Mk_MouldRes> Mk_MouldRess { get; set; }

        /// <summary>
        /// 发布材料
        /// </summary>
        public bool Materials { get; set; }
        /// <summary>
        /// 发布生产
        /// </summary>
        public bool Produce { get; set; }
        /// <summary>
        /// 生成订单号
        /// </summary>
        public string ClassBill { get; set; }
        /// <summary>
        /// 电极自动上产
        /// </summary>
        public bool PoleAutoMake { get; set; }

        public List<El_Coordinate> El_Coordinates { get; set; }

    }
    public class HttpFileDownDTO
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 相关ID
        /// </summary>
        public string RelatedID { get; set; }
        /// <summary>
        /// 文件信息类型
        /// </summary>
        public string FileInformationType { get; set; }
    }

    /// <summary>
    /// 文件信息DO
    /// </summary>
    public class HttpFileInfoDTO
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }
        public string ContentType { get; set; }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime LastModified { get; set; }
        /// <summary>
        /// 支持继续下载
        /// </summary>
        public bool SupportsRangeRequests { get; set; }
    }

    /// <summary>
    /// 工装编码转导入信息模块对象
    /// </summary>
    public class ImportToolingDTO
    {
        /// <summary>
        /// 工装编码
        /// </summary>
        public string ToolingNo { set; get; }

    }
    /// <summary>
    /// 自定义ObservableCollection  系统里的对象中的修改只能知道增加，删除任务更新不知道
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MyListDTO<T> : List<T>
    {
        /// <summary>
        /// AllAddItem is raised only by the plain Add, while AddItem is raised only by
        /// AddModifyState.
        /// </summary>
        public event AllAddItemEventHandler AllAddItem;//扩充事件  可自定义

        public event AddItemEventHandler AddItem;
        public event RemoveItemEventHandler RemoveItem;
        public event AddRangeItemEventHandler AddRangeItem;
        public event ClearItemEventHandler ClearItem;
        public event DataChangeEventHandler DataChange;


        /// <summary>
        /// 删除的数据
        /// </summary>
        public List<T> _DeleteData;
        /// <summary>
        /// Created on first read. It collects items removed through the *ModifyState methods whose
        /// state was not Add, and it is emptied only by ResetChange.
        /// </summary>
        public List<T> DeleteData
        {
            get
            {
                if (_DeleteData == null)
                    _DeleteData = new List<T>();
                return _DeleteData;
            }
        }


        /// <summary>
        /// The new keyword hides List&lt;T&gt;.Add, so this runs only when the call is made through
        /// a MyListDTO reference; calls through List&lt;T&gt; or IList&lt;T&gt; go to the base Add
        /// and raise nothing. It sets no state and does not raise DataChange.
        /// </summary>
        public new void Add(T item)
        {
            base.Add(item);
            MyListEventArgs<T> d = new MyListEventArgs<T>();
            d.Data = item;
            OnAllAddItem(this, d);
        }
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="item"></param>
        public void AddModifyState(T item)
        {
            // A null item is ignored without raising any event.
            if (item == null)
                return;
            // The state is set before the insert and the events fire after it, so handlers see the
            // item already in the list and marked Add.
            SetAddState(item);
            base.Add(item);
            MyListEventArgs<T> d = new MyListEventArgs<T>();
            d.Data = item;
            OnAddItem(this, d);
            OnDataChange(this, new EventArgs());
        }

        /// <summary>
        /// 移除一个
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool RemoveModifyState(T item)
        {
            if (item == null)
                return false;
            // The item is marked and can be recorded in DeleteData before removal is attempted;
            // the events fire even if the item was not in the list, and the return value reports
            // whether it was.
            SetDeleteState(item);
            var removed = base.Remove(item);
            MyListEventArgs<T> d = new MyListEventArgs<T>();
            d.Data = item;
            OnRemoveItem(this, d);
            OnDataChange(this, new EventArgs());
            return removed;
        }

        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="collection"></param>
        public void AddsModifyState(IEnumerable<T> collection)
        {
            if (collection == null)
                return;
            //先将其单独范围到 已添加信息中
            foreach (var item in collection)
                SetAddState(item);
            //添加到列表
            base.AddRange(collection);

            // The event carries the sequence that was passed in, not the list itself.
            MyListsEventArgs<T> d = new MyListsEventArgs<T>();
            d.Data = collection;
            OnAddRangeItem(this, d);
            OnDataChange(this, new EventArgs());
        }
        /// <summary>
        /// 批量移除
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public bool RemovesModifyState(IEnumerable<T> collection)
        {
            if (collection == null)
                return false;
            // The input is copied first, so the caller may pass this list itself without it
            // changing during the loop. Each item raises its own RemoveItem, DataChange fires
            // once, and the method returns true whatever was actually removed.
            foreach (var item in new List<T>(collection))
            {
                SetDeleteState(item);
                base.Remove(item);
                MyListEventArgs<T> d = new MyListEventArgs<T>();
                d.Data = item;
                OnRemoveItem(this, d);
            }
            OnDataChange(this, new EventArgs());
            return true;
        }

        /// <summary>
        /// 清除列表所有内容
        /// </summary>
        public void ClearModifyState()
        {
            // An empty list returns early, so no events are raised.
            if (Count < 1)
                return;
            // Items still in Add state are dropped without entering DeleteData, following the rule
            // in SetDeleteState.
            foreach (var item in this)
                SetDeleteState(item);
            MyListsEventArgs<T> d = new MyListsEventArgs<T>();
            d.Data = this;
            Clear();
            OnClearItem(this, d);
            OnDataChange(this, new EventArgs());
        }


        /// <summary>
        /// 重置数据状态 为none
        /// </summary>
        public void ResetChange()
        {
            // Items that do not implement IDataState are skipped.
            foreach (var item in this)
            {
                if (item is IDataState)
                {
                    IDataState d = item as IDataState;
                    d.DataState = DorlaRen.DataStateEnum.None;
                }
            }
            // Emptying DeleteData here means later removals start from a fresh record.
            DeleteData.Clear();
        }


        /// <summary>
        /// 设置删除状态
        /// </summary>
        /// <param name="item"></param>
        private void SetDeleteState(T item)
        {

            if (item is IDataState)
            {
                IDataState d = item as IDataState;
                // An item in Add state is removed without being recorded, so adding and then
                // removing the same item before ResetChange leaves nothing in DeleteData. An item
                // in None, for example, becomes Delete and is recorded.
                if (d.DataState != DataStateEnum.Add)
                {
                    d.DataState = DataStateEnum.Delete;
                    DeleteData.Add(item);
                }
            
            }
          
        }



        /// <summary>
        /// 设置添加状态
        /// </summary>
        /// <param name="item"></param>
        private void SetAddState(T item)
        {

            // Only IDataState items carry a state; any other item is added with no marking.
            if (item is IDataState)
            {
                IDataState d = item as IDataState;
                d.DataState = DataStateEnum.Add;
            }
         

        }

        /// <summary>
        /// Each On* method raises its event only when there are subscribers, and because the
        /// methods are virtual, a subclass can intercept the notifications.
        /// </summary>
        protected virtual void OnRemoveItem(object sender, MyListEventArgs<T> e)
        {
            if (RemoveItem != null)
            {
                RemoveItem(sender, e);
            }
        }

        protected virtual void OnClearItem(object sender, MyListsEventArgs<T> e)
        {
            if (ClearItem != null)
            {
                ClearItem(sender, e);
            }
        }

        protected virtual void OnAddItem(object sender, MyListEventArgs<T> e)
        {
            if (AddItem != null)
            {
                AddItem(sender, e);
            }
        }

        protected virtual void OnAddRangeItem(object sender, MyListsEventArgs<T> e)
        {
            if (AddRangeItem != null)
            {
                AddRangeItem(sender, e);
            }
        }

        protected virtual void OnDataChange(object sender, EventArgs e)
        {
            if (DataChange != null)
            {
                DataChange(sender, e);
            }
        }

        protected virtual void OnAllAddItem(object sender, MyListEventArgs<T> e)
        {
            if (AllAddItem != null)
            {
                AllAddItem(sender, e);
            }
        }


        /// <summary>
        /// These delegates are nested in the generic class, so each closed MyListDTO&lt;T&gt; has
        /// its own handler types tied to its T.
        /// </summary>
        public delegate void AddItemEventHandler(object sender, MyListEventArgs<T> e);

        public delegate void RemoveItemEventHandler(object sender, MyListEventArgs<T> e);

        public delegate void AddRangeItemEventHandler(object sender, MyListsEventArgs<T> e);

        public delegate void ClearItemEventHandler(object sender, MyListsEventArgs<T> e);

        public delegate void DataChangeEventHandler(object sender, EventArgs e);

        public delegate void AllAddItemEventHandler(object sender, MyListEventArgs<T> e);

    }

    /// <summary>
    /// Carries the single item that was added or removed.
    /// </summary>
    public class MyListEventArgs<T> : EventArgs
    {
        public T Data;

    }

    /// <summary>
    /// Carries a sequence of items, used for ranges and clears.
    /// </summary>
    public class MyListsEventArgs<T> : EventArgs
    {
        public IEnumerable<T> Data;
    }

    /// <summary>
    /// 零件TR数据 上传
    /// </summary>
    public class PartCheckDataPostDTO
    {
        /// <summary>
        /// 基本信息
        /// </summary>
        public El_PartCheckData El_PartCheckData { get; set; }

        /// <summary>
        /// 检测数据
        /// </summary>
        public List<El_CheckData> CheckDatas { get; set; }
    }
    /// <summary>
    /// 电极任务单
    /// </summary>
    public class PoleInfoPostDTO
    {
        /// <summary>
        /// 编号
        /// </summary>
        public List<string>BarcodeIds { get; set; }
        /// <summary>
        /// 是否WMS任务单
        /// </summary>
        public bool IsWMS { get; set; }
    }
}
