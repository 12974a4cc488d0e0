/*
 * A List<T> that tracks edits on items implementing IDataState. The *ModifyState methods mark
 * added items Add and removed items Delete. They collect removed items that were not newly added
 * in DeleteData and raise the matching events plus DataChange. The plain Add is hidden with new,
 * sets no state and raises only AllAddItem. Because it is hidden rather than overridden, calls
 * through a List<T> reference bypass it. ResetChange marks every item None and empties DeleteData.
 */
using System;
using System.Collections.Generic;
using DorlaRen.Interface;

namespace DorlaRen
{
    public class MyListDTO<T> : List<T>
    {
        public delegate void AllAddItemEventHandler(object sender, MyListEventArgs<T> e);
        public delegate void AddItemEventHandler(object sender, MyListEventArgs<T> e);
        public delegate void RemoveItemEventHandler(object sender, MyListEventArgs<T> e);
        public delegate void AddRangeItemEventHandler(object sender, MyListsEventArgs<T> e);
        public delegate void ClearItemEventHandler(object sender, MyListsEventArgs<T> e);
        public delegate void DataChangeEventHandler(object sender, EventArgs e);
        /// <summary>
        /// This is a public backing field; only the DeleteData getter creates the list on first
        /// read, so code that reads the field directly can see null.
        /// </summary>
        public List<T> _DeleteData;
        public List<T> DeleteData
        {
            get
            {
                if (_DeleteData == null)
                    _DeleteData = new List<T>();
                return _DeleteData;
            }
        }
        public event AllAddItemEventHandler AllAddItem;
        public event AddItemEventHandler AddItem;
        public event RemoveItemEventHandler RemoveItem;
        public event AddRangeItemEventHandler AddRangeItem;
        public event ClearItemEventHandler ClearItem;
        public event DataChangeEventHandler DataChange;
        /// <summary>
        /// Null items are accepted here, unlike in AddModifyState.
        /// </summary>
        public new void Add(T item)
        {
            base.Add(item);
            MyListEventArgs<T> sendDateEventArate = new MyListEventArgs<T>();
            sendDateEventArate.Data = item;
            OnAllAddItem(this, sendDateEventArate);
        }
        public void AddModifyState(T item)
        {
            if (item == null) return;
            // The state is set before insertion, so the item is already marked Add when AddItem
            // handlers run.
            SetAddState(item);
            base.Add(item);
            MyListEventArgs<T> sendDateEventArate = new MyListEventArgs<T>();
            sendDateEventArate.Data = item;
            OnAddItem(this, sendDateEventArate);
            OnDataChange(this, new EventArgs());
        }
        public bool RemoveModifyState(T item)
        {
            // The state change and events happen even when the item is not in the list, so
            // removing an untracked item still adds it to DeleteData and returns false.
            if (item == null) return false;
            SetDeleteState(item);
            bool remove = base.Remove(item);
            MyListEventArgs<T> sendDateEventArate = new MyListEventArgs<T>();
            sendDateEventArate.Data = item;
            OnRemoveItem(this, sendDateEventArate);
            OnDataChange(this, new EventArgs());
            return remove;
        }
        public void AddsModifyState(IEnumerable<T> collection)
        {
            if (collection == null) return;
            foreach (T item in collection)
                SetAddState(item);
            // A single AddRangeItem event carries the whole collection rather than one AddItem
            // event per element.
            base.AddRange(collection);
            MyListsEventArgs<T> sendDateEventArate;
            sendDateEventArate = new MyListsEventArgs<T>();
            sendDateEventArate.Data = collection;
            OnAddRangeItem(this, sendDateEventArate);
            OnDataChange(this, new EventArgs());
        }
        public bool RemovesModifyState(IEnumerable<T> collection)
        {
            if (collection == null) return false;
            // The input is copied first, so the caller may pass this list itself without the loop
            // failing when base.Remove changes it; the method returns true for any non-null
            // collection.
            foreach (T item in new List<T>(collection))
            {
                SetDeleteState(item);
                base.Remove(item);
                MyListEventArgs<T> sendDateEventArate = new MyListEventArgs<T>();
                sendDateEventArate.Data = item;
                OnRemoveItem(this, sendDateEventArate);
            }
            OnDataChange(this, new EventArgs());
            return true;
        }
        public void ClearModifyState()
        {
            if (Count < 1) return;
            foreach (T item in this)
                SetDeleteState(item);
            MyListsEventArgs<T> sendDateEventArate;
            sendDateEventArate = new MyListsEventArgs<T>();
            // Data refers to this list, which Clear empties before ClearItem fires, so handlers
            // see an empty sequence; the removed items remain reachable only through DeleteData,
            // and only if they were not marked Add.
            sendDateEventArate.Data = this;
            Clear();
            OnClearItem(this, sendDateEventArate);
            OnDataChange(this, new EventArgs());
        }

        public void ResetChange()
        {
            foreach (T item in this)
            {
                if (item is IDataState data)
                {
                    data.DataState = DataStateEnum.None;
                }
            }
            DeleteData.Clear();
        }
        /// <summary>
        /// Items marked Add were never stored, so they are dropped without entering DeleteData. Any
        /// other state, including Modify, becomes Delete. Each call appends, so deleting one item
        /// twice lists it twice.
        /// </summary>
        private void SetDeleteState(T item)
        {
            if (item is IDataState data)
            {
                if (data.DataState != DataStateEnum.Add)
                {
                    data.DataState = DataStateEnum.Delete;
                    DeleteData.Add(item);
                }
            }
        }
        /// <summary>
        /// Items that do not implement IDataState are added with no state change.
        /// </summary>
        private void SetAddState(T item)
        {
            if (item is IDataState dataState)
            {
                dataState.DataState = DataStateEnum.Add;
            }
        }
        protected virtual void OnRemoveItem(object sender, MyListEventArgs<T> e)
        {
            RemoveItem?.Invoke(sender, e);
        }
        protected virtual void OnClearItem(object sender, MyListsEventArgs<T> e)
        {
            ClearItem?.Invoke(sender, e);
        }
        protected virtual void OnAddItem(object sender, MyListEventArgs<T> e)
        {
            AddItem?.Invoke(sender, e);
        }
        protected virtual void OnAddRangeItem(object sender, MyListsEventArgs<T> e)
        {
            AddRangeItem?.Invoke(sender, e);
        }
        protected virtual void OnDataChange(object sender, EventArgs e)
        {
            DataChange?.Invoke(sender, e);
        }
        protected virtual void OnAllAddItem(object sender, MyListEventArgs<T> e)
        {
            AllAddItem?.Invoke(sender, e);
        }
    }
    public class MyListEventArgs<T> : EventArgs
    {
        public T Data;
    }
    public class MyListsEventArgs<T> : EventArgs
    {
        public IEnumerable<T> Data;
    }
}
